namespace VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.WinForms
{
    /// <summary>
    /// Handler raised when a view item button (a view item's number in a view menu) is clicked.
    /// </summary>
    internal delegate void ViewItemButtonClickedEventHandler(object sender, ViewItemButtonClickedEventArgs e);
}
