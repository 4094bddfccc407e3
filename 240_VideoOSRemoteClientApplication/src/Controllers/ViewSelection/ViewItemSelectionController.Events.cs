using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
    /// <summary> Event handler for all view item related events where the sender is the view item
    /// </summary>
    public delegate void SelectedViewItemChangeRequestEventHandler(object sender, ViewItemEventArgs e);

    /// <summary> Event handler for all view item related events where the sender is not a view item
    /// </summary>
    public delegate void SelectedViewItemChangedEventHandler(object sender, SelectedViewItemChangedEventArgs e);
}
