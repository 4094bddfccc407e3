using System;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Various strings used in the application, can be overriden by an oem settings file.
    /// </summary>
    public class SqlServerResources : ApplicationResources
    {
        /// <summary>
        /// Internal, so instances come only from code in this assembly that holds the resource
        /// package.
        /// </summary>
        internal SqlServerResources(OemResourcePackage resourcePackage)
            : base(resourcePackage)
        {
        }

        /// <summary>
        /// Name of the application.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return GetResourceString("DatabaseServerApplicationName");
            }
        }

        /// <summary>
        /// Comment of application used when adding/removing programs from 
        /// control panel
        /// </summary>  
        public string AddRemoveProgramComment
        {
            get
            {
                return GetResourceString("DatabaseServerAddRemoveProgramComment");
            }
        }

        /// <summary>
        /// Default install dir of application
        /// </summary>
        public string DefaultInstallDir
        {
            get
            {
                return GetResourceString("DatabaseServerInstallDir");
            }
        }

        /// <summary>
        /// Full name of the application
        /// </summary>
        public string FullName
        {
            get
            {
                // Every "VERSION" token in the branded name is replaced with the app version, for
                // example "Server VERSION" becomes "Server 1.2".
                return GetResourceString("DatabaseServerFullName").Replace("VERSION",
                    OemResources.Instance.App.Version);
            }
        }

        /// <summary>
        /// Full name of the installer
        /// </summary>
        public string FullNameInstaller
        {
            get
            {
                // Same VERSION substitution as FullName, using the installer's own resource
                // string.
                return GetResourceString("DatabaseServerInstallerFullName").Replace("VERSION",
                    OemResources.Instance.App.Version);
            }
        }
    }
}
