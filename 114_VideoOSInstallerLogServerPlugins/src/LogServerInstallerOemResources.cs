/*
 * Supplies OEM-branded folder and company names, read from resource strings, to SQL registry path
 * code through ISqlRegistryPathResources.
 */
using System;
using System.IO;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Installer.LogServerPlugins
{
    public sealed class LogServerInstallerOemResources : OemResourceReaderBase, ISqlRegistryPathResources
    {
        /// <summary>
        /// Joins the machine-wide application data folder with the short company name and the log
        /// server install folder name, each read from resources on every access.
        /// </summary>
        public string CommonApplicationDataFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyNameShort, LogServerServerInstallDir);

        public string OemCompanyNameShort => CompanyNameShort;

        public string OemInstallDir => LogServerServerInstallDir;

        public LogServerInstallerOemResources(IResourcesFolderLocator resourcesFolderLocator)
            : base(resourcesFolderLocator)
        { }

        private string CompanyNameShort => GetResourceString(nameof(CompanyNameShort));
        private string LogServerServerInstallDir => GetResourceString(nameof(LogServerServerInstallDir));
    }
}
