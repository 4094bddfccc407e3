using System;
using System.Data;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// RecordingServerService configuration item
    /// </summary>
    public sealed class RecordingServerService : IConfigurationItem, IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.RecordingServerServiceRow _datarow;

        /// <summary>
        /// The constructor for the RecordingServerService
        /// </summary>
        /// <param name="configurationManager"></param>
        /// <param name="row"></param>
        public RecordingServerService(ConfigurationManager configurationManager, ConfigurationDataSet.RecordingServerServiceRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        /// <summary>
        /// The data row for the RecordingServerService item
        /// </summary>
        public DataRow DataRow
        {
            get { return _datarow; }
        }

        /// <summary>
        /// Built from the pkid string on each read; a malformed pkid throws FormatException.
        /// </summary>
        public Guid ID
        {
            get { return new Guid(_datarow.pkid); }
        }

        public String HostName
        {
            get { return _datarow.host_name; }
            set { _datarow.host_name = value; }
        }

        /// <summary>
        /// True if certificate used by the recording server(s) for establishment of secure encrypted connections.
        /// </summary>
        public bool CertificateConfigured
        {
            get { return _datarow.certificate_configured; }
            set { _datarow.certificate_configured = value; }
        }

        /// <summary>
        /// Name of the recording servers internal webserver.
        /// </summary>
        public string WebServerHostName
        {
            get { return _datarow.webserver_hostname; }
            set { _datarow.webserver_hostname = value; }
        }

        /// <summary>
        /// Port on which a recorders internal webserver listens.
        /// </summary>
        public int WebServerPort
        {
            get { return _datarow.webserver_port; }
            set { _datarow.webserver_port = value; }
        }

        /// <summary>
        /// Full URI to a recording servers internal webserver.
        /// </summary>
        public Uri WebServerUri
        {
            // The scheme follows CertificateConfigured: http without a certificate and https with
            // one, on the same host name and port.
            get
            {
                if (!CertificateConfigured)
                {
                    return UriHandler.CreateHttpUri(WebServerHostName, WebServerPort);
                }
                else
                {
                    return UriHandler.CreateHttpsUri(WebServerHostName, WebServerPort);
                }
            }
        }

        /// <summary>
        /// Scan ranges of IP camera discovery
        /// 
        /// Must be group separated by '|' and items separated by ';'
        /// </summary>
        public String ScanRanges
        {
            get { return _datarow.scan_ranges; }
            set { _datarow.scan_ranges = value; }
        }

        /// <summary>
        /// Name of time zone used by the recording server for time-sensitive data
        /// </summary>
        public String TimeZoneName
        {
            get { return _datarow.time_zone_name; }
            set { _datarow.time_zone_name = value; }
        }

        /// <summary>
        /// Convert.ToUInt16 throws OverflowException if the stored value is outside 0 to 65535.
        /// </summary>
        public UInt16 FailoverPort
        {
            get { return Convert.ToUInt16(_datarow.failover_udp_port); }
            set { _datarow.failover_udp_port = value; }
        }

        /// <summary>
        /// The Last Modified information of the item
        /// </summary>
        public DateTime LastModified
        {
            get { return _datarow.last_modified; }
            set { _datarow.last_modified = value; }
        }

        /// <summary>
        /// Devicepack info
        /// </summary>
        public String DevicePackInfo
        {
            get { return _datarow.devicepack_info; }
            set { _datarow.devicepack_info = value; }
        }

        /// <summary>
        /// 64 bit
        /// </summary>
        public bool X64
        {
            get { return _datarow.x64; }
            set { _datarow.x64 = value; }
        }

        /// <summary>
        /// The recording server service configuration, stored in the Management Server site database.
        /// </summary>
        public RecordingServerServiceConfigurable ServiceConfiguration
        {
            // Looked up by this service's ID on each read, not cached, so it reflects the current
            // state of the manager's collection.
            get { return _configurationManager.RecordingServerServiceConfigurable[ID]; }
        }

        /// <summary>
        /// Retrieves web server uri from the configuration (publicaccess.* configuration keys), if these settings are available.
        /// </summary>
        public Uri WebServerUriConfiguration
        {
            // Returns null unless public access is enabled and both a public host name and a
            // non-zero public port are set; callers fall back to WebServerUri in that case.
            get
            {
                var configurable = ServiceConfiguration;
                if (configurable == null || !configurable.PublicAccessEnabled || string.IsNullOrEmpty(configurable.PublicWebserverHostName) || configurable.PublicWebserverPort == 0)
                {
                    return null;
                }

                // The scheme is taken from this service's own CertificateConfigured flag, as for
                // the internal uri.
                if (!this.CertificateConfigured)
                {
                    return UriHandler.CreateHttpUri(configurable.PublicWebserverHostName, configurable.PublicWebserverPort);
                }
                else
                {
                    return UriHandler.CreateHttpsUri(configurable.PublicWebserverHostName, configurable.PublicWebserverPort);
                }
            }
        }

        /// <summary>
        /// Retrieves text representation webserver uri from the configuration (publicaccess.* configuration keys), if these settings are available.
        /// Description text is empty string if not available.
        /// </summary>
        public string WebServerUriConfigurationText
        {
            get
            {
                var uri = this.WebServerUriConfiguration;
                // Empty string rather than null when no public address is configured.
                return uri != null ? uri.AbsoluteUri : string.Empty;
            }
        }

        /// <summary>
        /// Retrieves the uri that should be used for webserver connections (publically available address or internal default uri - dependent on if request is external or not)
        /// </summary>
        /// <param name="externalRequest">set to true if resource returned from this server should be available outside of local setup</param>
        /// <returns></returns>
        public Uri CalculateWebServerUri(bool externalRequest)
        {
            // An internal request never looks at the public settings. An external request uses the
            // public uri only when WebServerUriConfiguration returns one, and otherwise gets the
            // internal WebServerUri.
            Uri uri = null;
            if (externalRequest)
            {
                uri = this.WebServerUriConfiguration;
            }
            if (uri != null)
            {
                return uri;
            }
            else
            {
                return WebServerUri;
            }
        }


        /// <summary>
        /// A recording server service is named by its host.
        /// </summary>
        string IConfigurationItem.Name
        {
            get { return HostName; }
        }
    }
}
