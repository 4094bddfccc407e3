using System;

#pragma warning disable 1591
namespace VideoOS.Management.Common
{
    /// <summary>
    /// Property keys for the management server. These are read-only facts plus site hierarchy data
    /// such as MasterSiteId and SynchronizationStatus.
    /// </summary>
    public static class ManagementServerPropertyName
    {
        /// <summary>
        /// The Platform property.
        /// </summary>
        public const string Platform = @"Platform";
        /// <summary>
        /// The Processors property.
        /// </summary>
        public const string Processors = @"Processors";
        /// <summary>
        /// The PhysicalMemory property.
        /// </summary>
        public const string PhysicalMemory = @"PhysicalMemory";
        /// <summary>
        /// The ComputerName property.
        /// </summary>
        public const string ComputerName = @"ComputerName";
        /// <summary>
        /// The ServiceAccount property.
        /// </summary>
        public const string ServiceAccount = @"ServiceAccount";
        /// <summary>
        /// The Version property.
        /// </summary>
        public const string Version = @"Version";
        /// <summary>
        /// The Addresses property.
        /// </summary>
        public const string Addresses = @"Addresses";
        /// <summary>
        /// The MasterSiteId property.
        /// </summary>
        public const string MasterSiteId = @"MasterSiteId";
        /// <summary>
        /// The DomainName property.
        /// </summary>
        public const string DomainName = @"DomainName";
        /// <summary>
        /// The LastStatusHandshake property.
        /// </summary>
        public const string LastStatusHandshake = @"LastStatusHandshake";
        /// <summary>
        /// The SynchronizationStatus property.
        /// </summary>
        public const string SynchronizationStatus = @"SynchronizationStatus";
        /// <summary>
        /// The TimeZone property.
        /// </summary>
        public const string TimeZone = @"TimeZone";
        /// <summary>
        /// The PrivateUserGroupId property.
        /// </summary>
        public const string PrivateUserGroupId = @"PrivateUserGroupId";
    }
}
#pragma warning restore
