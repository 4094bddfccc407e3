namespace VideoOS.RemoteClient.Application.UI.EvidenceLock
{
    /// <summary>
    /// The view of the evidence lock's create and update dialogs (CreateEditDialogViewModel of the client's
    /// components), which the dialogs' view locator finds by name in both contexts.
    /// </summary>
    public partial class CreateEditDialogView
    {
        public CreateEditDialogView()
        {
            InitializeComponent();
        }
    }
}
