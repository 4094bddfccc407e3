/*
 * Decides whether a server URI points at base system SKU.XPE or SKU.XPCO by checking the local
 * machine. AutoDetectSystem first validates the URI. Only when the host is this machine does it
 * look up an install directory in the 32-bit registry view and check for the server executable
 * there. It then compares the engine port in a shared configuration XML with the URI's port. Any
 * mismatch or missing piece falls through to SKU.XPCO. Progress is reported through
 * UpdateNotification. Update itself is not supported, so callers use AutoDetectSystem directly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Win32;

namespace EventServerDbUpdate.UpdateActions
{
    /// <summary>
    /// Try auto detect base system, verify that it is installed on the same system.
    /// </summary>
    public class AutoDetectSystemAction : IUpdateAction
    {
        #region Public methods

        /// <exception cref="Exception">
        /// If the detection fails, this will throw an exception.
        /// </exception>
        public SKU AutoDetectSystem(string serverUriString)
        {
            // Called outside the try, so an invalid URI surfaces as its own exception rather than
            // being wrapped in the AutoDetectSystem failure message.
            var uri = CheckServerUriString(serverUriString);

            OnNotification("AutoDetectSysten(): Attempting to auto detect base system.");

            try
            {
                //
                // Check if the image server is installed on this machine
                //
                var isInstalled = false;

                // A remote host skips every local check and ends at SKU.XPCO; an unresolvable host
                // also counts as remote, since IsSameSystem returns false on DNS failure.
                var isLocal = IsServerLocal(uri.Host);
                if (isLocal)
                {
                    // Registry32 reads the 32-bit registry view, so on 64-bit Windows the lookup
                    // goes to the WOW6432Node branch.
                    var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    var subKey = key.OpenSubKey(@"SOFTWARE\SurveillanceSystem");
                    if (subKey != null)
                    {
                        var dir = (string) subKey.GetValue("InstallPath", null);
                        if (string.IsNullOrEmpty(dir) == false)
                        {
                            // Check for ImageServer
                            isInstalled = File.Exists(Path.Combine(dir, @"ImageServer.exe")) ||
                                          File.Exists(Path.Combine(dir, @"x64\ImageServer.exe"));
                        }
                    }

                    // Installed means the executable exists either directly in the install path or
                    // in its x64 subfolder.
                    if (isInstalled)
                    {
                        var configPath = Path.Combine(
                            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Calbevia",
                            "Calbevia Surveillance", "configuration.xml");
                        if (File.Exists(configPath))
                        {
                            var doc = new XmlDocument();
                            // With no resolver, external references in the XML are not fetched
                            // while loading.
                            doc.XmlResolver = null;
                            doc.Load(configPath);
                            var node = doc.SelectSingleNode("config/ImageServer/engine/port");
                            if (node != null)
                            {
                                if (node.InnerText == uri.Port.ToString())
                                {
                                    OnNotification("AutoDetectSystem(): Setting base system to XPEnterprise.");
                                    return SKU.XPE;
                                }
                            }

                            node = doc.SelectSingleNode("config/ImageServer/Engine/port");
                            if (node != null)
                            {
                                if (node.InnerText == uri.Port.ToString())
                                {
                                    OnNotification("AutoDetectSystem(): Setting base system to XPEnterprise.");
                                    return SKU.XPE;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any registry, file or XML error is rethrown as a plain Exception carrying only
                // the original message; the inner exception and its type are dropped.
                throw new Exception(string.Format(CultureInfo.InvariantCulture,
                    "AutoDetectSystem(): Failed with message: {0}", e.Message));
            }

            OnNotification("AutoDetectSysten(): Setting base system to XPCorporate.");
            return SKU.XPCO;
        }

        #endregion

        #region IUpdateAction implementation

        /// <summary>
        /// The empty handler lets OnNotification invoke the event without a null check.
        /// </summary>
        public event UpdateEventHandler UpdateNotification = delegate { };
        
        public string Name { get { return "AutoDetectSystemAction"; } }

        #endregion

        #region Private

        private bool IsServerLocal(string hostName)
        {
            // Loopback names and this machine's name match case-insensitively without any DNS
            // lookup.
            if (string.Equals(hostName, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(hostName, "127.0.0.1", StringComparison.OrdinalIgnoreCase)
                || string.Equals(hostName, "::1", StringComparison.OrdinalIgnoreCase)
                || string.Equals(hostName, System.Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                return true;

            return IsSameSystem(hostName, System.Environment.MachineName);
        }

        private bool IsSameSystem(string hostName1, string hostName2)
        {
            var strHostName1 = "";
            var strHostName2 = "";
            try
            {
                // Both names are resolved to their canonical DNS host names before comparing, so
                // an alias or fully qualified name of this machine still counts as local.
                strHostName1 = System.Net.Dns.GetHostEntry(hostName1).HostName;
                strHostName2 = System.Net.Dns.GetHostEntry(hostName2).HostName;
                return string.Equals(strHostName1, strHostName2, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception e)
            {
                // Lookup failures are reported and treated as a different machine rather than
                // thrown.
                OnNotification(string.Format(CultureInfo.InvariantCulture, "IsSameSystem, Failed to compare dns host names, accountName = {0}, MachineName = {1}. Exception = {2}", strHostName1, strHostName2, e.Message));
                return false;
            }
        }

        private Uri CheckServerUriString(string serverUriString)
        {
            OnNotification("CheckServerUriString(), Starting...");

            #region Check for host

            Uri uri = null;
            bool result = false;
            // Null or empty input, relative URIs, and schemes other than http or https all end in
            // the exception below.
            if (!string.IsNullOrEmpty(serverUriString))
            {
                if (Uri.TryCreate(serverUriString, UriKind.Absolute, out uri))
                {
                    if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                    {
                        result = true;
                    }
                }
            }
            if (!result)
            {
                throw new Exception("Failed to get server host name from URI");
            }

            OnNotification(string.Format("CheckServerUriString(), Setting SERVERHOSTNAME={0}", uri.Host));
            OnNotification(string.Format("CheckServerUriString(), Setting SERVERPORT={0}", uri.Port.ToString()));

            #endregion

            OnNotification("CheckServerUriString(), OK!");

            return uri;
        }

        public void Update()
        {
            throw new NotSupportedException();
        }

        private void OnNotification(string message)
        {
            UpdateNotification(this, new UpdateEventArgs(message));
        }

        #endregion
    }
}
