using VideoOS.Utilities.OemResource;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>Gets the VideoWall specific resources.</summary>
    public class VideoWallResources : ApplicationResources
    {
        /// <summary>Constructor</summary>
        internal VideoWallResources(OemResourcePackage resourcePackage): base(resourcePackage)
        {
           
        }

        /// <summary>Gets the VideoWall application name.</summary>
        public string ApplicationName { get { return GetResourceString("VideoWallApplicationName"); } }

        /// <summary>Gets the VideoWall application short name.</summary>
        public string ApplicationNameShort { get { return GetResourceString("VideoWallApplicationNameShort"); } }
            
        /// <summary>Gets the VideoWall application full name including company, long name and version.</summary>
        public string FullName { get { return GetResourceString("VideoWallFullName").Replace("SMARTWALLVERSION", Version); } }

        /// <summary>Gets the VideoWall installer application full name including company, long name and version.</summary>
        public string FullNameInstaller { get { return GetResourceString("VideoWallInstallerFullName").Replace("SMARTWALLVERSION", Version); } }

        /// <summary>
        /// Overridden so the SMARTWALLVERSION token in FullName takes the VideoWall's own version.
        /// </summary>
        public override string Version
        {
            get
            {
                return GetResourceString("VideoWallVersion");
            }
        }


        ///<summary>Gets the VideoWall installation directory.</summary>
        public string DefaultInstallDirectory
        {
            get { return GetResourceString("VideoWallInstallDir"); }
        }

    }
}
