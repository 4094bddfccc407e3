using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Xml;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Upnp.WANIPConnectionService
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// Wraps the SOAP actions of an IGD's WANIPConnection service. Every public call catches its
    /// own exceptions and reports failure through its return value (null or false) instead of
    /// throwing.
    /// </summary>
    public class WanIPConnectionService
    {
        public const string WanIPConnectionNamespace = "urn:schemas-upnp-org:service:WANIPConnection:1";
        /// <summary>
        /// Identical to the namespace constant. The SOAP namespace and the service type matched in
        /// the device description are the same URN.
        /// </summary>
        public const string WanIPConnectionServiceName = "urn:schemas-upnp-org:service:WANIPConnection:1";

        private const string AddPortMappingCmdName = "AddPortMapping";
        private const string DeletePortMappingCmdName = "DeletePortMapping";
        private const string GetGenericPortMappingEntryCmdName = "GetGenericPortMappingEntry";
        private const string GetExternalIpAddressCmdName = "GetExternalIPAddress";

        private readonly ISoapClient _soapClient;
        private readonly WANIPSanitizer _sanitizer;

        /// <summary>
        /// WanIPConnectionService gives direct access to WAN service comands without devicemodel level
        /// </summary>
        /// <param name="serviceUrl">Service url found i devices xml descriptor</param>
        /// <param name="soapClientFactory">Soap factory used to create SoapClient</param>
        /// <param name="sanitizer">Optional</param>
        public WanIPConnectionService(string serviceUrl, ISoapClientFactory soapClientFactory, WANIPSanitizer sanitizer = null)
        {
            _sanitizer = sanitizer;
            _soapClient = soapClientFactory.Create(WanIPConnectionNamespace, serviceUrl, new SoapMessageSerializer(WanIPConnectionNamespace));
        }

        /// <summary>
        /// Get all the forwarding port rules used by device
        /// </summary>
        /// <returns>List of forwarding port rules</returns>
        /// <remarks>Assume that there is 255 rules in total and answer with error on over 255</remarks>
        public List<PortMapping> GetAllGenericPortMappings()
        {
            var mappings = new List<PortMapping>();
            // Indexes 0 through 255 are probed, so at most 256 entries are read. Rules beyond that
            // are silently not listed.
            for (int i = 0; i <= 255; i++)
            {
                var mapping = GetGenericPortMapping(i);
                // A null result covers both the end of the table and any failed request, because
                // GetGenericPortMapping logs and swallows errors. One failing index therefore ends
                // the scan early.
                if (mapping == null)
                {
                    break;
                }
                // Entries that fail sanitizing are skipped rather than stopping the scan, so later
                // valid entries are still returned.
                if (_sanitizer == null || _sanitizer.TrySanitize(mapping))
                {
                    mappings.Add(mapping);
                }
            }

            return mappings;
        }

        /// <summary>
        /// Return pot mapping rule at specific index
        /// </summary>
        /// <param name="index">Generic prot mapping index</param>
        /// <returns>Description of the port mapping</returns>
        public PortMapping GetGenericPortMapping(int index)
        {
            // Stays null when the device rejects the index, which is how the caller detects the
            // end of the table.
            PortMapping portMapping = null;
            try
            {
                var req = new GetGenericPortMappingEntry { NewPortMappingIndex = index };
                portMapping = _soapClient.SendCommand<GetGenericPortMappingEntry, GetGenericPortMappingEntryResponse>(req, GetGenericPortMappingEntryCmdName);
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return portMapping;
        }

        /// <summary>
        /// Adds a generic new port mapping to specific device
        /// </summary>
        /// <param name="portMapping">Port mapping descriptor</param>
        /// <returns>True if command was successful</returns>
        public bool AddPortMapping(AddPortMapping portMapping)
        {
            // With no sanitizer every mapping is sent. A rejected mapping returns false without
            // any request going to the device.
            bool success = _sanitizer == null || _sanitizer.TrySanitize(portMapping);
            if (success)
            {
                try
                {
                    success = _soapClient.SendCommand(portMapping, AddPortMappingCmdName);
                }
                catch (Exception ex)
                {
                    success = false;
                    Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
                }
            }

            return success;
        }

        /// <summary>
        /// Removes a rule identified by (remote host, protocol, external port) from the NAT port mapping table
        /// </summary>
        /// <param name="portMapping">External mapping to be removed</param>
        /// <returns>true if successful, false if not</returns>
        public bool DeleteForwardingRule(DeletePortMapping portMapping)
        {
            // Same rule as AddPortMapping. The try also covers the check itself, so a sanitizer
            // exception is logged as a failure here, while in AddPortMapping it propagates.
            bool success = _sanitizer == null || _sanitizer.TrySanitize(portMapping);
            try
            {
                if (success)
                {
                    success = _soapClient.SendCommand(portMapping, DeletePortMappingCmdName);
                }
            }
            catch (Exception ex)
            {
                success = false;
                Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return success;
        }

        /// <summary>
        /// Returns the external ip address of the device
        /// </summary>
        /// <param name="ipAddress">Out address if the command successful</param>
        /// <returns>true if successful, false if not</returns>
        public bool GetExternalIP(out IPAddress ipAddress)
        {
            var success = true;
            // IPAddress.Any is the value left in the out parameter on failure. Callers must check
            // the return value rather than the address.
            ipAddress = IPAddress.Any;

            try
            {
                var request = new GetExternalIpAddress();
                var resp = _soapClient.SendCommand<GetExternalIpAddress, GetExternalIPAddressResponse>(request, GetExternalIpAddressCmdName);
                // An empty or malformed address from the router throws here and is reported as
                // false.
                ipAddress = IPAddress.Parse(resp.NewExternalIPAddress);
            }
            catch (Exception ex)
            {
                success = false;
                Log.Error(MethodBase.GetCurrentMethod().Name, ex.Message);
            }

            return success;
        }

        /// <summary>
        /// Get service url for igd device
        /// </summary>
        /// <param name="deviceDesc">UPNP meta data descriptor</param>
        /// <param name="uri">Base url for device</param>
        /// <returns>Url if requested service is found</returns>
        public static string GetServiceUrl(string deviceDesc, Uri uri)
        {
            const string Ns = "tns";
            // The UPnP device description namespace. XPath needs a prefix bound to it because the
            // document uses it as the default namespace.
            const string Url = "urn:schemas-upnp-org:device-1-0";

            // Returns null when the description is readable but lacks a gateway device or the
            // service. Returns an empty string when parsing or URL building throws.
            var serviceUrl = string.Empty;
            try
            {
                var doc = new XmlDocument();
                using (var sr = new StringReader(deviceDesc))
                {
                    using (var reader = XmlReader.Create(sr, SecurityXmlReaderSettings.Settings))
                    {
                        doc.Load(reader);
                    }
                }

                var nsMgr = new XmlNamespaceManager(doc.NameTable);
                nsMgr.AddNamespace(Ns, Url);

                var deviceType = doc.SelectSingleNode("//tns:device/tns:deviceType/text()", nsMgr);
                // A substring match, so any InternetGatewayDevice version (for example :1 or :2)
                // is accepted.
                if (deviceType == null || !deviceType.Value.Contains("InternetGatewayDevice"))
                {
                    return null;
                }
                // Only WANIPConnection:1 services are matched. A device offering only another
                // service type or version yields null.
                var controlUrlNode = doc.SelectSingleNode($"//tns:service[tns:serviceType=\"{WanIPConnectionNamespace}\"]/tns:controlURL/text()", nsMgr);
                if (controlUrlNode == null)
                {
                    return null;
                }
                serviceUrl = new UriBuilder(uri.Scheme, uri.Host, uri.Port, controlUrlNode.Value.TrimStart("/\\".ToCharArray())).ToString();
            }
            catch (Exception ex)
            {
                Log.Error("WanIPConnectionService.GetServiceUrl", ex.Message);
            }
            return serviceUrl;
        }
    }
}
