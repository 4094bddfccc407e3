#region

using System;

#endregion

namespace VideoOS.Management.Server.GetConfiguration
{
    /// <summary>
    /// information on a Hardware
    /// </summary>
    internal class HardwareModifiedData
    {
        /// <summary>
        /// Hardware id with its last modification time.
        /// </summary>
        public Guid Id { get; set; }
        public DateTime LastModified { get; set; }
    }
}
