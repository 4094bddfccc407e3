using System;
namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// Disposable, so instances made by the factory must be disposed of.
    /// </summary>
    public interface IServerWebServiceManager : IDisposable
    {
        /// <summary>
        /// Gets the port of the VMO server.
        /// </summary>
        int GetVmoServerPort();
        /// <summary>
        /// Gets the secure port of the VMO server.
        /// </summary>
        int GetVmoServerSecurePort();
    }
}
