/*
 * Holds the recording server's configuration as one process-wide object built from per-section
 * config objects, exposed through interface-typed properties. LoadXml reads the XML file whose
 * path comes from the files section and hands each named child of the root element to the matching
 * section's Initialize method; any failure comes out as RecorderConfigurationInvalidException.
 * AdjustBasedOnInstanceId then changes the loaded values by the process instance number, giving
 * each instance its own ports, display name and ids. ServiceType derives the kind of recorder
 * service from the failover section.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.MediaDatabase;
using VideoOS.Diagnostics.Logging;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    public class RecorderConfig : IRecorderConfig
    {
        /// <summary>
        /// Serializes LoadXml so two loads cannot interleave their section updates; the Logger
        /// getter locks on a different object.
        /// </summary>
        private static object syncRoot = new object();

        /// <summary>
        /// Gets the concrete recorder config instance used by the recorder.
        /// </summary>
        /// <value>The concrete instance.</value>
        public static RecorderConfig ConcreteInstance { get; } = new RecorderConfig();

        /// <summary>
        /// Filled in on first read of Logger, or by its setter; LoadXml passes this field rather
        /// than the property to the performance counter section.
        /// </summary>
        private ILog logger;

        private readonly FilesConfig _filesConfig = new FilesConfig();
        private readonly MainConfig _mainConfig = new MainConfig();
        private readonly ServerConfig _serverConfig = new ServerConfig();
        private readonly PipelineConfig _pipelineConfig = new PipelineConfig();
        private readonly DatabaseConfig _databaseConfig = new DatabaseConfig();
        private readonly LogManagerConfig _logManagerConfig = new LogManagerConfig();
        private readonly EventLimiterConfig _eventLimiterConfig = new EventLimiterConfig();
        private readonly WebServerConfig _webServerConfig = new WebServerConfig();
        private readonly WebApiConfig _webApiConfig = new WebApiConfig();
        private readonly FrameMediaDbConsumerConfig _frameMediaDbConsumerConfig = new FrameMediaDbConsumerConfig();
        private readonly RulesConfig _rulesConfig = new RulesConfig();
        private readonly TrayControllerConfig _trayControllerConfig = new TrayControllerConfig();
        private readonly DriverServicesConfig _driverServicesConfig = new DriverServicesConfig();
        private readonly DriverEventListenerConfig _driverEventListenerConfig = new DriverEventListenerConfig();
        private readonly FailoverServerConfig _failoverServerConfig = new FailoverServerConfig();
        /// <summary>
        /// Built by a factory instead of a constructor, and LoadXml never initializes it from the
        /// XML; only AdjustBasedOnInstanceId changes it here.
        /// </summary>
        private readonly SnmpConfig _snmpConfig = SnmpConfig.RecorderSnmpConfig();
        private readonly SmartSearchConfig _smartSearchConfig = new SmartSearchConfig();
        private readonly HardwareCheckConfig _hardwareCheckConfig = new HardwareCheckConfig();
        private readonly MulticastConfiguration _multicast = new MulticastConfiguration();
        private readonly PerformanceCounterConfig _performanceCounter = new PerformanceCounterConfig();
        private readonly EdgeStorageConfig _edgeStorageConfig = new EdgeStorageConfig();
        private readonly FileStorageConfig _fileStorageConfig = new FileStorageConfig();
        private readonly FirmwareUpdateConfig _firmwareUpdateConfig = new FirmwareUpdateConfig();

        /// <summary>
        /// Set to configure the Recorder Config (files) to use the OnlyUseProgramData configuration.
        /// </summary>
        public static bool OnlyUseProgramData
        {
            // Forwards to a static member of FilesConfig, so the setting is not tied to this
            // instance.
            get => FilesConfig.OnlyUseProgramData;
            set => FilesConfig.OnlyUseProgramData = value;
        }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>The logger.</value>
        public ILog Logger
        {
            [DebuggerStepThrough]
            get
            {
                // Fast path without locking; inside the lock the null check is repeated so that
                // when two threads race only the first one calls GetLogger and stores the result.
                if (logger != null) { return logger; }

                lock (typeof(RecorderConfig))
                {
                    if (logger == null)
                    {
                        logger = global::VideoOS.Diagnostics.Logging.LogManager.GetLogger("RecorderEngine");
                    }
                }
                return logger;
            }
            [DebuggerStepThrough]
            set { logger = value; }
        }

        /// <summary>
        /// The singleton instance of this class
        /// </summary>
        public static IRecorderConfig Instance
        {
            // Returns the same object as ConcreteInstance, typed as the interface.
            [DebuggerStepThrough]
            get { return ConcreteInstance; }
        }

        /// <summary>
        /// Interface to the recording server files configuration.
        /// </summary>
        public IFilesConfig Files
        {
            [DebuggerStepThrough]
            get { return _filesConfig; }
        }

        /// <summary>
        /// Interface to the recording server main configuration.
        /// </summary>
        public IMainConfig Main
        {
            [DebuggerStepThrough]
            get { return _mainConfig; }
        }

        /// <summary>
        /// Interface to the recording server server configuration.
        /// </summary>
        public IServerConfig Server
        {
            [DebuggerStepThrough]
            get { return _serverConfig; }
        }

        /// <summary>
        /// Interface to the recording server pipeline configuration.
        /// </summary>
        public IPipelineConfig Pipeline
        {
            [DebuggerStepThrough]
            get { return _pipelineConfig; }
        }

        /// <summary>
        /// Interface to the recording server database configuration.
        /// </summary>
        public IDatabaseConfig Database
        {
            [DebuggerStepThrough]
            get { return _databaseConfig; }
        }

        /// <summary>
        /// Interface to the recording server log manager configuration.
        /// </summary>
        public ILogManagerConfig LogManager
        {
            [DebuggerStepThrough]
            get { return _logManagerConfig; }
        }

        /// <summary>
        /// Interface to the recording server event limiter configuration.
        /// </summary>
        public IEventLimiterConfig EventLimiter
        {
            [DebuggerStepThrough]
            get { return _eventLimiterConfig; }
        }

        /// <summary>
        /// Interface to the recording server web server configuration.
        /// </summary>
        public IWebServerConfig WebServer
        {
            [DebuggerStepThrough]
            get { return _webServerConfig; }
        }

        /// <summary>
        /// Interface to the recording server web api configuration.
        /// </summary>
        public IWebApiConfig WebApi
        {
            [DebuggerStepThrough]
            get { return _webApiConfig; }
        }

        /// <summary>
        /// Interface to the recording server frame media db consumer configuration.
        /// </summary>
        public IFrameMediaDbConsumerConfig FrameMediaDbConsumer
        {
            [DebuggerStepThrough]
            get { return _frameMediaDbConsumerConfig; }
        }

        /// <summary>
        /// Interface to the recording server rules configuration.
        /// </summary>
        public IRulesConfig Rules
        {
            [DebuggerStepThrough]
            get { return _rulesConfig; }
        }

        /// <summary>
        /// Interface to the recording server tray controller configuration.
        /// </summary>
        public ITrayControllerConfig TrayController
        {
            [DebuggerStepThrough]
            get { return _trayControllerConfig; }
        }

        /// <summary>
        /// Interface to the recording server driver services configuration.
        /// </summary>
        public IDriverServicesConfig DriverServices
        {
            [DebuggerStepThrough]
            get { return _driverServicesConfig; }
        }

        /// <summary>
        /// Interface to the recording server driver event listener configuration.
        /// </summary>
        public IDriverEventListenerConfig DriverEventListener
        {
            [DebuggerStepThrough]
            get { return _driverEventListenerConfig; }
        }

        /// <summary>
        /// Interface to the failover server configuration.
        /// </summary>
        public IFailoverServerConfig FailoverServer
        {
            [DebuggerStepThrough]
            get { return _failoverServerConfig; }
        }

        /// <summary>
        /// Interface to the SNMP configruation (related to recorder)
        /// </summary>
        public SnmpConfig SNMP
        {
            [DebuggerStepThrough]
            get { return _snmpConfig; }
        }

        /// <summary>
        /// Interface to the smart search configuration.
        /// </summary>
        public ISmartSearchConfig SmartSearch
        {
            [DebuggerStepThrough]
            get { return _smartSearchConfig; }
        }

        /// <summary>
        /// Interface to the hardware check configuration.
        /// </summary>
        public IHardwareCheckConfig HardwareCheck
        {
            [DebuggerStepThrough]
            get { return _hardwareCheckConfig; }
        }

        /// <summary>
        /// Interface to the edge storage configuration.
        /// </summary>
        public IEdgeStorageConfig EdgeStorage
        {
            [DebuggerStepThrough]
            get { return _edgeStorageConfig; }
        }

        /// <summary>
        /// Interface to the multicast configuration.
        /// </summary>
        public IMulticastConfiguration Multicast
        {
            [DebuggerStepThrough]
            get { return _multicast; }
        }

        /// <summary>
        /// Interface to the performance counter configuration.
        /// </summary>
        public IPerformanceCounterConfig PerformanceCounter
        {
            [DebuggerStepThrough]
            get { return _performanceCounter; }
        }

        /// <summary>
        /// Interface to the file storage configuration.
        /// </summary>
        public IFileStorageConfig FileStorage
        {
            [DebuggerStepThrough]
            get { return _fileStorageConfig; }
        }

        /// <summary>
        /// Interface to the firmware update configuration
        /// </summary>
        public IFirmwareUpdateConfig FirmwareUpdateConfig
        {
            [DebuggerStepThrough]
            get { return _firmwareUpdateConfig; }
        }

        /// <summary>
        /// Upper layer using the RecorderConfig should use this property to get the RecordingServerServiceType
        /// </summary>
        public RecordingServerServiceType ServiceType
        {
            // Only two flags decide the result: when InstalledAsFailoverServer is false the answer
            // is NonFailoverRecordingServerService whatever IsHotStandby says; otherwise
            // IsHotStandby chooses between hot standby and plain failover.
            get
            {
                if (!FailoverServer.InstalledAsFailoverServer)
                {
                    return RecordingServerServiceType.NonFailoverRecordingServerService;
                }
                // The recorder is FailoverServer
                return FailoverServer.IsHotStandby ? RecordingServerServiceType.HotStandbyRecordingServerService : RecordingServerServiceType.FailoverRecordingServerService;
            }
        }

        /// <summary>
        /// Internal, so code outside this assembly has to go through Instance or ConcreteInstance.
        /// </summary>
        internal RecorderConfig() { }

        /// <summary>
        /// Reads the recorder configuration from its XML file specified in the files configuration.
        /// </summary>
        public void LoadXml()
        {
            // Reading Logger here, before the lock, also creates the logger field used when the
            // performance counter section is initialized.
            Logger.LogInfo("Loading recorder configuration xml file");
            lock (syncRoot)
            {
                XmlDocument xmlDoc = null;

                try
                {
                    xmlDoc = new XmlDocument();

                    XmlTextReader reader = null;

                    try
                    {
                        // The path is read before _filesConfig.Initialize runs below, so it comes
                        // from whatever state the files section has before this load.
                        reader = new XmlTextReader(_filesConfig.ConfigFilePath);
                        // With no resolver, the reader does not fetch external resources such as
                        // DTDs or entities that the file refers to.
                        reader.XmlResolver = null;
                        xmlDoc.Load(reader);
                    }
                    finally
                    {
                        // Closes the reader also when Load throws, before the outer catch handles
                        // the error.
                        reader?.Close();
                    }

                    // The root element has to be named exactly "recorderconfig", case included.
                    XmlElement rootNode = xmlDoc["recorderconfig"];

                    if (rootNode == null)
                    {
                        throw new RecorderConfigurationInvalidException("Root node missing or not named correctly.");
                    }

                    // ParseRecorder has to run first because CertificateHash, called for the
                    // database section, reads values from the main section it fills. Sections are
                    // set one at a time with no rollback, so when a later element is missing or
                    // invalid the sections set before it keep their new values.
                    ParseRecorder(rootNode.GetChildElement("recorder"));
                    _serverConfig.Initialize(rootNode.GetChildElement("server"));
                    _pipelineConfig.Initialize(rootNode.GetChildElement("pipeline"));
                    _databaseConfig.Initialize(rootNode.GetChildElement("database"), CertificateHash());
                    _logManagerConfig.Initialize(rootNode.GetChildElement("logmanager"));
                    _eventLimiterConfig.Initialize(rootNode.GetChildElement("eventlimiter"));
                    _webServerConfig.Initialize(rootNode.GetChildElement("webserver"));
                    _webApiConfig.Initialize(rootNode.GetChildElement("webapi"));
                    _frameMediaDbConsumerConfig.Initialize(rootNode.GetChildElement("framemediadbconsumer"));
                    _trayControllerConfig.Initialize(rootNode.GetChildElement("traycontroller"));
                    _driverServicesConfig.Initialize(rootNode.GetChildElement("driverservices"));
                    _driverEventListenerConfig.Initialize(rootNode.GetChildElement("DriverEventListener"));
                    _failoverServerConfig.Initialize(rootNode.GetChildElement("failoverserver"));
                    _smartSearchConfig.Initialize(rootNode.GetChildElement("SmartSearch"));
                    _hardwareCheckConfig.Initialize(rootNode.GetChildElement("HardwareCheck"));
                    _rulesConfig.Initialize(rootNode.GetChildElement("rules"));
                    _edgeStorageConfig.Initialize(rootNode.GetChildElement("EdgeStorage"));
                    _multicast.Initialize(rootNode.GetChildElement("Multicast"));
                    // Passes the field, which is not null here because the Logger read at the
                    // start of LoadXml created it.
                    _performanceCounter.Initialize(rootNode.GetChildElement("PerformanceCounters"), logger);
                    _fileStorageConfig.Initialize(rootNode.GetChildElement("FileStorage"));
                    _firmwareUpdateConfig.Initialize(rootNode.GetChildElement("FirmwareUpdate"));
                }
                catch (OutOfMemoryException)
                {
                    // OutOfMemoryException is rethrown as it is, so the general handler below
                    // never wraps it.
                    throw;
                }
                catch (Exception e)
                {
                    // Any other failure, including file access and XML parse errors, becomes
                    // RecorderConfigurationInvalidException with the original as inner exception;
                    // one that already has that type is rethrown with its stack trace intact.
                    if (!(e is RecorderConfigurationInvalidException))
                    {
                        throw new RecorderConfigurationInvalidException(e.Message, e);
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns an empty string when server encryption is disabled, otherwise the certificate
        /// hash from the main section; it depends on ParseRecorder having already run.
        /// </summary>
        private string CertificateHash()
        {
            if (!Main.ServerEncryptionConfiguration.Enabled)
            {
                return "";
            }

            return Main.ServerEncryptionConfiguration.CertificateHash;
        }

        /// <summary>
        /// The same recorder element feeds both the main and the files sections.
        /// </summary>
        private void ParseRecorder(XmlElement recorderNode)
        {
            if (recorderNode == null)
            {
                throw new ArgumentNullException(nameof(recorderNode));
            }

            _mainConfig.Initialize(recorderNode);
            _filesConfig.Initialize(recorderNode);
        }

        /// <summary>
        /// Adjust variables to support recorder instance ID.
        /// </summary>
        public void AdjustBasedOnInstanceId()
        {
            // Instance 0 leaves every value as loaded. The offsets are added to the current
            // values, so they build on what LoadXml set, and calling this twice adds them twice.
            if (RecorderProcessParameters.Instance.InstanceId != 0)
            {
                // The port is changed both in the config object and, below, inside the database
                // server XML buffer, so that the two agree.
                _databaseConfig.ServerPort += (ushort)RecorderProcessParameters.Instance.InstanceId;
                _databaseConfig.Client.Port += (ushort)RecorderProcessParameters.Instance.InstanceId;
                using (MemoryStream xmlMemoryStream = new MemoryStream(_databaseConfig.ServerXml))
                {
                    XmlDocument temp = new XmlDocument();
                    temp.Load(xmlMemoryStream);
                    // The buffer has to contain a socket_communication element with a port_number
                    // child; the new port is written as invariant-culture text.
                    temp.DocumentElement["socket_communication"]["port_number"].InnerText = Convert.ToString(_databaseConfig.ServerPort, CultureInfo.InvariantCulture);
                    _databaseConfig.ServerXml = DatabaseServerConfigurationHelper.GenerateSubXmlBuffer(temp.DocumentElement);
                }
                _trayControllerConfig.Port += RecorderProcessParameters.Instance.InstanceId;
                // For example, display name "Recorder" with instance 2 becomes "Recorder(2)".
                _mainConfig.DisplayName += "(" + RecorderProcessParameters.Instance.InstanceId.ToString(CultureInfo.InvariantCulture) + ")";
                // The SMTP and alert ports are shifted only when no IPv4 and no IPv6 address is
                // configured.
                if (_mainConfig.IPAddressesIPv4.Count == 0 && _mainConfig.IPAddressesIPv6.Count == 0)
                {
                    // The SMTP port also gets a fixed 4500 added; with SmtpPort 25 and instance 2
                    // it becomes 4500 + 25 + 2 = 4527.
                    _driverServicesConfig.SmtpPort = 4500 + _driverServicesConfig.SmtpPort + RecorderProcessParameters.Instance.InstanceId;
                    _driverServicesConfig.AlertPort += RecorderProcessParameters.Instance.InstanceId;
                }
                _failoverServerConfig.Port += RecorderProcessParameters.Instance.InstanceId;
                _webServerConfig.Port += RecorderProcessParameters.Instance.InstanceId;
                _webApiConfig.Port += RecorderProcessParameters.Instance.InstanceId;
                _webApiConfig.PublicPort += RecorderProcessParameters.Instance.InstanceId;
                _driverEventListenerConfig.Port += RecorderProcessParameters.Instance.InstanceId;
                _snmpConfig.RemotingPort += RecorderProcessParameters.Instance.InstanceId;

                // Both ids are treated as 128-bit numbers and have the instance number added, so
                // instance 2 gets ids two above the configured ones.
                _mainConfig.RecorderId = IncrementGuid(_mainConfig.RecorderId, (uint)RecorderProcessParameters.Instance.InstanceId);
                _mainConfig.ServiceId = IncrementGuid(_mainConfig.ServiceId, (uint)RecorderProcessParameters.Instance.InstanceId);
            }
        }

        /// <summary>
        /// Adds value to the Guid as a big-endian 128-bit integer in the order of its text form.
        /// The loop starts at the last byte, adds the running sum, keeps its low 8 bits, and shifts
        /// the rest right as carry; it stops once the carry is zero. For example, a Guid ending in
        /// 00ff plus 1 gives 0x100, so the last byte becomes 00, a carry of 1 goes into the byte
        /// before it, and the result ends in 0100. A carry out of byte 0 is dropped, so the value
        /// wraps around.
        /// </summary>
        private static Guid IncrementGuid(Guid guid, uint value)
        {
            var bytes = guid.ToByteArray();
            // ToByteArray stores the first three fields little-endian; reversing them puts the
            // bytes in text order so that byte 15 is the least significant.
            ReorderGuidBytes(bytes);

            ulong result = value;

            for (int i = 15; i >= 0 && result > 0; result >>= 8, i--)
            {
                result += bytes[i];
                bytes[i] = (byte)result;
            }

            // Reversing the same groups again restores the layout that the Guid(byte[])
            // constructor expects.
            ReorderGuidBytes(bytes);

            return new Guid(bytes);
        }


        /// <summary>
        /// Reverses the 4-, 2- and 2-byte field groups in place, and only on little-endian
        /// platforms; running it twice restores the original array.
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
