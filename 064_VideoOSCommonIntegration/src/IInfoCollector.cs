using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// IInfoCollector specifies the methods collecting common business logic for ManagementServer.
    /// </summary>
    public interface IInfoCollector
    {
        /// <summary>
        /// Returns the Management Server Id.
        /// </summary>
        /// <returns>Management Server Id</returns>
        Guid ManagementServerId();

        /// <summary>
        /// Returns the Management Server Name.
        /// </summary>
        /// <returns>Management Server Name</returns>
        string ManagementServerName();
    }
}
