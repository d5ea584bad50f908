/*
 * Holds an update's source address and whether a backup should be made first.
 */
namespace VRemote_Client.Classes
{
    public class Update
    {
        public bool DoBackup { get; set; }
        public string Url { get; set; }

    }
}
