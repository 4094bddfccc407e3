/*
 * Reads OEM-branded strings by key through the base resource reader and derives log server names
 * and paths from them. The common application data folder joins the machine-wide application data
 * folder, the short company name and the install directory resource. The service name is the short
 * company name, one space, then the display name. Two properties return existing values under a
 * second name.
 */
using System;
using System.IO;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.OemResource;

namespace VideoOS.LogServer.Utilities.Oem
{
    public interface ILogServerOemResources
    {
        string CommonApplicationDataFolder { get; }

        string CompanyNameShort { get; }

        string DefaultInstallDirectory { get; }

        string LogServerDisplayName { get; }

        string LogServerServiceName { get; }
    }

    public class LogServerOemResources : OemResourceReaderBase, ILogServerOemResources, ISqlRegistryPathResources
    {
        public LogServerOemResources(IResourcesFolderLocator resourcesFolderLocator)
            : base(resourcesFolderLocator)
        {
        }

        /// <summary>
        /// Each read looks up both resources again, and Path.Combine puts directory separators
        /// between the three parts.
        /// </summary>
        public string CommonApplicationDataFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
           CompanyNameShort, LogServerServerInstallDir);

        public string CompanyNameShort => GetResourceString("CompanyNameShort");

        public string DefaultInstallDirectory => GetResourceString("DefaultInstallDirectory");

        public string LogServerDisplayName => GetResourceString("LogServerDisplayName");

        /// <summary>
        /// Log server Windows service name.
        /// </summary>
        public string LogServerServiceName => CompanyNameShort + " " + LogServerDisplayName;

        public string OemCompanyNameShort => CompanyNameShort;

        /// <summary>
        /// Private; used only to build CommonApplicationDataFolder.
        /// </summary>
        private string LogServerServerInstallDir => GetResourceString("LogServerServerInstallDir");

        public string OemInstallDir => DefaultInstallDirectory;
    }
}
