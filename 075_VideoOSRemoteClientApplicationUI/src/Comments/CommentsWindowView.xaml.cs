namespace VideoOS.RemoteClient.Application.UI.Comments
{
    /// <summary>
    /// The view of the comments dialog: of both CommentsWindowViewModel copies of the client (UI.Comments and
    /// UI.Export.Formats, with the same members), which the dialogs' view locator finds by name.
    /// </summary>
    public partial class CommentsWindowView
    {
        public CommentsWindowView()
        {
            InitializeComponent();
        }
    }
}
