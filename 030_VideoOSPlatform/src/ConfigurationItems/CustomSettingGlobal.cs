using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// CustomSettingGlobal specific configuration item.
    /// Inherits from general ConfigurationItem class.
    /// Categories included are General.
    /// </summary>
    [ExcludeFromCodeCoverage] // Not annotated with "NoCoverageCommandLine" because it causes unit testing deadlocks.
    public class CustomSettingGlobal : IConfigurationItem
    {
        /// <summary>
        /// Create a CustomSettingGlobal item based on sub Item info.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="customSettingGlobal">sub Item including necessary Type and Configuration apiaccess info</param>
        public CustomSettingGlobal(ServerId serverId, ConfigurationItem customSettingGlobal)
          : base(serverId, customSettingGlobal)
        {
        }

        /// <summary>
        /// Create a CustomSettingGlobal item based on a path
        /// </summary>
        /// <param name="serverId">server id</param>
        /// <param name="path">path of CustomSettingGlobal</param>
        public CustomSettingGlobal(ServerId serverId, string path)
          : base(serverId, path)
        {
        }

        /// <summary>
        /// Create a CustomSettingGlobal item based on a FQID
        /// </summary>
        /// <param name="fqid">FQID of CustomSettingGlobal</param>
        public CustomSettingGlobal(FQID fqid)
          : base(fqid)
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
        /// lastModified
        /// Applies to: DetectedDeviceCredentials,DigestServerCredentials,CustomSettingUser,CustomSettingGlobal,ServerCertificate,TokenCache,Layout,DataStorePluginUser,ViewLayouts,CredentialsCache,DataStorePluginGlobal,BasicUserCredentials,Search
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "LastModified")]
        public DateTime LastModified
        {
            get
            {
                DateTime timeStamp;
                // DateTime.TryParse uses the current culture, so how the text is read depends on
                // the machine's locale.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out timeStamp))
                    return timeStamp;
                // MinValue marks a missing or unparsable timestamp, so callers should test for it
                // rather than for null.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// DataXml
        /// Applies to: TokenCache,Layout,ViewLayouts,CredentialsCache,CustomSettingUser,CustomSettingGlobal,ServerCertificate
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xml")]
        public string DataXml
        {
            set
            {
                // The XML string is stored as given, without parsing or validation.
                Wrapper.SetPropertyValue("DataXml", value);
                // Flags the item as modified so the new data is seen.
                Wrapper.IsDirty = true; 
            }
            get { return Wrapper.GetPropertyValue("DataXml"); }
        }

        /// <summary>
        /// dataVersion
        /// Applies to: TokenCache,Layout,ViewLayouts,CredentialsCache,CustomSettingUser,CustomSettingGlobal,ServerCertificate
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Version")]
        public int DataVersion
        {
            get
            {
                string propValue = Wrapper.GetPropertyValue("DataVersion");
                int retValue;
                // A missing or unparsable version reads as 0.
                if (int.TryParse(propValue, out retValue))
                    return retValue;
                return 0;
            }
        }

        /// <summary>
        /// lastModifiedUser
        /// Applies to: TokenCache,Layout,DataStorePluginUser,ViewLayouts,DataStorePluginGlobal,Search
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "User")]
        public string LastModifiedUser
        {
            // Read-only; null when the property is absent, if the wrapper returns null for it.
            get { return Wrapper.GetPropertyValue("LastModifiedUser"); }
        }
    }
}
