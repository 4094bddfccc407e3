using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// DetectedDeviceCredentials specific configuration item.
    /// Inherits from general ConfigurationItem class.
    /// Categories included are General.
    /// </summary>
    [ExcludeFromCodeCoverage] // Not annotated with "NoCoverageCommandLine" because it causes unit testing deadlocks.
    public class DetectedDeviceCredentials : IConfigurationItem
    {
        /// <summary>
        /// Create a DetectedDeviceCredentials item based on sub Item info.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="detectedDeviceCredentials">sub Item including necessary Type and Configuration apiaccess info</param>
        public DetectedDeviceCredentials(ServerId serverId, ConfigurationItem detectedDeviceCredentials)
          : base(serverId, detectedDeviceCredentials)
        {
        }

        /// <summary>
        /// Create a DetectedDeviceCredentials item based on a path
        /// </summary>
        /// <param name="serverId">server id</param>
        /// <param name="path">path of DetectedDeviceCredentials</param>
        public DetectedDeviceCredentials(ServerId serverId, string path)
          : base(serverId, path)
        {
        }

        /// <summary>
        /// id
        /// Applies to: DetectedDeviceCredentials,DigestServerCredentials,CustomSettingUser,CustomSettingGlobal,ServerCertificate,TokenCache,DataStorePlugin,Layout,DataStorePluginUser,ServerCertificateCollection,TokenCacheCollection,ViewLayouts,CredentialsCache,DataStorePluginGlobal,BasicUserCredentials,Search
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Id")]
        public string Id
        {
            // Read-only; there is no setter.
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        /// <summary>
        /// UserName
        /// Applies to: BasicUserCredentials
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "User")]
        public string UserName
        {
            set
            {
                // Stored as given, with no check for empty or null.
                Wrapper.SetPropertyValue("UserName", value);
                Wrapper.IsDirty = true; 
            }
            get { return Wrapper.GetPropertyValue("UserName"); }
        }

        /// <summary>
        /// Password
        /// Applies to: BasicUserCredentials
        /// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Password")]
        public string Password
        {
            set
            {
                // The password is passed to the wrapper as plain text, exactly as given.
                Wrapper.SetPropertyValue("Password", value);
                Wrapper.IsDirty = true; 
            }
            // Returns whatever text the wrapper holds for the password.
            get { return Wrapper.GetPropertyValue("Password"); }
        }
    }
}
