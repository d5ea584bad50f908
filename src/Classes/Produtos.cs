/*
 * Describes one remote product: its module id, name, program, command line and Base64 icon.
 */
namespace VRemote_Client.Classes
{
    public class Produtos
    {
        public int IdModulo { get; set; }
        public string NomeProduto { get; set; }

        public string CmdLine { get; set; }
        public string ApplicationLine { get; set; }
        public string Icon { get; set; }

    }
}
