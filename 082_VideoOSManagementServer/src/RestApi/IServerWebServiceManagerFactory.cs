/*
 * Creates IServerWebServiceManager instances, which are IDisposable and so disposed by their
 * caller.
 */
namespace VideoOS.Management.Server.RestApi
{
    public interface IServerWebServiceManagerFactory
    {
        IServerWebServiceManager CreateServerWebServiceManager();
    }
}
