/*
 * Builds the recorder's media database settings from the database XML element. Initialize sets the
 * certificate hash first and then hands database_server to InitializeServer. That method
 * configures logging, the tables database and sockets through DatabaseServerConfigurationHelper,
 * serializes the server section into ServerXml and loads server authentication. The remaining
 * sections are read in order into this object and its four owned sub-configs, which are exposed
 * only through their interfaces. If neither anonymous nor token mode is enabled on the server or
 * the client, start-up stops with RecorderConfigurationInvalidException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.MediaDatabase;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    internal sealed class DatabaseConfig : IDatabaseConfig
    {
        /// <summary>
        /// Created once and filled in place by Initialize, so references handed out through Client,
        /// Authentication, FailoverStorage and Caching see the loaded values.
        /// </summary>
        readonly DatabaseClientConfig _client = new DatabaseClientConfig();
        readonly DatabaseAuthenticationConfig _authentication = new DatabaseAuthenticationConfig();
        readonly FailoverStorageConfig _failoverStorage = new FailoverStorageConfig(); // failover storage configuration
        readonly DatabaseCachingConfig _caching = new DatabaseCachingConfig();
        /// <summary>
        /// Text of the server sub-XML produced in InitializeServer; it is also settable from
        /// outside.
        /// </summary>
        public string ServerXml { get; set; }
        public string DefaultDatabaseName { get; private set; }
        public string DefaultDatabasePath { get; private set; }
        public string TablesDbDirectory { get; private set; }
        public ushort ServerPort { get; set; }
        public string ServerCertificateHash { get; set; }
        public bool KeepFailingRecordingStorageOffline { get; private set; }
        public bool AllowStartWithOfflineRecordingStorage { get; private set; }
        public uint EventChannelTimeoutMs { get; private set; }
        public uint EventChannelQueueSize { get; private set; }
        public int LightEncryptionBytes { get; private set; }
		public IDatabaseClientConfig Client { get { return _client; } }
        public IDatabaseAuthenticationConfig Authentication { get { return _authentication; } }
        public IFailoverStorageConfig FailoverStorage => _failoverStorage; // failover storage configuration
        public IDatabaseCachingConfig Caching { get { return _caching; } }

        public DatabaseConfig()
        {
            DefaultDatabaseName = string.Empty;
            DefaultDatabasePath = string.Empty;
            // These values hold until Initialize replaces them; if Initialize throws part way
            // through, the values it had not yet reached keep these defaults.
            LightEncryptionBytes = 1024;
        }

        /// <summary>
        /// Initializes config from the database child XmlElement.
        /// </summary>
        /// <param name="databaseNode"></param>
        public void Initialize(XmlElement databaseNode, string serverCertificateHash)
        {
            if (databaseNode is null)
            {
                throw new ArgumentNullException(nameof(databaseNode));
            }
            
            // A null or empty argument keeps whatever ServerCertificateHash already holds. This
            // step must come before InitializeServer, which passes the hash to the socket setup.
            if (!string.IsNullOrEmpty(serverCertificateHash) )
            {
                ServerCertificateHash = serverCertificateHash;
            }

            // database server
            InitializeServer(databaseNode.GetChildElement("database_server"));

            // database client
            _client.Initialize(databaseNode.GetChildElement("database_client"));

            // Checked after InitializeServer, where _authentication is loaded from the server's
            // socket_communication element.
            if (!Authentication.AnonymousEnabled && !Authentication.TokenEnabled)
            {
                throw new RecorderConfigurationInvalidException("No authentication modes are enabled for the database server.");
            }

            // Client.Authentication comes from the database_client element that _client has just
            // read.
            if (!Client.Authentication.AnonymousEnabled && !Client.Authentication.TokenEnabled)
            {
                throw new RecorderConfigurationInvalidException("No authentication modes are enabled for the database client.");
            }

            // database default
            var databaseDefaultNode = databaseNode.GetChildElement("database_default");
            DefaultDatabaseName = databaseDefaultNode.ReadChildElementValueAsString("name");
            DefaultDatabasePath = databaseDefaultNode.ReadChildElementValueAsString("path");

            // encryption
            var encryption = databaseNode.GetChildElement("encryption");

            // encryption - light
            var lightEncryption = encryption.GetChildElement("light");
            // Range 0 to Int32.MaxValue; this replaces the constructor default of 1024.
            LightEncryptionBytes = lightEncryption.ReadChildElementValueAsInt32("bytes", 0, Int32.MaxValue);

            // event channel
            var eventChannelNode = databaseNode.GetChildElement("event_channel");
            EventChannelQueueSize = eventChannelNode.ReadChildElementValueAsUInt32("max_queue_size");
            EventChannelTimeoutMs = eventChannelNode.ReadChildElementValueAsUInt32("event_timeout_ms");

            //bank availability
            var bankAvailabilityNode = databaseNode.GetChildElement("BankAvailability");
            KeepFailingRecordingStorageOffline =
                bankAvailabilityNode.ReadChildElementValueAsBoolean("KeepFailingRecordingStorageOffline");
            AllowStartWithOfflineRecordingStorage = bankAvailabilityNode.ReadChildElementValueAsBoolean("AllowStartWithOfflineRecordingStorage");

            //failover
            _failoverStorage.Initialize(databaseNode.GetChildElement("Failover"));

            //caching
            _caching.Initialize(databaseNode.GetChildElement("Caching"));
        }

        /// <summary>
        /// Initializes config from the database_server child XmlElement.
        /// </summary>
        /// <param name="database_server"></param>
        private void InitializeServer(XmlElement database_server)
        {
            if (database_server is null)
            {
                throw new ArgumentNullException(nameof(database_server));
            }

            // logging
            const string logFolderName = "Logs";

            // An in process server instance is designated with an instance Id and gets its own sub folder.
            string logDirectory = RecorderProcessParameters.Instance.InstanceId == 0
                ? Path.Combine(OemResources.Instance.Recorder.CommonApplicationDataFolder, logFolderName)
                : Path.Combine(OemResources.Instance.Recorder.CommonApplicationDataFolder, "Instances",
                    RecorderProcessParameters.Instance.InstanceId.ToString(CultureInfo.InvariantCulture), logFolderName);
            // Example: instance 0 logs to <common data>\Logs and instance 2 to <common
            // data>\Instances\2\Logs. The tables database follows the same split, except that
            // instance 0 uses SecureDataFolder instead of the common folder.
            try
            {
                DatabaseServerConfigurationHelper.InitializeServerLogging(database_server, logDirectory);

                // TablesDb
                TablesDbDirectory = RecorderProcessParameters.Instance.InstanceId == 0
                    ? Path.Combine(OemResources.Instance.Recorder.SecureDataFolder,
                        OemResources.Instance.Recorder.TableDatabaseName)
                    : Path.Combine(OemResources.Instance.Recorder.CommonApplicationDataFolder,
                        "Instances", RecorderProcessParameters.Instance.InstanceId.ToString(CultureInfo.InvariantCulture),
                        OemResources.Instance.Recorder.SecureFolderName,
                        OemResources.Instance.Recorder.TableDatabaseName);

                DatabaseServerConfigurationHelper.InitializeServerTablesDb(database_server, TablesDbDirectory);

                // Socket communication
                DatabaseServerConfigurationHelper.InitializeServerSocketCommunication(database_server, ServerCertificateHash);
            }
            catch (InvalidConfigurationXmlException ex)
            {
                // Only the message is carried over; the caught exception is not attached as the
                // inner exception.
                throw new RecorderConfigurationInvalidException(ex.Message);
            }
            
            // Outside the try, so exceptions from GenerateSubXmlBuffer propagate unchanged instead
            // of being converted.
            ServerXml = ToXmlString(
                DatabaseServerConfigurationHelper
                    .GenerateSubXmlBuffer(database_server));

            var socketCommunication = database_server.GetChildElement("socket_communication");
            // Read as UInt16, so port values are limited to 0..65535.
            ServerPort = socketCommunication.ReadChildElementValueAsUInt16("port_number");
            
            // authentication
            _authentication.Initialize(socketCommunication.GetChildElement("authentication"));

            // _authentication was just loaded, so this rejects a server section with neither mode
            // enabled before Initialize moves on to the client.
            if (!Authentication.AnonymousEnabled && !Authentication.TokenEnabled)
            {
                throw new RecorderConfigurationInvalidException("No authentication modes are enabled for the in process database server.");
            }
        }
    

        /// <summary>
        /// The text of an XML buffer that <see cref="DatabaseServerConfigurationHelper.GenerateSubXmlBuffer"/>
        /// wrote (UTF-8 with its byte order mark), as the media database's server configuration takes it.
        /// </summary>
        internal static string ToXmlString(byte[] xmlBuffer)
        {
            // With detectEncodingFromByteOrderMarks set to true, a leading byte order mark picks
            // the encoding and is consumed, not returned as a character; without one the reader
            // falls back to UTF-8. Disposing the reader also disposes the MemoryStream.
            using (var reader = new StreamReader(new MemoryStream(xmlBuffer), true))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
