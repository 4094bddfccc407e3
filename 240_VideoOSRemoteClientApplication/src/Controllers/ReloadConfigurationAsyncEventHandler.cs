/*
 * The handler signature that pairs the sender with ReLoadConfigurationAsyncEventArgs data.
 */
namespace VideoOS.RemoteClient.Application.Controllers
{
    public delegate void ReloadConfigurationAsyncEventHandler(object sender, ReLoadConfigurationAsyncEventArgs e);
}
