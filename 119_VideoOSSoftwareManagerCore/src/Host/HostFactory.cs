using System;

namespace VideoOS.SoftwareManager.Core.Host
{
    /// <summary>
    /// Used to create a Host object with a Host Imp object based on WMI.
    /// </summary>
    public static class HostFactory
    {
        /// <summary>
        /// Creates a <see cref="ServerHost"/> using WMI for executing tasks.
        /// </summary>
        /// <param name="hostInfo">The host info.</param>
        /// <param name="localRepository">The local repository.</param>
        public static ServerHost WMIServerHost(HostInfo hostInfo, string localRepository)
        {
            WMIHostImp imp = new WMIHostImp();
            // Each call makes a new random ID, so two calls for the same server give hosts with
            // different IDs.
            return new ServerHost(Guid.NewGuid(), imp, hostInfo, localRepository);
        }
    }
}
