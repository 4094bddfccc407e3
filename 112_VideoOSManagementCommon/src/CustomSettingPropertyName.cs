namespace VideoOS.Management.Common
{
    /// <summary>
    /// Common strings to be used to identify specific properties in <see cref="VideoOS.Management.Interfaces.CustomSetting"/>.
    /// </summary>
    public static class CustomSettingPropertyName
    {
        /// <summary>
        /// Used to store the setting data as XML.
        /// </summary>
        public const string DataXml = "DataXml";

        /// <summary>
        /// Used to store version info for the user interface.
        /// </summary>
        public const string DataVersion = "DataVersion";

        /// <summary>
        /// Used to store the user who last modified the setting.
        /// </summary>
        public const string LastModifiedUser = "LastModifiedUser";
    }
}
