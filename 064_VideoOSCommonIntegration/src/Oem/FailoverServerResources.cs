/*
 * Exposes failover server names, paths and icons. Each getter calls the inherited
 * ApplicationResources helpers GetResourceString or GetResourceIcon with a fixed key on every
 * access, so nothing is stored in this class. The folder properties are composed on each read.
 * CommonApplicationDataFolder joins the machine-wide application data folder, the company name and
 * the failover install directory, with the last two taken from the OemResources singleton.
 * ConfigFilePath and SecureDataFolder then build on top of that folder.
 */
using System;
using System.Drawing;
using VideoOS.Utilities;

namespace VideoOS.Common.Integration.Oem
{
    public class FailoverServerResources : ApplicationResources, IFailoverServerResources
    {
        internal FailoverServerResources(VideoOS.Utilities.OemResource.OemResourcePackage resourcePackage) :
            base(resourcePackage)
        {
        }

        public string ServiceName
        {
            get { return GetResourceString("FailoverServiceName"); }
        }

        public string ApplicationName
        {
            get { return GetResourceString("FailoverApplicationName"); }
        }

        public string ConfigFileName
        {
            // The file name is fixed rather than read from the resource package, so OEM branding
            // does not change it.
            get { return "FailoverServerConfig.xml"; }
        }

        public string ConfigFilePath
        {
            get
            {
                // GetFullPath turns the combined folder and file name into a normalized absolute
                // path.
                return System.IO.Path.GetFullPath(System.IO.Path.Combine(CommonApplicationDataFolder, ConfigFileName));
            }
        }

        public string CommonApplicationDataFolder
        {
            get
            {
                // CompanyName and DefaultInstallDir are read through OemResources.Instance rather
                // than this instance, so the result follows whatever package the singleton holds.
                return System.IO.Path.Combine(
                    System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    OemResources.Instance.App.CompanyName),
                    OemResources.Instance.FailoverServer.DefaultInstallDir);
            }
        }

        public string LocalApplicationDataFolder
        {
            get
            {
                // Same layout as CommonApplicationDataFolder, but rooted in the per-user local
                // application data folder.
                return System.IO.Path.Combine(
                    System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    OemResources.Instance.App.CompanyName),
                    OemResources.Instance.FailoverServer.DefaultInstallDir);
            }
        }

        public string SecureDataFolder
        {
            // Subfolder named Secure under the common data folder; nothing here creates the
            // directory.
            get { return System.IO.Path.Combine(CommonApplicationDataFolder, "Secure"); }
        }

        public string StartMenuShortcutTrayControllerDisplayName
        {
            get { return GetResourceString("FailoverStartMenuShortcutTrayControllerDisplayName"); }
        }


        public string DefaultInstallDir
        {
            get { return GetResourceString("FailoverInstallDir"); }
        }

        public Icon FailoverServerIcon
        {
            get { return GetResourceIcon("FailoverServerIcon"); }
        }

        public Icon TrayIconIndeterminate
        {
            get { return GetResourceIcon("FailoverTrayIconIndeterminate"); }
        }

        public Icon TrayIconRunning
        {
            get { return GetResourceIcon("FailoverTrayIconRunning"); }
        }

        public Icon TrayIconRunningDisconnected
        {
            get { return GetResourceIcon("FailoverTrayIconRunningDisconnected"); }
        }

        public Icon TrayIconStarting
        {
            get { return GetResourceIcon("FailoverTrayIconStarting"); }
        }

        public Icon TrayIconStopped
        {
            get { return GetResourceIcon("FailoverTrayIconStopped"); }
        }

        public Icon TrayIconStopping
        {
            get { return GetResourceIcon("FailoverTrayIconStopping"); }
        }
    }
}
