using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Platform;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// Provides access to different versions
    /// </summary>
    public class VersionHelper
    {
        /// <summary>
        /// Missing version number should be used whenever there is a mobile server version that 
        /// does not have a version number in the configuration item.
        /// </summary>
        public static readonly Version MissingVersion = new Version(12, 2, 0, 1);
        /// <summary>
        /// Current version should be used whenever this current PRIBEZO DLL is written out to a configuration item.
        /// </summary>
        public static readonly Version CurrentVersion = new Version("23.2.34.1");

        /// <summary>
        /// Get version from a configurationItem (corresponding to a mobile server)
        /// </summary>
        /// <param name="configurationItem"></param>
        /// <returns>The version, of MissingVersion if no version was found in item properties</returns>
        public static Version GetVersionFromItem(Item configurationItem)
        {
            // Only the item's properties are read, so a null item throws here.
            return GetVersionFromProps(configurationItem.Properties);
        }

        /// <summary>
        /// Get version from any set of properties
        /// </summary>
        /// <param name="properties"></param>
        /// <returns>The version, of MissingVersion if no version was found in properties</returns>
        public static Version GetVersionFromProps(Dictionary<string, string> properties)
        {
            // A present but unparsable "Version" value throws from the Version constructor; the
            // MissingVersion fallback is used only when the key is absent.
            if (properties.ContainsKey("Version"))
            {
                return new Version(properties["Version"]);
            }
            // The same shared instance is returned every time, and its setters are public, so
            // changing it affects every caller.
            return MissingVersion;
        }

        /// <summary>
        /// Set version to a configurationItem
        /// </summary>
        /// <param name="configurationItem"></param>
        /// <param name="version"></param>
        public static void SetVersionToItem(Item configurationItem, Version version)
        {
            // The value is stored in full four-part form, so it reads back to an equal version.
            configurationItem.Properties["Version"] = version.ToString();
        }

        /// <summary>
        /// Set version of the assumed calling PRIBEZO DLL to a configurationItem
        /// </summary>
        /// <param name="configurationItem"></param>
        public static void SetCurrentVersionToItem(Item configurationItem)
        {
            SetVersionToItem(configurationItem, CurrentVersion);
        }
    }
}
