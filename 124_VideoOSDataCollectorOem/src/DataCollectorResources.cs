/*
 * Exposes Data Collector settings through OemResourceReaderBase, using the folder locator given to
 * the constructor. The service name, install folder and company name come from GetResourceString
 * keys, while the config file name is a fixed string. CommonApplicationDataFolder joins the
 * machine-wide application data folder with the company name and the install folder.
 */
using System;
using System.IO;
using VideoOS.Utilities.OemResource;

namespace VideoOS.DataCollector.Oem
{
    public interface IDataCollectorResources
    {
        string CommonApplicationDataFolder { get; }
        string ConfigFileName { get; }
        string DataCollectorServiceInstallDir { get; }
        string DataCollectorServiceName { get; }
    }

    /// <summary>
    /// Data Collector resources
    /// </summary>
    public class DataCollectorResources : OemResourceReaderBase, IDataCollectorResources
    {
        public DataCollectorResources(IResourcesFolderLocator resourcesFolderLocator) : base(resourcesFolderLocator)
        {
        }

        /// <summary>
        /// Returns the Data Collector Service Name 
        /// </summary>
        public string DataCollectorServiceName
        {
            get
            {
                return GetResourceString("DataCollectorServiceName");
            }
        }

        /// <summary>
        /// Returns the appSettings.json file name
        /// </summary>
        public string ConfigFileName
        {
            get
            {
                // A constant rather than a resource lookup, so it does not depend on the resources
                // folder.
                return "appSettings.json";
            }
        }
        public string CommonApplicationDataFolder
        {
            get
            {
                // The nested Path.Combine yields
                // {CommonApplicationData}/{CompanyName}/{DataCollectorServiceInstallDir}. The
                // getter stores nothing, so both resources are looked up again on every read.
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyName), DataCollectorServiceInstallDir);
            }
        }

        public string DataCollectorServiceInstallDir
        {
            get
            {
                return GetResourceString("DataCollectorServiceInstallDir");
            }
        }

        /// <summary>
        /// Private: used only to build CommonApplicationDataFolder.
        /// </summary>
        private string CompanyName
        {
            get
            {
                return GetResourceString("CompanyName");
            }
        }
    }
}
