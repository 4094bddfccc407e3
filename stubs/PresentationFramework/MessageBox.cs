// Stand-in for WPF's PresentationFramework (System.Windows), which Mono lacks: the message box that the
// Keep app's Calbevia plug-in (005) tells its user of a failed login or export with. It shows the text in
// a Windows Forms message box, which Mono has.
namespace System.Windows
{
    public enum MessageBoxResult
    {
        None = 0,
        OK = 1
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            System.Windows.Forms.MessageBox.Show(messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}
