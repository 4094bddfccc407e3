using System;
using System.Globalization;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.MediaDatabase;
using VideoOS.Common.Telemetry;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Configuration class for recorder: configuration file + ..
    /// </summary>
    public class RecorderConfig : IRecorderConfig
    {
        private ILogger logger;
        private FilesConfig _filesConfig = new FilesConfig();
        private MainConfig _mainConfig = new MainConfig();
        private ServerConfig _serverConfig = new ServerConfig();
        private PipelineConfig _pipelineConfig = new PipelineConfig();
        private DatabaseConfig _databaseConfig = new DatabaseConfig();
        private LogManagerConfig _logManagerConfig = new LogManagerConfig();
        private EventLimiterConfig _eventLimiterConfig = new EventLimiterConfig();
        private WebServerConfig _webServerConfig = new WebServerConfig();
        private WebApiConfig _webApiConfig = new WebApiConfig();
        private FrameMediaDbConsumerConfig _frameMediaDbConsumerConfig = new FrameMediaDbConsumerConfig();
        private RulesConfig _rulesConfig = new RulesConfig();
        private TrayControllerConfig _trayControllerConfig = new TrayControllerConfig();
        private DriverServicesConfig _driverServicesConfig = new DriverServicesConfig();
        private DriverEventListenerConfig _driverEventListenerConfig = new DriverEventListenerConfig();
        private FailoverServerConfig _failoverServerConfig = new FailoverServerConfig();
        private SnmpConfig _snmpConfig = SnmpConfig.RecorderSnmpConfig();
        private SmartSearchConfig _smartSearchConfig = new SmartSearchConfig();
        private HardwareCheckConfig _hardwareCheckConfig = new HardwareCheckConfig();
        private MulticastConfiguration _multicast = new MulticastConfiguration();
        private PerformanceCounterConfig _performanceCounter = new PerformanceCounterConfig();
        private EdgeStorageConfig _edgeStorageConfig = new EdgeStorageConfig();
        private FileStorageConfig _fileStorageConfig = new FileStorageConfig();
        private FirmwareUpdateConfig _firmwareUpdateConfig = new FirmwareUpdateConfig();

        /// <summary>
        /// Ensures that this class is used only through the singleton instance.
        /// </summary>
        internal RecorderConfig()
        {
        }

        /// <summary>
        /// Set property to true if this instance should get its config data from the common application data folder.
        /// (by default it would first look for the config data file next to the Recorder.exe executable)
        /// </summary>
        public static bool OnlyUseProgramData
        {
            get => FilesConfig.OnlyUseProgramData;
            set => FilesConfig.OnlyUseProgramData = value;
        }

        /// <summary>
        /// Gets or sets the logger used by the recorder. Assigned to a default instance unless overridden.
        /// </summary>
        public ILogger Logger
        {
            get
            {
                // Fast path without locking once a logger has been set or created.
                if (logger is not null)
                {
                    return logger;
                }

                // Locks on the type so that concurrent first calls create only one default logger;
                // the ??= inside the lock rechecks after another thread may have set it.
                lock (typeof(RecorderConfig))
                {
                    logger ??= Telemetry.ProcessLoggerFactoryInstance.CreateLogger("RecorderEngine");
                }

                return logger;
            }
            set => logger = value;
        }

        #region Singleton

        private static object syncRoot = new object();

        public static RecorderConfig ConcreteInstance { get; } = new RecorderConfig();

        /// <summary>
        ///  The singleton instance.
        /// </summary>
        public static IRecorderConfig Instance => ConcreteInstance;

        #endregion

        #region IRecorderConfig Members

        /// <summary>
        /// Get the files config
        /// </summary>
        public IFilesConfig Files => _filesConfig;


        /// <summary>
        /// Get the main config
        /// </summary>
        public IMainConfig Main => _mainConfig;

        /// <summary>
        /// Get the server config
        /// </summary>
        public IServerConfig Server => _serverConfig;

        /// <summary>
        /// Get the pipeline config
        /// </summary>
        public IPipelineConfig Pipeline => _pipelineConfig;

        /// <summary>
        /// Get the database config
        /// </summary>
        public IDatabaseConfig Database => _databaseConfig;

        /// <summary>
        /// Get the logmanager config
        /// </summary>
        public ILogManagerConfig LogManager => _logManagerConfig;

        /// <summary>
        /// Get the eventlimiter config
        /// </summary>
        public IEventLimiterConfig EventLimiter => _eventLimiterConfig;

        /// <summary>
        /// Get the webserver config
        /// </summary>
        public IWebServerConfig WebServer => _webServerConfig;

        /// <summary>
        /// Get the webapi config
        /// </summary>
        public IWebApiConfig WebApi => _webApiConfig;

        /// <summary>
        /// Get the framemedia config
        /// </summary>
        public IFrameMediaDbConsumerConfig FrameMediaDbConsumer => _frameMediaDbConsumerConfig;

        /// <summary>
        /// Get the rule config
        /// </summary>
        public IRulesConfig Rules => _rulesConfig;

        /// <summary>
        /// Get the traycontroller config
        /// </summary>
        public ITrayControllerConfig TrayController => _trayControllerConfig;

        /// <summary>
        /// Get the driver services config
        /// </summary>
        public IDriverServicesConfig DriverServices => _driverServicesConfig;

        /// <summary>
        /// Get the driver event sender config
        /// </summary>
        public IDriverEventListenerConfig DriverEventListener => _driverEventListenerConfig;

        /// <summary>
        /// Get the failover server config
        /// </summary>
        public IFailoverServerConfig FailoverServer => _failoverServerConfig;

        /// <summary>
        /// Get the snmp config
        /// </summary>
        public SnmpConfig SNMP => _snmpConfig;

        /// <summary>
        /// Get the smartsearch config
        /// </summary>
        public ISmartSearchConfig SmartSearch => _smartSearchConfig;

        /// <summary>
        /// Get the hardware check config
        /// </summary>
        public IHardwareCheckConfig HardwareCheck => _hardwareCheckConfig;
        
        /// <summary>
        /// Get the Edge Storage config
        /// </summary>
        public IEdgeStorageConfig EdgeStorage => _edgeStorageConfig;

        /// <summary>
        /// Get the Multicast config
        /// </summary>
        public IMulticastConfiguration Multicast => _multicast;

        /// <summary>
        /// Get the Performance counter config
        /// </summary>
        public IPerformanceCounterConfig PerformanceCounter => _performanceCounter;
        
        /// <summary>
        /// Get the file storage config
        /// </summary>
        public IFileStorageConfig FileStorage => _fileStorageConfig;

        /// <summary>
        /// Get the firmware update config
        /// </summary>
        public IFirmwareUpdateConfig FirmwareUpdateConfig => _firmwareUpdateConfig;

        /// <summary>
        /// Gets the type of recording server service
        /// </summary>
        public RecordingServerServiceType ServiceType
        {
            get
            {
                // Failover installation is checked first; a non-failover server is always a plain
                // Recorder, whatever IsHotStandby holds.
                if (!FailoverServer.InstalledAsFailoverServer)
                {
                    // Recorder
                    return RecordingServerServiceType.RecordingServer;
                }

                if (!FailoverServer.IsHotStandby)
                {
                    // Cold failover
                    return RecordingServerServiceType.FailoverServer;
                }

                // Hot failover is recording all the time
                return RecordingServerServiceType.Standby;
            }
        }

        #endregion IRecorderConfig Members

        /// <summary>
        /// Loads an xml config file
        /// </summary>
        public void LoadXml()
        {
            Logger.LogInformation("Loading recorder configuration xml file");

            lock (syncRoot)
            {
                XmlDocument recorderConfigurationDocument = null;

                try
                {
                    recorderConfigurationDocument = new XmlDocument();
                    // The file path is taken from FilesConfig before ParseRecorder runs, so it
                    // depends only on the OEM path, OnlyUseProgramData and the entry assembly
                    // location, never on values in the file.
                    using (var xmlTextReader = new XmlTextReader(_filesConfig.ConfigFilePath))
                    {
                        recorderConfigurationDocument.Load(xmlTextReader);
                    }

                    var recorderConfiguration = recorderConfigurationDocument["recorderconfig"];
                    if (recorderConfiguration == null)
                    {
                        throw new RecorderConfigurationInvalidException("Root node missing or not named correctly.");
                    }

                    // The recorder node is parsed first because it fills MainConfig, which
                    // CertificateHash reads when the database section is initialized below.
                    ParseRecorder(recorderConfiguration.GetChildElement("recorder"));

                    _serverConfig.Initialize(recorderConfiguration.GetChildElement("server"));
                    _pipelineConfig.Initialize(recorderConfiguration.GetChildElement("pipeline"));
                    // The database section receives the certificate hash only when server
                    // encryption is enabled, else an empty string.
                    _databaseConfig.Initialize(recorderConfiguration.GetChildElement("database"), CertificateHash());
                    _logManagerConfig.Initialize(recorderConfiguration.GetChildElement("logmanager"));
                    _eventLimiterConfig.Initialize(recorderConfiguration.GetChildElement("eventlimiter"));
                    _webServerConfig.Initialize(recorderConfiguration.GetChildElement("webserver"));
                    _webApiConfig.Initialize(recorderConfiguration.GetChildElement("webapi"));
                    _frameMediaDbConsumerConfig.Initialize(recorderConfiguration.GetChildElement("framemediadbconsumer"));
                    _trayControllerConfig.Initialize(recorderConfiguration.GetChildElement("traycontroller"));
                    _driverServicesConfig.Initialize(recorderConfiguration.GetChildElement("driverservices"));
                    _driverEventListenerConfig.Initialize(recorderConfiguration.GetChildElement("DriverEventListener"));
                    _failoverServerConfig.Initialize(recorderConfiguration.GetChildElement("failoverserver"));
                    _smartSearchConfig.Initialize(recorderConfiguration.GetChildElement("SmartSearch"));
                    _hardwareCheckConfig.Initialize(recorderConfiguration.GetChildElement("HardwareCheck"));
                    _rulesConfig.Initialize(recorderConfiguration.GetChildElement("rules"));
                    _edgeStorageConfig.Initialize(recorderConfiguration.GetChildElement("EdgeStorage"));
                    _multicast.Initialize(recorderConfiguration.GetChildElement("Multicast"));
                    // This passes the field, which is still null unless the Logger property has
                    // been read or set before; the Logger read at the start of LoadXml sets it.
                    _performanceCounter.Initialize(recorderConfiguration.GetChildElement("PerformanceCounters"), logger);
                    _fileStorageConfig.Initialize(recorderConfiguration.GetChildElement("FileStorage"));
                    _firmwareUpdateConfig.Initialize(recorderConfiguration.GetChildElement("FirmwareUpdate"));
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex) // Other exceptions will just cause a more generic exception trace
                {
                    // Any other failure, such as a missing file or malformed XML, is wrapped in
                    // RecorderConfigurationInvalidException so callers handle one exception type;
                    // one already of that type is rethrown unchanged.
                    if (ex as RecorderConfigurationInvalidException == null)
                    {
                        throw new RecorderConfigurationInvalidException(ex.Message, ex);
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Fetches the hash of the certificate intended for encryption. If not present an empty string is returned
        /// </summary>
        /// <returns>The hash of the certificate intended for encryption</returns>
        private string CertificateHash()
        {
            if (!Main.ServerEncryptionConfiguration.Enabled)
            {
                return "";
            }
            return Main.ServerEncryptionConfiguration.CertificateHash;
        }

        /// <summary>
        /// Parse the partial config xml string
        /// </summary>
        /// <param name="recorderNode">
        /// The xml element specifying the configuration values related to the general recorder functionality.
        /// </param>
        private void ParseRecorder(XmlElement recorderNode)
        {
            // A missing recorder element is an error here, and LoadXml turns it into
            // RecorderConfigurationInvalidException.
            if (recorderNode == null)
            {
                throw new ArgumentNullException(nameof(recorderNode));
            }
            _mainConfig.Initialize(recorderNode);
            _filesConfig.Initialize(recorderNode);
        }

        /// <summary>
        /// Adjusts configuration data for a non-zero instance
        /// </summary>
        public void AdjustBasedOnInstanceId()
        {
            // based on instance id we need to adjust a few items for the system
            if (RecorderProcessParameters.Instance.InstanceId != 0)
            {
                // Each nonzero instance shifts ports by its instance id, so instance 2 with a base
                // port of 7563 uses 7565; the ushort addition wraps past 65535 without error.
                _databaseConfig.ServerPort += (ushort) RecorderProcessParameters.Instance.InstanceId;
                _databaseConfig.Client.Port += (ushort)RecorderProcessParameters.Instance.InstanceId;
                XmlDocument doc = new XmlDocument();
                // The port inside the database server XML is rewritten to match the shifted
                // ServerPort; this expects socket_communication/port_number to exist, or it throws
                // on null.
                doc.LoadXml(_databaseConfig.ServerXml);
                XmlNode portNode = doc.DocumentElement["socket_communication"]["port_number"];
                portNode.InnerText = Convert.ToString(_databaseConfig.ServerPort, CultureInfo.InvariantCulture); 
                _databaseConfig.ServerXml = DatabaseConfig.ToXmlString(DatabaseServerConfigurationHelper.GenerateSubXmlBuffer(doc.DocumentElement));

                _trayControllerConfig.Port += RecorderProcessParameters.Instance.InstanceId;

                _mainConfig.DisplayName += "(" + RecorderProcessParameters.Instance.InstanceId.ToString(CultureInfo.InvariantCulture) + ")";

                // The alert port is shifted only when no explicit IPv4 or IPv6 addresses are
                // configured.
                if (_mainConfig.IPAddressesIPv4.Count == 0 && _mainConfig.IPAddressesIPv6.Count == 0)
                {
                    _driverServicesConfig.AlertPort = _driverServicesConfig.AlertPort + RecorderProcessParameters.Instance.InstanceId;
                }

                _failoverServerConfig.Port = _failoverServerConfig.Port + RecorderProcessParameters.Instance.InstanceId;
                _webServerConfig.Port += RecorderProcessParameters.Instance.InstanceId;
                _webApiConfig.Port += RecorderProcessParameters.Instance.InstanceId;
                _webApiConfig.PublicPort += RecorderProcessParameters.Instance.InstanceId;
                _driverEventListenerConfig.Port = _driverEventListenerConfig.Port + RecorderProcessParameters.Instance.InstanceId;
                _snmpConfig.RemotingPort = _snmpConfig.RemotingPort + RecorderProcessParameters.Instance.InstanceId;

                // Ensure unique recorder id
                _mainConfig.RecorderId = IncrementGuid(_mainConfig.RecorderId, (uint)RecorderProcessParameters.Instance.InstanceId);
                _mainConfig.ServiceId = IncrementGuid(_mainConfig.ServiceId, (uint)RecorderProcessParameters.Instance.InstanceId);
            }
        }

        /// <summary>
        /// Adds value to the GUID read as one 128-bit big-endian number, carrying between bytes; a
        /// carry out of the top byte is dropped. For example, a value of 1 added to a last byte of
        /// 0xFF gives 0x00 and carries 1 into the byte before it.
        /// </summary>
        private static Guid IncrementGuid(Guid guid, uint value)
        {
            var bytes = guid.ToByteArray();
            ReorderGuidBytes(bytes);

            ulong longValue = value;
            // The loop stops once the carry is zero, so untouched high bytes stay as they were.
            for (int i = 15; i >= 0 && longValue > 0; i--, longValue >>= 8)
            {
                longValue += bytes[i];
                bytes[i] = (byte)longValue;
            }

            ReorderGuidBytes(bytes);
            return new Guid(bytes);
        }

        /// <summary>
        /// Guid.ToByteArray stores the first three fields little-endian; reversing them gives a
        /// plain big-endian byte order for the addition, and applying it again restores the layout.
        /// </summary>
        private static void ReorderGuidBytes(byte[] bytes)
        {
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes, 0, 4);
                Array.Reverse(bytes, 4, 2);
                Array.Reverse(bytes, 6, 2);
            }
        }
    }
}
