namespace VideoOS.Management.Common
{
    /// <summary>
    /// Describes common strings to be used in combination with the <see cref="VideoOS.Management.Server.ConfigurationApi"/> method 
    /// <see cref="VideoOS.Management.Server.ConfigurationApi.SearchByFunction"/> when searching hardware by device names.
    /// </summary>
    public static class DeviceSearchFunctionPropertyName
    {
        /// <summary>Name of camera devices to be searched for</summary>
        public const string DeviceNameContains = "DeviceNameContains";

        /// <summary>Alias of camera devices to be searched for</summary>
        public const string DeviceShortNameContains = "DeviceShortNameContains";

        /// <summary>Description of camera devices to be searched for</summary>
        public const string DeviceDescriptionContains = "DeviceDescriptionContains";

        /// <summary>IP address of camera devices to be searched for</summary>
        public const string HardwareAddressContains = "HardwareAddressContains";

        /// <summary>Types of camera devices to be searched for</summary>
        public const string DeviceTypes = "DeviceTypes";

        /// <summary>Conditional Exact Device ID of camera devices to be searched for</summary>
        public const string DeviceIdEquals = "DeviceIdEquals";

        /// <summary>Conditional Exact Hardware ID of devices to be searched for</summary>
        public const string HardwareIdEquals = "HardwareIdEquals";

        /// <summary>Include disabled devices in the device search</summary>
        public const string IncludeDisabledDevices = "IncludeDisabledDevices";

        /// <summary>Device Type of ALL device to be searched for</summary>
        public const string ItemType = "ItemType";

        /// <summary>Parent ID of devices to be searched for</summary>
        public const string ParentId = "ParentId";
    }
}
