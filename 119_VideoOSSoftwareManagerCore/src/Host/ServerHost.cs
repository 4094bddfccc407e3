using System;

namespace VideoOS.SoftwareManager.Core.Host
{
    /// <summary>
    /// Is the conrete representation of a server.
    /// </summary>
    public class ServerHost:Host
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerHost"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="imp">The host Imp.</param>
        /// <param name="hostInfo">The host info.</param>
        /// <param name="localRepository">The local repository.</param>
        public ServerHost(Guid id, HostImp imp, HostInfo hostInfo, string localRepository) : base(id, imp, hostInfo, localRepository) { }
        #endregion
    }
}
