/*
 * The handler signature that pairs the sender with ViewSelection.ViewGroupEventArgs data.
 */
namespace VideoOS.RemoteClient.Application.Controllers
{
    public delegate void
        ViewGroupEventHandler(object sender, ViewSelection.ViewGroupEventArgs e);
}
