/*
 * The handler signature that pairs the sender with LoginStateChangedEventArgs data.
 */
namespace VideoOS.RemoteClient.Application.Controllers
{
    public delegate void LoginStateChangedEventHandler(object sender, LoginStateChangedEventArgs e);
}
