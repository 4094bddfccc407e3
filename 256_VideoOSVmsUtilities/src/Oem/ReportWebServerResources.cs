using System;
using System.IO;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>The report web (IIS) server resources</summary>
    public class ReportWebServerResources : ApplicationResources, IReportWebServerResources
    {
        /// <summary>Constructor</summary>
        internal ReportWebServerResources(OemResourcePackage resourcePackage) : base(resourcePackage)
        {
        }

        /// <summary>Gets the application name</summary>
        public string ApplicationName { get { return GetResourceString("ReportWebServerApplicationName"); } }

        /// <summary>Gets the log directory (relative to ProgramFilesDataFolder)</summary>
        public string LoggingDir { get { return GetResourceString("ReportWebServerLoggingDir"); } }

        /// <summary>Gets the program files data folder</summary>
        public string ProgramFilesDataFolder
        {
            get
            {
                // Lives under the server's install folder rather than its own. Example: Program
                // Files\<Company>\<ServerInstallDir>\IIS\Reporting.
                return System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(
                                                        System.Environment.SpecialFolder.ProgramFiles),
                                                        OemResources.Instance.App.CompanyName),
                                                        OemResources.Instance.Server.DefaultInstallDir, // same folder as server installation
                                                        "IIS", "Reporting");                
            }
        }

        /// <summary>Gets the configuration filename</summary>
        public string ConfigFileName { get { return "Web.config"; } }

        /// <summary>Gets the configuration file path</summary>
        public string ConfigFilePath => Path.GetFullPath(Path.Combine(ProgramFilesDataFolder, ConfigFileName));

        /// <summary>Gets the common application data folder</summary>
        public string CommonApplicationDataFolder
        {
            get
            {
                // Uses the application name, not an install-dir resource, as the last path
                // segment, unlike the other components.
                return System.IO.Path.Combine(System.IO.Path.Combine(System.Environment.GetFolderPath(
                                                        System.Environment.SpecialFolder.CommonApplicationData),
                                                        OemResources.Instance.App.CompanyName),
                                                        OemResources.Instance.ReportWebServer.ApplicationName);
            }
        }
    }
}
