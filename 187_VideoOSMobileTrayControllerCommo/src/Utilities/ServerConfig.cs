/*
 * Reads and edits the service's XML configuration file at the path given to Init. Every operation
 * goes through OpenConfigFile, which loads the whole file, runs a callback on the XmlDocument and,
 * for writes, saves the document back. Values live in "add" elements with key and value attributes
 * under fixed XPath locations. Failures are logged and rethrown, and
 * GetManagementServerAddressFromConfig alone turns them into an error message.
 */
using System;
using System.IO;
using System.Xml;
using VideoOS.Mobile.Configuration;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.TrayController.Common.Utilities
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    ///  A wrapper class to perform actions on the app.config file of the VideoOS.Mobile.Service.
    ///  Used by the tray manager to change the server connection settings after process has been elevated.
    /// </summary>
    public class ServerConfig: IServerConfig
    {
        /// <summary>
        /// Single shared instance; the path is static as well, so every caller sees the same file.
        /// </summary>
        public static ServerConfig Instance = new ServerConfig();

        private static string _configPath;
        
        private ServerConfig() //Singleton
        {
        }

        public static void Init(string configPath)
        {
            // Must be called before any read or write; TrayControllerCommon does this in its
            // constructor.
            _configPath = configPath;
        }

        private delegate void DealWithXml(XmlDocument document);
        

        /// <summary>
        /// Loads, runs the callback, then saves if asked. The save sits in finally, so a write is
        /// attempted even when the callback threw, and the original exception is still logged and
        /// rethrown afterwards.
        /// </summary>
        private void OpenConfigFile(DealWithXml method, bool save)
        {
            try
            {
                var doc = new XmlDocument();
                using (XmlReader reader = XmlReader.Create(_configPath, new XmlReaderSettings()))
                {
                    doc.Load(reader);
                    reader.Close();
                }

                try
                {
                    method(doc);
                }
                finally
                {
                    if (save)
                    {
                        // File.CreateText truncates the file, which is then rewritten from the
                        // in-memory document.
                        using (StreamWriter sr = File.CreateText(_configPath))
                        {
                            doc.Save(sr);
                            sr.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("ServerConfig.OpenConfigFile()", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Writes newValue into the add element whose key matches the locator's attribute key,
        /// under the locator's node.
        /// </summary>
        internal void ChangeConnectionSetting(ISettingLocatorInConfigXml xmlLocator, object newValue)
        {
            SetAttributeValueInConfigFile(xmlLocator.ConfigXmlNodeName, xmlLocator.ConfigXmlAttributeKey, newValue);
        }

        private void SetAttributeValueInConfigFile(string nodeLocation, string attributeName, object value)
        {
            OpenConfigFile(
                doc =>
                    {
                        // A path that matches nothing gives null, and the loop then throws;
                        // OpenConfigFile logs and rethrows that.
                        var locationNode = doc.SelectSingleNode(nodeLocation);
                        foreach (XmlNode node in locationNode.ChildNodes)
                        {
                            if (node.Name == "add")
                            {
                                var newAttributeValue = "";
                                // Attributes are scanned in document order: a non-matching key
                                // stops the scan of that element, and a matching key arms
                                // newAttributeValue for the value attribute that follows. The key
                                // must precede the value for the match to take effect.
                                foreach (XmlAttribute attribute in node.Attributes)
                                {
                                    if (attribute.Name == "key")
                                    {
                                        if (!attribute.Value.Equals(attributeName)) break;
                                        newAttributeValue = value.ToString();
                                    }
                                    if (attribute.Name == "value")
                                    {
                                        attribute.Value = newAttributeValue;
                                        break;
                                    }
                                } // end of attributes loop
                            }
                        } // end of loop on nodes
                    }, true);
        }

        internal void SetManagementServerAddress(Uri serverUrl, int port)
        {
            SetManagementServerAddressInConfigFile(serverUrl, port);
        }

        private void SetManagementServerAddressInConfigFile(Uri serverUrl, int port)
        {
            OpenConfigFile(
                doc =>
                    {
                        XmlNode locationNode = doc.SelectSingleNode("configuration/ManagementServer/Address");
                        foreach (XmlNode node in locationNode.ChildNodes)
                        {
                            if (node.Name == "add")
                            {
                                var newAttributeValue = "";
                                foreach (XmlAttribute attribute in node.Attributes)
                                {
                                    if (attribute.Name == "key")
                                    {
                                        if (attribute.Value == "Scheme")
                                        {
                                            newAttributeValue = serverUrl.Scheme;
                                        }
                                        else if (attribute.Value == "Ip")
                                        {
                                            newAttributeValue = serverUrl.Host;
                                        }
                                        else
                                        {
                                            if (attribute.Value != "Port") break;
                                            newAttributeValue = port.ToString();
                                        }
                                    }
                                    if (attribute.Name == "value")
                                    {
                                        attribute.Value = newAttributeValue;
                                        break;
                                    }
                                } // end of attributes loop
                            }
                        } // end of loop on nodes
                    }, true);
        }

        /// <summary>
        /// Stores newPath as ExportsLocation under ExportSettings/Location and saves the file.
        /// </summary>
        public void SetExportFolderInConfig(string newPath)
        {
            OpenConfigFile(
                doc =>
                {
                    var node = doc.SelectSingleNode("configuration/ExportSettings/Location");
                    node.InsertКеyValue("ExportsLocation", newPath);
                }, true);
        }

        /// <summary>
        /// Read the server address from the web.config of the service.
        /// </summary>
        /// <param name="errorMsg">error message</param>
        /// <returns>server address</returns>
        public string GetManagementServerAddressFromConfig(out string errorMsg)
        {
            errorMsg = null;
            string serverAddress = string.Empty;
            try
            {
                OpenConfigFile(
                   doc =>
                   {
                       var configValues = GetManagementServerIpAndPortFromConfigFile(doc);
                       var serverScheme = string.IsNullOrWhiteSpace(configValues.Item1) ? Uri.UriSchemeHttp : configValues.Item1;
                       serverAddress = serverScheme + "://" + configValues.Item2 + ":" + configValues.Item3;
                   }, false);
            }
            catch (Exception exc)
            {
                // On failure the message is returned and the address stays empty.
                errorMsg = exc.Message;
            }

            return serverAddress;
        }
        /// <summary>
        /// Read the server address from the web.config of the service.
        /// </summary>
        /// <returns>server scheme, Ip and Port</returns>
        public Tuple<string, string, string> GetManagementServerIpAndPortFromConfigFile(XmlDocument document)
        {
            // Returns the three raw strings with no defaulting; blank scheme handling is left to
            // the caller.
            var locationNode = document.SelectSingleNode("configuration/ManagementServer/Address");
            string scheme = locationNode.GetConfigEntry("Scheme");
            string ip = locationNode.GetConfigEntry("Ip");
            string port = locationNode.GetConfigEntry("Port");
            return new Tuple<string, string, string>(scheme, ip, port);
        }

        /// <summary>
        /// Unlike the address reader, failures propagate to the caller.
        /// </summary>
        public string GetExportLocationFromConfig()
        {
            string result = string.Empty; 
            OpenConfigFile(
                doc =>
                {
                    var node = doc.SelectSingleNode("configuration/ExportSettings/Location");
                    result = node.GetConfigEntry("ExportsLocation");
                }, false);
            return result;
        }


        /// <summary>
        /// Read a value from the configuration file
        /// </summary>
        /// <param name="node">node name  eg. "ExportsSettings/Location"</param>
        /// <param name="key">key name</param>
        /// <returns></returns>
        public string GetValueFromConfigFile(string node, string key)
        {
            string result = "";
            OpenConfigFile(
                doc =>
                {
                    var nodeLocation = doc.SelectSingleNode(node);
                    result = nodeLocation.GetConfigEntry(key);
                }, false);
            return result;
        }
        /// <summary>
        /// Read the service id from the config of the service.
        /// </summary>
        /// <returns>Server Id</returns>
        public string GetServiceId()
        {
            // Reads ServiceId from the Identification node under the path given here.
            return GetValueFromConfigFile("configuration/ServerSetings/Identification", "ServiceId");
        }
    }
}
