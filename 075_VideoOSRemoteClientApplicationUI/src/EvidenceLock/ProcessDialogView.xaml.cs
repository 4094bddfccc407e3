namespace VideoOS.RemoteClient.Application.UI.EvidenceLock
{
    /// <summary>
    /// The view of the evidence lock's process dialog (ProcessDialogModel of the client's components), which the
    /// dialogs' view locator finds by name.
    /// </summary>
    public partial class ProcessDialogView
    {
        public ProcessDialogView()
        {
            InitializeComponent();
        }
    }
}
