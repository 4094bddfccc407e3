/*
 * Supplies Service Channel names, paths and versions from the OEM resource package. FullName is a
 * template that gets its version filled in from the overridden Version property. ProductVersion
 * and DefaultInstallDirectory are plain key lookups.
 */
using VideoOS.Utilities;

namespace VideoOS.Common.Integration.Oem
{
    public class ServiceChannelResources : ApplicationResources
    {

        internal ServiceChannelResources(VideoOS.Utilities.OemResource.OemResourcePackage resourcePackage) :
            base(resourcePackage)
        {

        }

        public string ApplicationName
        {
            get { return GetResourceString("ServiceChannelApplicationName"); }
        }

        public string FullName
        {
            get
            {
                // Replaces every SERVICECHANNELVERSION placeholder with Version. For example, a
                // template "X SERVICECHANNELVERSION" with version 3.1 gives "X 3.1".
                return GetResourceString("ServiceChannelFullName").Replace("SERVICECHANNELVERSION", Version);
            }
        }

        public string DefaultInstallDirectory
        {
            get { return GetResourceString("ServiceChannelInstallDir"); }
        }

        /// <summary>
        /// Overrides the base Version so placeholder substitution uses the ServiceChannelVersion
        /// entry, which is a separate key from ProductVersion.
        /// </summary>
        public override string Version
        {
            get { return GetResourceString("ServiceChannelVersion"); }
        }

        public string ProductVersion
        {
            get { return GetResourceString("ServiceChannelProductVersion"); }
        }
    }
}
