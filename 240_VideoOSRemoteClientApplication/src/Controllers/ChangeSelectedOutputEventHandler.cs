/*
 * The handler signature that pairs the sender with ChangeSelectedOutputEventArgs data.
 */
namespace VideoOS.RemoteClient.Application.Controllers
{
    public delegate void ChangeSelectedOutputEventHandler(object sender, ChangeSelectedOutputEventArgs e);
}
