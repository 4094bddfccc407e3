using System;
using System.IO;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Various strings used in the application, can be overriden by an oem settings file.
    /// </summary>

    public class ReportWebServerResources : ApplicationResources, IReportWebServerResources
    {
        /// <summary>
        /// Internal, so instances come only from code in this assembly that holds the resource
        /// package.
        /// </summary>
        internal ReportWebServerResources(OemResourcePackage resourcePackage)
            : base(resourcePackage)
        {
        }

        /// <summary>
        /// Report web server application name
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return GetResourceString("ReportWebServerApplicationName");
            }
        }

        /// <summary>
        /// Application logging directory
        /// </summary>
        public string LoggingDir
        {
            get
            {
                return GetResourceString("ReportWebServerLoggingDir");
            }
        }

        /// <summary>
        /// Folder for default install of report web server
        /// </summary>
        public string ProgramFilesDataFolder
        {
            get
            {
                // Builds ProgramFiles, then company name, then the server default install dir,
                // then IIS and Reporting. The company and dir come from the shared OEM resources,
                // not this instance's package.
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                    OemResources.Instance.App.CompanyName),
                    OemResources.Instance.Server.DefaultInstallDir,
                    "IIS",
                    "Reporting"); // do not localize 
            }
        }

        /// <summary>
        /// Name of the webserver config file 
        /// </summary>
        public string ConfigFileName
        {
            get
            {
                return "Web.config"; // do not localize 
            }
        }

        /// <summary>
        /// Path of the webserver config file
        /// </summary>
        public string ConfigFilePath
        {
            get
            {
                // GetFullPath normalizes any relative parts in the combined path.
                return Path.GetFullPath(Path.Combine(ProgramFilesDataFolder, ConfigFileName));
            }
        }

        /// <summary>
        /// Folder for all master data
        /// </summary>
        public string CommonApplicationDataFolder
        {
            get
            {
                // The folder name uses the report server name from the OEM singleton, which can
                // differ from this instance's ApplicationName if the packages differ.
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    OemResources.Instance.App.CompanyName),
                    OemResources.Instance.ReportWebServer.ApplicationName);
            }
        }
    }
}
