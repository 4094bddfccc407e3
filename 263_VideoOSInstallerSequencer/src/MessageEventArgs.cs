/*
 * Carries one text message as event data; it can be changed after construction.
 */
namespace VideoOS.Installer.Sequencer
{
    public class MessageEventArgs : System.EventArgs
    {
        public string Message { get; set; }

        public MessageEventArgs(string message)
        {
            this.Message = message;
        }
    }
}
