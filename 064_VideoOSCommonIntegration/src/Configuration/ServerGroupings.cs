using System;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Wellknown use of server grouping in configuration
    /// </summary>
    public static class ServerGroupings
    {
        /// <summary>
        /// Id for the predefined group "All Servers"
        /// </summary>
        public readonly static Guid AllServers = new Guid("4D14ADA2-BCC3-4EBA-B04A-DCA8D2FDDE98");
    }
}
