/*
 * Supplies video wall names, versions and the install directory from the OEM resource package.
 * FullName and FullNameInstaller are templates whose SMARTWALLVERSION placeholder is filled from
 * the overridden Version property. Every getter repeats its lookup on each access.
 */
using System;
using VideoOS.Utilities;

namespace VideoOS.Common.Integration.Oem
{
    public class VideoWallResources : ApplicationResources
    {

        internal VideoWallResources(VideoOS.Utilities.OemResource.OemResourcePackage resourcePackage) :
            base(resourcePackage)
        {

        }

        public string ApplicationName
        {
            get { return GetResourceString("VideoWallApplicationName"); }
        }

        public string ApplicationNameShort
        {
            get { return GetResourceString("VideoWallApplicationNameShort"); }
        }

        public string FullName
        {
            get
            {
                // Every occurrence of SMARTWALLVERSION is replaced, and a template without the
                // placeholder comes back unchanged.
                return GetResourceString("VideoWallFullName").Replace("SMARTWALLVERSION", Version);
            }
        }

        public string FullNameInstaller
        {
            get
            {
                // Uses its own installer template key but applies the same substitution as
                // FullName.
                return GetResourceString("VideoWallInstallerFullName").Replace("SMARTWALLVERSION", Version);
            }
        }

        /// <summary>
        /// Overrides the base Version, so both full-name properties pick up VideoWallVersion rather
        /// than the inherited value.
        /// </summary>
        public override string Version
        {
            get { return GetResourceString("VideoWallVersion"); }
        }

        public string DefaultInstallDirectory
        {
            get { return GetResourceString("VideoWallInstallDir"); }
        }
    }

}
