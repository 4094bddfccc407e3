/*
 * The handler signature that pairs the sender with ChangeSelectedEventEventArgs data.
 */
namespace VideoOS.RemoteClient.Application.Controllers
{
    public delegate void ChangeSelectedEventEventHandler(object sender, ChangeSelectedEventEventArgs e);
}
