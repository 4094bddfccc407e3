/*
 * Reads and writes one shared XML configuration file and copies its contents to and from the
 * certificate data models. Loading goes through ReadOrCreateConfigurationData, which either
 * deserializes a caller-supplied XmlReader or reads the file from disk, first probing its version
 * with ReadVersionData and then deserializing it as version 2 with DataContractSerializer or as
 * version 1 with XmlSerializer followed by conversion. Every persist path first reloads the
 * current file, overlays the sections the chosen model overload passes on, and writes the whole
 * object back, so sections that overload does not touch keep the values read from disk. The
 * includeVolatile flag decides whether the pending "to be installed" collections are copied in
 * either direction, and a missing file is treated as an empty ConfigurationData2.
 */
#pragma warning disable SA1200
using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.Interfaces;
using DataContractSerializer = System.Runtime.Serialization.DataContractSerializer;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// A implementation of ICommonConfigurationProvider that handles the configuration data file.
    /// The client applications all share the same configuration data file.  This provider interfaces to that shared configuration data file using the
    /// generic ICertifcateQueryModel interface.
    /// </summary>
    public class CommonConfigurationProvider : ICommonConfigurationProvider
    {
        /// <summary>
        /// All existence checks and file opens go through this service rather than System.IO.File,
        /// for both reading and writing.
        /// </summary>
        private readonly IFileService _fileService;
        /// <summary>
        /// Used only to create the folder of the configuration file before it is written.
        /// </summary>
        private readonly IDirectoryService _directoryService;

        /// <summary>
        /// Set once by the constructor; the version probe, the full read and the write all use this
        /// same path.
        /// </summary>
        private string ConfigurationDataFilePath { get; set; }
        private ILogger Logger { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonConfigurationProvider"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="fileService">The file service.</param>
        /// <param name="directoryService">The directory service.</param>
        /// <param name="applicationResources">The application resources.</param>
        public CommonConfigurationProvider(ILogger logger, IFileService fileService, IDirectoryService directoryService, IApplicationResources applicationResources)
             : this(logger, fileService, directoryService, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), applicationResources?.CompanyName, "ConfigurationData.xml"))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonConfigurationProvider"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="fileService">The file service.</param>
        /// <param name="directoryService">The directory service.</param>
        /// <param name="path">The configuration data path.</param>
        internal CommonConfigurationProvider(ILogger logger, IFileService fileService, IDirectoryService directoryService, string path)
        {
            // Stores the dependencies without null checks. The public constructor builds the path
            // as CommonProgramFiles\CompanyName\ConfigurationData.xml; if applicationResources is
            // null, CompanyName becomes null and Path.Combine throws ArgumentNullException.
            Logger = logger;
            _fileService = fileService;
            _directoryService = directoryService;
            ConfigurationDataFilePath = path;
        }

        /// <summary>
        /// Loads the certificate configuration and returns it as the specified model.
        /// </summary>
        /// <param name="certificateCmdModel">The certificate command model.</param>
        public void LoadCertificateConfiguration(ICertificateCmdModel certificateCmdModel)
        {
            // A null reader makes the read come from disk, and false leaves out the volatile
            // sections.
            LoadModel(certificateCmdModel, null, false);
        }

        /// <summary>
        /// Loads the entire model and returns it as the specified model.
        /// </summary>
        /// <param name="certificateCmdModel">The certificate command model.</param>
        /// <param name="xmlReader">An optional XmlReader for containing the data model.  In this case the CCP will not read the configuration data from disk.</param>
        public void LoadEntireModel(ICertificateCmdModel certificateCmdModel, XmlReader xmlReader)
        {
            // A null xmlReader is allowed here too; the data is then read from the configuration
            // file on disk instead.
            LoadModel(certificateCmdModel, xmlReader, true);
        }

        /// <summary>
        /// Loads from optional input data as the specified model.
        /// If no optional input data is provided, the data is read from configuration data.
        /// </summary>
        /// <param name="certificateCmdModel">The certificate command model.</param>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="includeVolatile">if set to <c>true</c> the data model is returned in the LoadEntireModel way, including volatile data.</param>
        public void LoadModel(ICertificateCmdModel certificateCmdModel, XmlReader xmlReader, bool includeVolatile)
        {
            // The configuration object is fully read (or created empty) before any section is
            // copied into the model.
            var configurationData = ReadOrCreateConfigurationData(xmlReader);
            ConfigurationToDataModel(configurationData, certificateCmdModel, includeVolatile);
        }

        private ConfigurationData2 ReadOrCreateConfigurationData(XmlReader xmlReader)
        {
            Stream stream = null;
            Logger.LogInfo($"{nameof(ReadOrCreateConfigurationData)}");
            ConfigurationData2 result = null;
            // A caller-supplied reader takes priority and skips the disk read and the exception
            // logging below entirely.
            if (xmlReader != null)
            {
                result = ReadConfigurationData(xmlReader);
            }
            else
            {
                try
                {
                    // Returns null when the configuration file does not exist, which the null
                    // check further down turns into an empty configuration.
                    result = ReadOrUpgradeConfigurationData();
                }
                catch (InvalidOperationException ex)
                {
                    // XmlSerializer reports deserialization errors as InvalidOperationException
                    // with the real cause in InnerException, so that cause is logged; the
                    // invalid-version exception thrown in ReadOrUpgradeConfigurationData has no
                    // inner exception and is logged whole.
                    if (ex.InnerException != null)
                    {
                        Logger.LogError($"LoadCertificateConfiguration threw InvalidOperationException with inner exception. {Environment.NewLine} {ex.InnerException}");
                    }
                    else
                    {
                        Logger.LogError($"LoadCertificateConfiguration failed.{Environment.NewLine} {ex}");
                    }

                    // The exception is logged and rethrown with its stack intact, so callers still
                    // see the original failure.
                    throw;
                }
                catch (IOException ex)
                {
                    Logger.LogError($"LoadCertificateConfiguration failed to open file. {Environment.NewLine} {ex}");
                    throw;
                }
                catch (SecurityException ex)
                {
                    Logger.LogError($"LoadCertificateConfiguration could not access file. {Environment.NewLine} {ex}");
                    throw;
                }
                finally
                {
                    stream?.Dispose();
                }
            }

            if (result == null)
            {
                Logger.LogInfo("No configuration existed, empty configuration created");
            }

            // On a first run with no file, this empty object has every collection and address
            // object already created by its constructor, so callers can populate and persist it
            // without null checks.
            return result ?? new ConfigurationData2();
        }

        private ConfigurationData2 ReadConfigurationData(XmlReader xmlReader)
        {
            ConfigurationData2 configurationData = null;
            // ConfigurationData2 carries the data contract name "ConfigurationData", which is the
            // root element this serializer expects.
            var reader = new DataContractSerializer(typeof(ConfigurationData2));
            Logger.LogInfo("LoadCertificateConfiguration started...");

            if (xmlReader != null)
            {
                configurationData = (ConfigurationData2)reader.ReadObject(xmlReader);
            }

            return configurationData;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "The FileStream is not disposed when out of scope of the XmlReader")]
        private ConfigurationData2 ReadOrUpgradeConfigurationData()
        {
            Logger.LogInfo("ReadOrUpgradeConfigurationData started...");
            // The file is opened once here just to learn the version, and again below for the full
            // read, because the version decides which serializer can parse it.
            var version = ReadVersionData();

            if (this._fileService.Exists(this.ConfigurationDataFilePath))
            {
                using (var stream = this._fileService.Open(this.ConfigurationDataFilePath, FileMode.Open, FileAccess.Read))
                using (var xmlReader = XmlReader.Create(stream))
                {
                    Logger.LogInfo($"Reading configuration version {version}. Current configuration version is {new ConfigurationVersion().Version}.");
                    // Version 2 and later files are read with the data contract serializer. For
                    // example, a file marked 2 is read as-is and, if the current
                    // ConfigurationVersion is higher, gets the current version stamped on it.
                    if (version >= 2)
                    {
                        var configurationData2 = (ConfigurationData2)new DataContractSerializer(typeof(ConfigurationData2)).ReadObject(xmlReader);
                        if (version < new ConfigurationVersion().Version)
                        {
                            // The new version exists only in memory until the object is persisted
                            // again, so the file on disk keeps its old number until the next
                            // write.
                            configurationData2.ConfigurationVersion = new ConfigurationVersion();
                        }

                        return configurationData2;
                    }
                    else if (version == 1)
                    {
                        // Version 1 files use the older XmlSerializer shape; the
                        // ConfigurationData2 constructor converts the endpoint lists and parses
                        // the management and authorization server addresses out of the old secure
                        // and unsecure IdP URIs.
                        var x1 = new XmlSerializer(typeof(ConfigurationData));
                        var configurationData1 = (ConfigurationData)x1.Deserialize(xmlReader);
                        return new ConfigurationData2(configurationData1);
                    }
                    else
                    {
                        // Reached for any version below 1, e.g. 0, while the file exists; the
                        // resulting InvalidOperationException has no inner exception.
                        throw new InvalidOperationException($"ReadOrUpgradeConfigurationData the version of the data is invalid ({version}).");
                    }
                }
            }

            // Null here means there is no file, which the caller replaces with an empty
            // configuration.
            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "The FileStream is not disposed when out of scope of the XmlReader")]
        private int ReadVersionData()
        {
            ConfigurationDataBase data = null;
            // The file is deserialized through the base type only to read the version, before
            // choosing which full serializer to use.
            var reader = new XmlSerializer(typeof(ConfigurationDataBase));
            Logger.LogInfo("ReadVersionData started...");

            if (_fileService.Exists(ConfigurationDataFilePath))
            {
                using (var stream = _fileService.Open(ConfigurationDataFilePath, FileMode.Open, FileAccess.Read))
                using (var xmlReader = XmlReader.Create(stream))
                {
                    data = (ConfigurationDataBase)reader.Deserialize(xmlReader);
                }
            }

            // With no file, data stays null and the result is 0; that value is never used for
            // branching, because the caller checks file existence again before looking at it.
            return data?.ConfigurationVersion.Version ?? 0;
        }

        private void ConfigurationToDataModel(ConfigurationData2 configurationData, ICertificateCmdModel certificateCmdModel, bool includeVolatile)
        {
            // Each persisted section is copied into the model in turn; these are the nonvolatile
            // parts written by every persist call.
            ConfigurationDataUtilities.PopulateToDataApplicationSettings(configurationData.ApplicationSettings, certificateCmdModel);
            ConfigurationDataUtilities.PopulateToDataModelCertificateGroups(configurationData.CertificateGroupsData, certificateCmdModel);
            ConfigurationDataUtilities.PopulateToDataModelServerEndpoints(configurationData.ServerEndpointConfigurations, certificateCmdModel);
            ConfigurationDataUtilities.PopulateToDataModelClientEndpoints(configurationData.ClientEndpointConfigurations, certificateCmdModel);
            ConfigurationDataUtilities.PopulateToDataModelSystemConfigurationElements(configurationData.ConfigurationElements, certificateCmdModel);
            ConfigurationDataUtilities.PopulateToDataModelManagementServer(configurationData.ManagementServerAddress, certificateCmdModel);
            ConfigurationDataUtilities.PopulateToDataModelAuthorizationServer(configurationData.AuthorizationServerAddress, certificateCmdModel);
            ConfigurationDataUtilities.PopulateToDataModelPersistedHostName(configurationData.HostName, certificateCmdModel);
            ConfigurationDataUtilities.PopulateToDataModelOverrideLocalManagementServer(configurationData.OverrideLocalManagementServer, certificateCmdModel);
            ConfigurationDataUtilities.PopulateToDataModelPreferredSecureState(configurationData.PreferredSecureState, certificateCmdModel);
            // Volatile items are copied only for entire-model loads, so
            // LoadCertificateConfiguration never sees pending installs.
            if (includeVolatile)
            {
                ConfigurationDataUtilities.PopulateToDataModelVolatileItems(configurationData, certificateCmdModel);
            }
            Logger.LogInfo("Datamodel updated with configuration");
        }

        /// <summary>
        /// Writes the certificate configuration using the specified model.
        /// </summary>
        /// <param name="certificateQueryModel">The certificate query model.</param>
        public void PersistCertificateConfiguration(ICertificateQueryModel certificateQueryModel)
        {
            // Writes only the nonvolatile sections, to the file on disk.
            PersistCertificateConfiguration(certificateQueryModel, null, false);
        }

        /// <summary>
        /// Writes the certificate configuration using the specified model.
        /// </summary>
        /// <param name="certificateQueryModel">The certificate query model.</param>
        /// <param name="xmlWriter">Output XML data.  In this case the CCP does not write the configuration data to disk.</param>
        public void PersistEntireModel(ICertificateQueryModel certificateQueryModel, XmlWriter xmlWriter)
        {
            // Even when an xmlWriter is given, the current configuration is still read from disk
            // first and used as the base that the model is merged into.
            PersistCertificateConfiguration(certificateQueryModel, xmlWriter, true);
        }

        /// <summary>
        /// Persists the certificate configuration using the specified certificate query model.
        /// </summary>
        /// <param name="certificateQueryModel">The certificate query model.</param>
        /// <param name="xmlWriter">The output data.</param>
        /// <param name="includeVolatile">if set to <c>true</c> the volatile data of the certificate model is written as well.</param>
        public void PersistCertificateConfiguration(ICertificateQueryModel certificateQueryModel, XmlWriter xmlWriter, bool includeVolatile)
        {
            // Read-modify-write: the reader argument is always null, so the base always comes from
            // disk, even when the output goes to a caller's writer.
            var configurationData = ReadOrCreateConfigurationData(null);
            this.DataModelToConfiguration(certificateQueryModel, configurationData, includeVolatile);
            WriteConfigurationData(xmlWriter, configurationData);
        }

        /// <summary>
        /// Persists the certificate configuration using the specified certificate query model.
        /// </summary>
        /// <param name="serverCertificateQueryModel">The certificate query model.</param>
        public void PersistCertificateConfiguration(IServerCertificateQueryModel serverCertificateQueryModel)
        {
            var configurationData = ReadOrCreateConfigurationData(null);
            // The explicit cast selects the server-only overload; an object that does not
            // implement INonvolatileServerCertificateQueryModel throws InvalidCastException here.
            this.DataModelToConfiguration((INonvolatileServerCertificateQueryModel)serverCertificateQueryModel, configurationData);
            WriteConfigurationData(null, configurationData);
        }

        /// <summary>
        /// Persists the certificate configuration using the specified certificate query model.
        /// </summary>
        /// <param name="clientRegistrationQueryModel">The certificate query model.</param>
        public void PersistCertificateConfiguration(IClientRegistrationQueryModel clientRegistrationQueryModel)
        {
            var configurationData = ReadOrCreateConfigurationData(null);
            // Same pattern for client registration only: certificate groups, server endpoints and
            // application settings keep their values from the file.
            this.DataModelToConfiguration((INonvolatileClientRegistrationQueryModel)clientRegistrationQueryModel, configurationData);
            WriteConfigurationData(null, configurationData);
        }

        /// <summary>
        /// Persists the certificate configuration using the specified certificate query model.
        /// </summary>
        /// <param name="applicationSettingsQueryModel">The certificate query model.</param>
        public void PersistCertificateConfiguration(IApplicationSettingsQueryModel applicationSettingsQueryModel)
        {
            var configurationData = ReadOrCreateConfigurationData(null);
            // Only the application settings section is overwritten; every other section is written
            // back as it was read.
            this.DataModelToConfiguration(applicationSettingsQueryModel, configurationData);
            WriteConfigurationData(null, configurationData);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "The FileStream is not disposed when out of scope of the XmlReader")]
        private void WriteConfigurationData(XmlWriter xmlWriter, ConfigurationData2 configurationData)
        {
            Logger.LogInfo($"{nameof(WriteConfigurationData)}");
            // One serializer serves both the caller-writer and the file paths, so both produce the
            // same data contract XML.
            var reader = new DataContractSerializer(typeof(ConfigurationData2));

            // With a caller writer there is no folder creation, no file access and no error
            // logging; the writer is neither flushed nor disposed here and stays owned by the
            // caller.
            if (xmlWriter != null)
            {
                reader.WriteObject(xmlWriter, configurationData);
                return;
            }

            // File output is indented and encoded as UTF-16 (Encoding.Unicode).
            var settings = new XmlWriterSettings { Indent = true, Encoding = System.Text.Encoding.Unicode };

            Stream stream = null;
            try
            {
                // The folder is created before opening, so the first write on a machine without
                // the folder has somewhere to put the file.
                EnsureFileFolderExists(ConfigurationDataFilePath);
                // FileMode.Create truncates an existing file, so the whole configuration is
                // rewritten each time rather than patched.
                stream = this._fileService.Open(this.ConfigurationDataFilePath, FileMode.Create, FileAccess.Write);
                // Disposing the XmlWriter flushes the XML into the stream; the stream itself is
                // disposed in the finally block.
                using (var xw = XmlWriter.Create(stream, settings))
                {
                    reader.WriteObject(xw, configurationData);
                }
            }
            catch (InvalidOperationException ex)
            {
                // As on the read side, an InvalidOperationException from serialization is logged
                // by its inner exception when one exists.
                if (ex.InnerException != null)
                {
                    Logger.LogError($"PersistCertificateConfiguration threw InvalidOperationException with inner exception. {Environment.NewLine} {ex.InnerException}");
                }
                else
                {
                    Logger.LogError($"PersistCertificateConfiguration failed.{Environment.NewLine} {ex}");
                }

                throw;
            }
            catch (IOException ex)
            {
                Logger.LogError($"PersistCertificateConfiguration failed to create file.{Environment.NewLine} {ex}");
                throw;
            }
            catch (SecurityException ex)
            {
                Logger.LogError($"PersistCertificateConfiguration could not access file.{Environment.NewLine} {ex}");
                throw;
            }
            finally
            {
                stream?.Dispose();
            }
        }

        /// <summary>
        /// The model must implement both nonvolatile interfaces, or a cast throws
        /// InvalidCastException. Client registration sections are copied first, then server
        /// sections, then application settings, and with includeVolatile the pending collections as
        /// well.
        /// </summary>
        private void DataModelToConfiguration(ICertificateQueryModel certificateQueryModel, ConfigurationData2 configurationData, bool IncludeVolatile)
        {
            DataModelToConfiguration((INonvolatileClientRegistrationQueryModel)certificateQueryModel, configurationData);
            DataModelToConfiguration((INonvolatileServerCertificateQueryModel)certificateQueryModel, configurationData);
            ConfigurationDataUtilities.PopulateToConfigurationApplicationSettings(configurationData.ApplicationSettings, certificateQueryModel);
            if (IncludeVolatile)
            {
                // The volatile collections are written only through PersistEntireModel, the sole
                // caller that passes true.
                ConfigurationDataUtilities.PopulateToConfigurationServerEndpoints(configurationData.VolatileServersCertificateConfigData, certificateQueryModel.ServerEndpointsToBeInstalled);
                ConfigurationDataUtilities.PopulateToConfigurationClientEndpoints(configurationData.VolatileClientsRegistrationConfigData, certificateQueryModel.ClientEndpointsToBeInstalled);
                ConfigurationDataUtilities.PopulateToConfigurationConfigurationElements(configurationData.VolatileSystemConfigurationElements, certificateQueryModel.ConfigurationElementsToBeInstalled);
            }
            Logger.LogDebug("Datamodel converted to configuration");
        }

        private void DataModelToConfiguration(IApplicationSettingsQueryModel applicationSettingsQueryModel, ConfigurationData2 configurationData)
        {
            ConfigurationDataUtilities.PopulateToConfigurationApplicationSettings(configurationData.ApplicationSettings, applicationSettingsQueryModel);
            Logger.LogDebug("Server application settings datamodel converted to configuration");
        }

        private void DataModelToConfiguration(INonvolatileServerCertificateQueryModel serverCertificateQueryModel, ConfigurationData2 configurationData)
        {
            // Writes certificate groups and installed server endpoints; the model's "to be
            // installed" servers are not touched here.
            ConfigurationDataUtilities.PopulateToConfigurationCertificateGroups(configurationData.CertificateGroupsData, serverCertificateQueryModel.CertificateGroups);
            ConfigurationDataUtilities.PopulateToConfigurationServerEndpoints(configurationData.ServerEndpointConfigurations, serverCertificateQueryModel.ServerEndpointsInstalled);
            Logger.LogDebug("Server certificate datamodel converted to configuration");
        }

        private void DataModelToConfiguration(INonvolatileClientRegistrationQueryModel clientRegistrationQueryModel, ConfigurationData2 configurationData)
        {
            // Writes installed client endpoints and configuration elements, then the scalar values
            // that are set on the configuration object itself: management and authorization server
            // addresses, host name, override flag and preferred secure state.
            ConfigurationDataUtilities.PopulateToConfigurationClientEndpoints(configurationData.ClientEndpointConfigurations, clientRegistrationQueryModel.ClientEndpointsInstalled);
            ConfigurationDataUtilities.PopulateToConfigurationConfigurationElements(configurationData.ConfigurationElements, clientRegistrationQueryModel.ConfigurationElementsInstalled);
            ConfigurationDataUtilities.PopulateToConfigurationManagementServer(configurationData, clientRegistrationQueryModel);
            ConfigurationDataUtilities.PopulateToConfigurationAuthorizationServer(configurationData, clientRegistrationQueryModel);
            ConfigurationDataUtilities.PopulateToConfigurationHostName(configurationData, clientRegistrationQueryModel);
            ConfigurationDataUtilities.PopulateToConfigurationOverrideLocalManagementServer(configurationData, clientRegistrationQueryModel);
            ConfigurationDataUtilities.PopulateToConfigurationPreferredSecureState(configurationData, clientRegistrationQueryModel);
            Logger.LogDebug("Client registration datamodel converted to configuration");
        }

        private void EnsureFileFolderExists(string configurationDataFilePath)
        {
            // GetFullPath resolves a relative path first, so a bare "ConfigurationData.xml" yields
            // the current directory instead of an empty directory name.
            _directoryService.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(configurationDataFilePath)));
        }
    }
}
