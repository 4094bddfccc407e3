using System.Reflection;
using System.Runtime.CompilerServices;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.MediaDatabase;
using VideoOS.Failover.Service.PrivateConfigXmlExtensions;

namespace VideoOS.Failover.Service
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Failover server configuration
    /// </summary>
    internal sealed class FailoverConfig
    {
        /// <summary>
        /// The final path to the configuration file
        /// </summary>
        public static string ConfigFilePath
        {
            // Resolves the path of the settings file on every read, so callers always see the
            // current resolution. Any failure while probing the alternative location falls back to
            // the primary path from the OEM resources.
            get
            {
                string primaryPath = OemResources.Instance.FailoverServer.ConfigFilePath;

                try
                {
                    // Get the configuration file from the corporate service, this is noop for other OEM:s
                    string configFileName = Path.GetFileName(primaryPath);
                    string exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // Strips the part of the executable directory that lies three levels up, plus
                    // its separator. For example, "C:\A\B\C\D\E" minus "C:\A\B" and "\" leaves
                    // "C\D\E". An executable with fewer than three ancestors makes Remove throw,
                    // and the catch below then returns the primary path.
                    string relPath = exePath.Remove(0, Path.GetFullPath(Path.Combine(exePath, @"..\..\..")).Length + 1);
                    const string directoryName = "VideoOS.Recorder.Failover.Service";

                    int index = exePath.IndexOf(@"\Corporate\", StringComparison.OrdinalIgnoreCase);

                    // The marker must sit after position zero. A path that starts with
                    // "\Corporate\", or has no such segment, keeps the primary path.
                    if (index > 0)
                    {
                        // Keeps everything up to and including "\Corporate", then appends the
                        // fixed directory name, the relative part and the file name. The
                        // alternative file is used only if it already exists.
                        string newPath = Path.Combine(exePath.Substring(0, index + @"\Corporate".Length), directoryName, relPath, configFileName);
                        if (File.Exists(newPath))
                        {
                            return newPath;
                        }
                    }
                }
                catch
                {
                    // no action, return the primary path
                }

                return primaryPath;
            }
        }

        /// <summary>
        /// Gets the singleton instance of the configuration.
        /// </summary>
        public static FailoverConfig Instance { get; } = new FailoverConfig();

        #region Configuration Groups

        /// <summary>
        /// Gets the configuration regarding the Failover Service (self).
        /// </summary>
        public FailoverServiceConfiguration Failover { get; } = new FailoverServiceConfiguration();

        /// <summary>
        /// Gets the <see cref="DatabaseConfig"/> for the Failover Service (self).
        /// </summary>
        public DatabaseConfig Database { get; } = new DatabaseConfig();

        /// <summary>
        /// Gets the configuration for server.
        /// </summary>
        public ServerConfiguration Server { get; } = new ServerConfiguration();

        /// <summary>
        /// Gets the configuration of the tray controller.
        /// </summary>
        public TrayControllerConfig TrayController { get; } = new TrayControllerConfig();

        #endregion Configuration Groups

        /// <summary>
        /// Initializes the configuration from configuration 'recorderfailoverconfig.xml' file.
        /// </summary>
        public void LoadXml()
        {
            // Resolved once here, so the whole load reads from a single file even if the
            // resolution could change during the load.
            var filePath = ConfigFilePath;

            var xmlDocument = new XmlDocument();
            // A missing or malformed file throws here, from XmlDocument, before any section is
            // touched.
            xmlDocument.Load(filePath);

            // Get root element
            XmlElement rootNode = xmlDocument["recorderfailoverconfig"];
            if (rootNode == null)
            {
                throw new FailoverServerConfigurationInvalidException(@"Root node missing or not named correctly.");
            }

            // Configuration sections
            Failover.Initialize(rootNode.GetChildElement("failoverservice"));
            // Server must be initialized before Database, because Database reads
            // Server.EncryptionConfiguration. If the order is swapped, the database socket setup
            // sees a null or stale encryption setting.
            Server.Initialize(rootNode.GetChildElement("server"));
            Database.Initialize(rootNode.GetChildElement("database"), Server.EncryptionConfiguration);
            // Sections are filled in place. An exception part-way through leaves the earlier
            // sections updated and the later ones at their previous values.
            TrayController.Initialize(rootNode.GetChildElement("traycontroller"));
        }

        /// <summary>
        /// The configuration for the Failover Service (self).
        /// </summary>
        public class FailoverServiceConfiguration
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            public FailoverServiceConfiguration()
            {
                // NetworkTests is only ever appended to. Calling Initialize again on the same
                // instance accumulates duplicate entries.
                this.NetworkTests = new List<string>();
                // Default of 60 seconds. Initialize overwrites it with the value read from
                // shutdownProcedure.
                ShutdownMaxTimeToWait = 60;
            }

            #region Best to put read-only properties here

            /// <summary>
            /// Gets the GUID of this Service.
            /// </summary>
            public Guid Guid { get; private set; }

            /// <summary>
            /// Gets the display name of this Service.
            /// </summary>
            public string DisplayName { get; private set; }

            /// <summary>
            /// Gets a value that indicates how often to check the recorders are still running.
            /// </summary>
            public TimeSpan CheckRecordersEvery { get; private set; }

            /// <summary>
            /// Gets a value the number of milliseconds to wait for a Recorder to respond.
            /// </summary>
            public TimeSpan RecorderResponseTime { get; private set; }

            /// <summary>
            /// Gets a value the number of milliseconds to wait for a Failover Server to respond.
            /// </summary>
            public TimeSpan FailoverServerResponseTime { get; private set; }

            /// <summary>
            /// Gets the time period, in milliseconds, to check the recorder connection
            /// </summary>
            public TimeSpan RecorderConnectionCheckTime { get; private set; }

            /// <summary>
            /// Gets the maximum unsuccessful recorder startup count
            /// </summary>
            public int MaxUnSuccessfulRecorderStartupCount { get; private set; }

            /// <summary>
            /// Gets the maximum unsuccessful recorder startup time, in milliseconds
            /// </summary>
            public int MaxUnSuccessfulRecorderStartupTime { get; private set; }

            /// <summary>
            /// Gets whether network tests are enabled or not.
            /// </summary>
            public bool EnableNetworkTests { get; private set; }

            /// <summary>
            /// ClientRegistrationId - GUID for VMS clients for Claim Recorder 
            /// </summary>
            public Guid ClientRegistrationId { get; private set; }

            /// <summary>
            /// Gets a list of network test strings.
            /// </summary>
            public List<string> NetworkTests { get; private set; }

            /// <summary>
            /// Gets a value the number of seconds for shutdown to wait.
            /// </summary>
            public int ShutdownMaxTimeToWait { get; private set; }

            /// <summary>
            /// Gets the port of the REST API: the port on which the management server polls the failover status (059 FailoverStatusManager).
            /// </summary>
            public int RestApiPort { get; private set; } = 8990;

            #endregion Best to put read-only properties here

            /// <summary>
            /// Initialize the validated configuration group.
            /// </summary>
            /// <param name="failoverServiceNode">The failover service root element.</param>
            public void Initialize(XmlElement failoverServiceNode)
            {
                if (failoverServiceNode == null)
                {
                    throw new ArgumentNullException(nameof(failoverServiceNode));
                }

                // Must assign the values read to the read-only props
                Guid = new Guid(failoverServiceNode.ReadChildElementValueAsString("guid"));
                DisplayName = failoverServiceNode.ReadChildElementValueAsString("displayname");
                RecorderResponseTime = TimeSpan.FromMilliseconds(failoverServiceNode.ReadChildElementValueAsInt32("recorderresponsetime"));
                FailoverServerResponseTime = TimeSpan.FromMilliseconds(failoverServiceNode.ReadChildElementValueAsInt32("failoverserverresponsetime"));
                CheckRecordersEvery = TimeSpan.FromMilliseconds(failoverServiceNode.ReadChildElementValueAsInt32("checkrecordersevery"));
                // Unlike the response times above, which are read in milliseconds, this setting is
                // read in seconds.
                RecorderConnectionCheckTime = TimeSpan.FromSeconds(failoverServiceNode.ReadChildElementValueAsInt32("RecorderConnectionCheckInSeconds"));
                MaxUnSuccessfulRecorderStartupCount = failoverServiceNode.ReadChildElementValueAsInt32("MaxUnSuccessfulRecorderStartupCount");
                // Stored as a raw int. The property documentation gives the unit as milliseconds,
                // but the value is not converted to a TimeSpan.
                MaxUnSuccessfulRecorderStartupTime = failoverServiceNode.ReadChildElementValueAsInt32("MaxUnSuccessfulRecorderStartupTime");
                EnableNetworkTests = failoverServiceNode.ReadChildElementValueAsBoolean("enablenetworktests");

                #region Read 'networktests' group
                XmlElement networkTestList = failoverServiceNode["networktests"];
                if (networkTestList != null)
                {
                    // The cast assumes every child node is an element. A comment or text node
                    // inside networktests makes the foreach cast throw InvalidCastException.
                    foreach (XmlElement cmd in networkTestList.ChildNodes)
                    {
                        NetworkTests.Add(cmd.InnerText);
                    }
                }
                #endregion Read 'networktests' group

                var strClientRegistrationId = failoverServiceNode.ReadChildElementValueAsString("ClientRegistrationId");
                // A missing or malformed id fails the whole load, rather than leaving the id as
                // Guid.Empty.
                if (Guid.TryParse(strClientRegistrationId, out var guidClientRegistrationId))
                {
                    ClientRegistrationId = guidClientRegistrationId;
                }
                else
                {
                    throw new FailoverServerConfigurationInvalidException(
                        FormattableString.Invariant(
                            $"The value '{strClientRegistrationId}' of the client registration id is invalid."));
                }

                #region Read 'shutdownProcedure' group
                XmlElement shutdownProcedureNode = failoverServiceNode.GetChildElement("shutdownProcedure");
                // Reads the maxTimeToWait attribute with the bounds 1 and 60, in seconds, matching
                // the constructor default of 60.
                ShutdownMaxTimeToWait = shutdownProcedureNode.ReadAttributeAsInt32("maxTimeToWait", 1, 60);
                #endregion
            }
        }

        /// <summary>
        /// The configuration for the DatabaseServer within the Failover Server.
        /// </summary>
        public class DatabaseConfig
        {
            /// <summary>
            /// Server specific settings that copied over to the DatabaseServer.
            /// </summary>
            public byte[] ServerXml { get; private set; }

            /// <summary>
            /// Gets the tables directory.
            /// </summary>
            public string TablesDbDirectory { get; private set; }

            /// <summary>
            /// Initializes the <see cref ="DatabaseConfig" />.
            /// </summary>
            /// <param name="databaseNode">The 'database' node of XML document.</param>
            /// <param name="encryptionConf">Encryption configuration containing if communication is encrypted and with what certificate.</param>
            public void Initialize(XmlElement databaseNode, IEncryptionConfiguration encryptionConf = null)
            {
                if (databaseNode == null)
                {
                    throw new ArgumentNullException(nameof(databaseNode));
                }

                #region Initialize the DatabaseServer

                // Each helper call below operates on this database_server element before the
                // element is serialized, so all of them must run before GenerateSubXmlBuffer.
                var serverNode = databaseNode.GetChildElement("database_server");

                var logDirectory = Path.Combine(OemResources.Instance.Recorder.CommonApplicationDataFolder, "Logs");
                DatabaseServerConfigurationHelper.InitializeServerLogging(serverNode, logDirectory);

                TablesDbDirectory = Path.Combine(OemResources.Instance.Recorder.SecureDataFolder, OemResources.Instance.Recorder.TableDatabaseName);
                DatabaseServerConfigurationHelper.InitializeServerTablesDb(serverNode, TablesDbDirectory);

                // Socket communication is configured only when encryption is present and enabled.
                // A null encryptionConf is treated the same as encryption being off.
                if (encryptionConf != null && encryptionConf.Enabled)
                {
                    DatabaseServerConfigurationHelper.InitializeServerSocketCommunication(serverNode, encryptionConf.CertificateHash);
                }

                // Snapshots the element after it has been modified. Later changes to the element
                // are not reflected in ServerXml.
                ServerXml = DatabaseServerConfigurationHelper.GenerateSubXmlBuffer(serverNode);
                #endregion
            }
        }

        /// <summary>
        /// The configuration for the server.
        /// </summary>
        public class ServerConfiguration
        {
            /// <summary>
            /// Gets a value representing the registered address (host name) of the recording server.
            /// </summary>
            public string Address { get; private set; }

            /// <summary>
            /// Gets a value of address to authorization server
            /// </summary>
            public Uri AuthorizationServerAddress { get; private set; }

            /// <summary>
            /// Gets a value representing the registered communication port of the server.
            /// </summary>
            public int Port { get; private set; }

            /// <summary>
            /// Gets the timer's recurrence time.
            /// </summary>
            /// <value>The time is specified in seconds.</value>
            public TimeSpan TimeRecurrence { get; private set; }

            /// <summary>
            /// Gets the configuration for the encryption (TLS) of the connection to the recording server.
            /// </summary>
            public IEncryptionConfiguration EncryptionConfiguration { get; private set; }


            /// <summary>
            /// Initialize the validated configuration group from the 'server' part of the "recorderfailoverconfig.xml".
            /// </summary>
            public void Initialize(XmlElement serverNode)
            {
                if (serverNode == null)
                {
                    throw new ArgumentNullException(nameof(serverNode));
                }
                this.Address = serverNode.ReadChildElementValueAsString("address");
                string authorizationServerAddress = serverNode.ReadChildElementValueAsString("authorizationserveraddress");
                // Only absolute URIs are accepted. A relative or empty value fails the load.
                if (Uri.TryCreate(authorizationServerAddress, UriKind.Absolute, out var authorizationServerUri))
                {
                    this.AuthorizationServerAddress = authorizationServerUri;
                }
                else
                {
                    throw new FailoverServerConfigurationInvalidException(
                        FormattableString.Invariant(
                            $"The value '{authorizationServerAddress}' is not a valid address for the authorization server."));

                }
                this.Port = serverNode.ReadChildElementValueAsInt32("port");
                // Read in seconds; for example, a value of 30 gives a 30-second recurrence.
                this.TimeRecurrence = TimeSpan.FromSeconds(serverNode.ReadChildElementValueAsInt32("timerecurrence"));

                // communication, with server, to use encryption or not
                var connectionEncrypted = serverNode.ReadChildElementValueAsBoolean("SecureCommunicationEnabled");
                // When encryption is off, the hash is an empty string and the CertificateHash
                // element is never read, so it may be absent.
                var certificateHash = "";

                if (connectionEncrypted)
                {
                    certificateHash = serverNode.ReadChildElementValueAsString("CertificateHash");
                }
                EncryptionConfiguration = new EncryptionConfiguration(connectionEncrypted, certificateHash);
            }
        }

        /// <summary>
        /// The configuration group for the tray controller.
        /// </summary>
        public class TrayControllerConfig
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            public TrayControllerConfig()
            {
                // Defaults that stay in effect only until Initialize runs.
                this.Port = 8967;
                this.AllowRemoteRequests = false;
                this.RemotingErrorMode = CustomErrorMode.RemoteOnly;
            }

            /// <summary>
            /// Gets the TCP port used for controlling socket for remoting.
            /// </summary>
            public int Port { get; private set; }

            /// <summary>
            /// Gets a value indicating if remoting is available from remote computers.
            /// </summary>
            public bool AllowRemoteRequests { get; private set; }

            /// <summary>
            /// Gets the remoting error mode.
            /// </summary>
            public CustomErrorMode RemotingErrorMode { get; private set; }

            /// <summary>
            /// Initialize the validated configuration group.
            /// </summary>
            public void Initialize(XmlElement traycontroller)
            {
                if (traycontroller == null)
                {
                    throw new ArgumentNullException(nameof(traycontroller));
                }
                this.Port = traycontroller.ReadChildElementValueAsInt32("port");
                this.AllowRemoteRequests = traycontroller.ReadChildElementValueAsBoolean("allow_remote_requests");
                string errorMode = traycontroller.ReadChildElementValueAsString("custom_errors_mode");
                // Matching is case-insensitive. An unrecognized or empty value silently keeps the
                // current mode, which is RemoteOnly unless an earlier Initialize call changed it.
                if (string.Equals("On", errorMode, StringComparison.OrdinalIgnoreCase))
                {
                    this.RemotingErrorMode = CustomErrorMode.On;
                }
                else if (string.Equals("Off", errorMode, StringComparison.OrdinalIgnoreCase))
                {
                    this.RemotingErrorMode = CustomErrorMode.Off;
                }
                else if (string.Equals("RemoteOnly", errorMode, StringComparison.OrdinalIgnoreCase))
                {
                    this.RemotingErrorMode = CustomErrorMode.RemoteOnly;
                }
            }
        }
    }
}
