using System;
using System.ServiceProcess;
using System.Xml;
using static VideoOS.Mobile.TrayIconComm.TrayComm;

namespace VideoOS.Mobile.TrayController.Common.Utilities
{
    /// <summary>
    /// Reads and writes the mobile server config file.
    /// </summary>
    public interface IServerConfig
    {
        /// <summary>
        /// Reads the OutputFolder config item under the ExportFolderConfig node from the MobileServer.Config file
        /// </summary>
        string GetExportLocationFromConfig();

        /// <summary>
        /// Reads the address from the ManagementServerAddress node from the MobileServer.Config file
        /// </summary>
        string GetManagementServerAddressFromConfig(out string errorMsg);

        /// <summary>
        /// Returns the Management server ip (key "system.url", contains the ip/domain), number of port to authenticate and number of port for user login
        /// </summary>
        /// <param name="document">XmlDocument with server configurations</param>
        Tuple<string, string, string> GetManagementServerIpAndPortFromConfigFile(XmlDocument document);

        /// <summary>
        /// Get id from configuration
        /// </summary>
        string GetServiceId();

        /// <summary>
        /// Read from the config file the text in the value => of the node$key/value such as VideoOS.Mobile.MobileServer.Logging/add[@key='LogFolder']/@value
        /// </summary>
        string GetValueFromConfigFile(string node, string key);

        /// <summary>
        /// Sets the ExportFolder in the Mobile Server Config file
        /// </summary>
        void SetExportFolderInConfig(string newPath);
    }
}
