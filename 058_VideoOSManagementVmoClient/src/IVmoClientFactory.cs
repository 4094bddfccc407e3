/*
 * Declares creation of an IVmoClient from a given IServerConnection.
 */
namespace VideoOS.Management.VmoClient
{
    public interface IVmoClientFactory
    {
        IVmoClient Create(IServerConnection serverConnection);
    }
}
