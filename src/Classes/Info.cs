/*
 * Carries a CPU identifier, token, product and client as plain settable strings.
 */
namespace VRemote_Client.Classes
{
    public class Info
    {
        public string Cpu { get; set; }
        public string Token { get; set; }
        public string Produto { get; set; }
        public string Cliente { get; set; }
    }
}
