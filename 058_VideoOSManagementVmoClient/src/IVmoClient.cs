using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Disposable client that owns a connection to one management server and its object
    /// repositories.
    /// </summary>
    public interface IVmoClient: IDisposable
    {
        /// <summary>
            /// Returns the Management Server
            /// </summary>
        ManagementServer ManagementServer{ get; }

        /// <summary>
            /// Returns the serverConnection object used when instantiating this VmoClient instance
            /// </summary>
        IServerConnection ServerConnection { get; }

        /// <summary>
            /// Returns an object providing access to all VmoObject repositories in this client. 
            /// </summary>
        VmoRepositories Repositories{ get; }
    }
}
