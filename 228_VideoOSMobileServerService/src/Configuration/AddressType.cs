using System;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    /// <summary>
    /// Types of IP Address allocations for the Server.
    /// </summary>
    public enum AddressType
    {
        /// <summary>
        /// Single Address for all clients.
        /// </summary>
        [Description("single")]
        Single,
        /// <summary>
        /// Single Address per User
        /// </summary>
        [Description("singleperuser")]
        SinglePerUser,
        /// <summary>
        /// Multiple Addresses allowed
        /// </summary>
        [Description("multiple")]
        Multiple
    }
}
