/*
 * The delegate signature for handlers that receive a sender and BookmarkChangeEventArgs.
 */
namespace VideoOS.RemoteClient.Application.Controllers
{
    public delegate void BookmarkChangeEventHandler(object sender, BookmarkChangeEventArgs e);
}
