/*
 * Reads and writes an offline project file, which is a single XML document with a ProjectFile root
 * holding password-check data, versions, settings sections, system information, custom settings,
 * view groups, export properties and a comment. LoadProjectFile first resets every cached section,
 * then streams the file and sends each known element into an in-memory XmlDocument or object. The
 * Save* and Set* members replace those cached pieces and mostly raise a dirty flag.
 * SaveProjectFile writes everything back in a fixed order through an IDataWriter and then stamps a
 * tampering key. Export builds fresh view groups and settings from the exported view items and
 * writes through that same path. The project password, a salt derived from the system information,
 * and the stored project and helper versions must all match for decryption and the password check
 * to succeed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Serialization;

using C5;

using Microsoft.Extensions.Logging;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Common.Telemetry;
using VideoOS.Platform;
using VideoOS.Platform.Common;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Common.Telemetry;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Data.Config.DynamicWindows;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Configuration.LocalSettings;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Managers.FileManagers.Resources;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.Common.Interfaces;
using VideoOS.RemoteClient.Data.ViewLayout;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Annotations;
using Group = VideoOS.RemoteClient.Application.Data.Configuration.Group;
using IViewGroup = VideoOS.Shared.ServerAPI.Interface.IViewGroup;
using IConfigurationInfo = VideoOS.Shared.ServerAPI.Interface.ServerAPI.IConfigurationInfo;
using IOfflineViewItem = VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.IOfflineViewItem;

namespace VideoOS.RemoteClient.Application.Managers.FileManagers
{
    /// <summary>
    /// Holds one offline project's state in memory between loading and saving. Each cached section
    /// is null or empty until it is read from the file or handed in through a Save method.
    /// _majorUnsavedChangesInProjectFile records edits that count as unsaved, while the
    /// system-information part of that question is answered by comparison in MajorUnsavedChanges.
    /// </summary>
    internal class FileManagerOffline : IFileManager
    {
        /// <summary>
        /// Name of the root element, which both load and save use. It is also the plaintext that
        /// gets encrypted into the Validate element, so IsProjectPasswordValid accepts a password
        /// only when decrypting Validate gives back exactly this string.
        /// </summary>
        private const string _xmlProjectFileStartElementName = "ProjectFile";

        /// <summary>
        /// Appended to a section's opening comment to form its closing comment. For example, "
        /// Views " becomes " Views end ", so each written section is bracketed by a matching pair
        /// of XML comments.
        /// </summary>
        private const string _xmlEndCommentPostfix = "end ";

        /// <summary>
        /// Optional attribute on the root element. SaveProjectFile writes it only when the data
        /// directory differs from the default Data folder beside the project file. LoadProjectFile
        /// reads it only when it is the root's first attribute.
        /// </summary>
        private const string _xmlDataDirectoryAttributeName = "datadirectory";

        private const string _xmlApplicationSettingsElementName = "applicationsettings";

        private const string _xmlApplicationSettingsComment = " ApplicationSettings (ApplicationSettings.xml) ";

        private const string _xmlTelemetryEnvironmentSettingsElementName = "TelemetrySettings";
        private const string _xmlTelemetryEnvironmentSettingsComment = " TelemetrySettings (TelemetrySettings.xml) ";

        private const string _xmlUserSettings30ElementName = "settings";

        private const string _xmlUserSettings30Comment = " UserSettings30 (UserSettings30.xml) ";

        private const string _xmlMigrateLegacyMapSettingsElementName = "LegacyMapMigration";

        private const string _xmlMigrateLegacyMapSettingsComment = " LegacyMapMigration (LegacyMapMigration.xml) ";

        /// <summary>
        /// Format pattern that takes a form name. A form named "Main" gives the element
        /// "MainPosition", which SaveProjectFile wraps around that form's dialog node and which
        /// LoadPositioning looks up under the root.
        /// </summary>
        private const string _xmlPositioningElementName = "{0}Position";

        private const string _xmlPositioningComment = " {0}Position ({0}_formpositioning.xml) ";

        private const string _xmlSystemInformationElementName = "SystemInformation";

        private const string _xmlSystemInformationComment = " SystemInfo ";

        private const string _xmlCustomSettingDataUserElementName = "CustomSettingDataUser";

        private const string _xmlCustomSettingDataUserComment = " CustomSettingsDataUser ";

        private const string _xmlCustomSettingDataGlobalElementName = "CustomSettingDataGlobal";

        private const string _xmlCustomSettingDataGlobalComment = " CustomSettingsDataGlobal ";

        private const string _xmlViewGroupDataElementName = "ViewGroupData";

        private const string _xmlViewGroupDataComment = " Views ";

        /// <summary>
        /// Name of each child element under ExportProperties. LoadProjectFile selects
        /// ExportProperties/ExportProperty nodes and parses an id attribute from each one.
        /// </summary>
        internal const string _xmlExportPropertyElementName = "ExportProperty";

        private const string _xmlExportPropertiesElementName = "ExportProperties";

        private const string _xmlExportPropertiesComment = " Export Properties ";

        private const string _xmlValidateElementName = "Validate";

        private const string _xmlValidateComment = " Validate ";

        private const string _xmlVersionElementName = "Version";

        private const string _xmlVersionComment = " Version ";

        private const string _xmlEncryptionHelperElementName = "HelperVersion";

        private const string _xmlEncryptionHelperComment = " Helper Version ";

        private const string _xmlProjectCommentElementName = "ProjectComment";

        private const string _xmlProjectCommentComment = " Project Comment ";

        /// <summary>
        /// Plugin id given to the single PlatformViewItem that TryGenerateAdaptiveView places in
        /// the adaptive view.
        /// </summary>
        private static readonly Guid AdaptiveViewItemPluginId = new Guid("ff9120c5-a7aa-4bb3-837b-d1505dd7004c");

        /// <summary>
        /// Id that TryGenerateAdaptiveView looks up in PluginManager. When no plugin definition is
        /// found, no adaptive view is added to exports or new projects.
        /// </summary>
        private static readonly Guid AdaptiveViewItemPluginDefinition = new Guid("f7e69ec5-ad8e-4aa8-b493-4559f8a1f161");

        /// <summary>
        /// Version assumed for any file that has no Version element, because ResetState puts
        /// _projectVersion back to this value before each load. CheckForProjectFileTampering
        /// requires a successful tampering check only for versions above this one.
        /// </summary>
        private static Version PreFipsVersion { get; } = new Version(2, 0, 0, 0);

        /// <summary>
        /// Path of the project file. An empty string means a new, unsaved project, which
        /// LoadProjectFile and GenerateOfflineAdaptiveView both test for.
        /// </summary>
        private string _projectFileName;

        [NotNull]
        private readonly IControllerManager _controllerManager;

        /// <summary>
        /// Cached applicationsettings section. It is null until it is read from the file or set by
        /// SaveApplicationSettings, and it is written back only when it contains an
        /// applicationsettings node.
        /// </summary>
        private XmlDocument _applicationSettingsXmlDocument = null;

        private XmlDocument _telemetryEnvironmentXmlDocument = null;

        private XmlDocument _userSettings30XmlDocument = null;

        private XmlDocument _addLegacyMapSettingsXmlDocument = null;

        private XmlDocument _systemInformationXmlDocument = null;

        /// <summary>
        /// Parsed system information. Its offline recorders feed SaltString,
        /// GetPasswordProtectedSources and DecryptSourcePasswords, so replacing it also changes the
        /// salt that later encryption uses.
        /// </summary>
        private Data.Offline.IConfigurationInfoOffline _systemInformation = null;

        /// <summary>
        /// The string form of this value starts every salt. SaltString appends a source count to
        /// it, and Export appends the number of database infos instead.
        /// </summary>
        private readonly Guid _saltGuid = new Guid("981C7A76-8F24-4FB0-B0E1-CFAD6CFF8F32");

        /// <summary>
        /// Set by edits the user should be asked to save. It is cleared by a successful save, by
        /// MarkProjectFileUnchanged and by ResetState.
        /// </summary>
        private bool _majorUnsavedChangesInProjectFile = false;

        private Dictionary<string, XmlDocument> _positioningXmlDocuments = new Dictionary<string, XmlDocument>();

        /// <summary>
        /// Sorted by Guid, so SaveProjectFile writes user custom settings in key order no matter
        /// what order they were added in. The global dictionary below behaves the same way.
        /// </summary>
        private SortedDictionary<Guid, XmlDocument> _customSettingDataUserXmlDocuments = new SortedDictionary<Guid, XmlDocument>();

        private SortedDictionary<Guid, XmlDocument> _customSettingDataGlobalXmlDocuments = new SortedDictionary<Guid, XmlDocument>();

        /// <summary>
        /// Each value is a whole document whose root is a ViewGroupData element, keyed by the view
        /// group's id.
        /// </summary>
        private Dictionary<Guid, XmlDocument> _viewgroupDataXmlDocuments = new Dictionary<Guid, XmlDocument>();

        private Dictionary<Guid, ExportProperties> _exportProperties = new Dictionary<Guid, ExportProperties>();

        /// <summary>
        /// Empty for a new project. Otherwise it is the Data folder beside the project file, unless
        /// the root's datadirectory attribute overrides it. ServerConfigToXml and
        /// ConfigurationInfoConverter use it to resolve source paths.
        /// </summary>
        private string _dataDirectory = null;

        /// <summary>
        /// Current project password. It can be read only inside this class, where it is combined
        /// with the salt to build every OfflineEncryptionHelper.
        /// </summary>
        private string _projectPassword = null;

        private string _projectComment = null;

        /// <summary>
        /// Encrypted form of the root element name. An empty string means the project has no
        /// password, which both ProjectFileProtectionLevel and SaveProjectFile test before doing
        /// anything else.
        /// </summary>
        private string _validate = string.Empty;

        /// <summary>
        /// Version that was read from the project file, or the FIPS initial version for a new
        /// project. It is passed to every decryption, so it has to match the version the data was
        /// encrypted with.
        /// </summary>
        private Version _projectVersion = PreFipsVersion;

        /// <summary>
        /// Version reported by the encryption helper. Each EncryptData call and each
        /// system-information write may overwrite it through out or ref, and the value is saved in
        /// the HelperVersion element.
        /// </summary>
        private Version _encryptionHelperVersion = ValidateEncryptionStrength.EncryptionHelperVersion;

        private static string DataFolderName = "Data";

        private readonly Microsoft.Extensions.Logging.ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        // Special Guid for the adaptive view.
        static Guid _guidAdaptiveViewId = Guid.Parse("{952A3439-A4CD-4228-A621-26727D708975}");

        /// <summary>
        /// Raised by LoadProject after LoadProjectFile has returned, which means all cached
        /// sections and the tampering flags are already in place when handlers run.
        /// </summary>
        internal event EventHandler<ProjectLoadedEventArgs> ProjectLoaded;

        public event EventHandler OfflineProjectFilenameChangedEvent;
        /// <summary>
        /// Raises OfflineProjectFilenameChangedEvent with empty arguments when it has subscribers.
        /// Nothing in this class calls it.
        /// </summary>
        protected virtual void FireOfflineProjectFilenameChangedEvent()
        {
            if (OfflineProjectFilenameChangedEvent != null)
            {
                OfflineProjectFilenameChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Becomes false only when CheckForProjectFileTampering finds a project at or below the
        /// pre-FIPS version whose tampering check reports NotPossible. An exception during that
        /// check leaves this value unchanged.
        /// </summary>
        public bool IsProjectTamperingValidationPossible { get; private set; } = true;

        /// <summary>
        /// Replaced from the project file each time a SystemInformation element is loaded.
        /// </summary>
        internal ExportLicenseInfo ExportLicenseInfo { get; set; } = new ExportLicenseInfo();

        /// <summary>
        /// Strength passed to every EncryptData call and system-information write in this class,
        /// for both the Validate string and the source passwords.
        /// </summary>
        internal EncryptionStrength ProjectEncryptionStrength { get; set; } = EncryptionStrength.AES256;

        /// <summary>
        /// Both arguments must be non-null. An empty file name is allowed and makes LoadProject
        /// start a new project with defaults.
        /// </summary>
        public FileManagerOffline(string projectFilename, [NotNull] IControllerManager controllerManager)
        {
            projectFilename.NullCheck();
            controllerManager.NullCheck();

            _controllerManager = controllerManager;
            _projectFileName = projectFilename;
        }

        public string ProjectFileName
        {
            get { return _projectFileName; }
            // Setting an empty name clears the data directory. A non-empty name derives the
            // default Data folder only when no directory is set yet, so a directory taken from the
            // file's attribute survives a rename. The application controller is told about every
            // change.
            set
            {
                _projectFileName = value;
                if (string.IsNullOrEmpty(_projectFileName))
                {
                    _dataDirectory = string.Empty;
                }
                else if (string.IsNullOrEmpty(_dataDirectory))
                {
                    _dataDirectory = GetDataDirectory(ProjectFileName);
                }
                (_controllerManager.ApplicationController as ApplicationController).SignalProjectFileNameChange(_projectFileName);
            }
        }

        /// <summary>
        /// Set by CheckForProjectFileTampering after every load of an existing file, and forced to
        /// true if reading or checking the file throws.
        /// </summary>
        public bool IsProjectTampered { get; private set; }

        public string DataDirectory
        {
            get { return _dataDirectory; }
        }

        /// <summary>
        /// Collects the ids of offline sources whose media-storage bank folder exists and reports
        /// itself as encrypted. It returns an empty list when no system information is loaded, and
        /// sources of other database types or with missing folders are skipped.
        /// </summary>
        public List<Guid> GetPasswordProtectedSources()
        {
            var passwordSourceIds = new List<Guid>();

            if (_systemInformation != null)
            {
                foreach (var recorder in _systemInformation.Recorders)
                {
                    var offlineRecorder = recorder as OfflineRecorderInfo;

                    if (offlineRecorder != null && offlineRecorder.OfflineSources != null)
                    {
                        foreach (var source in offlineRecorder.OfflineSources)
                        {
                            // BankInfo is opened only for folders that exist, so a missing bank
                            // path simply leaves that source out rather than being opened.
                            if (source.DatabaseType == VideoOS.Common.Proxy.Server.OfflineDatabaseType.MediaStorage && Directory.Exists(source.BankPath))
                            {
                                var bank = new DatabaseUtility.MediaStorage.BankInfo(source.BankPath);
                                if (bank != null && bank.Encrypted)
                                {
                                    passwordSourceIds.Add(source.SourceId);
                                }
                                bank.Dispose();
                            }
                        }
                    }
                }
            }
            return passwordSourceIds;
        }

        /// <summary>
        /// Builds a helper from the candidate password and the current salt, then decrypts the
        /// stored Validate string using the project and helper versions read from the file. The
        /// password is valid only when the result equals the root element name.
        /// </summary>
        public bool IsProjectPasswordValid(string password)
        {
            try
            {
                var helper = new OfflineEncryptionHelper(password, SaltString);
                string decrypted = helper.DecryptData(_validate, _projectVersion, _encryptionHelperVersion);
                // Any decryption error other than a FIPS algorithm error, including a wrong key or
                // corrupt data, falls through to return false.
                if (decrypted.Equals(_xmlProjectFileStartElementName))
                {
                    return true;
                }
            }
            catch (OfflineFipsAlgorithmException)
            {
                // FIPS algorithm failures reach the caller instead of being reported as a wrong
                // password.
                throw;
            }
            catch (Exception)
            { }
            return false;
        }

        /// <summary>
        /// LoadProjectFile either resets to defaults or parses the file, and the ProjectLoaded
        /// event fires only after that has finished without throwing.
        /// </summary>
        public void LoadProject()
        {
            LoadProjectFile();
            OnProjectLoaded(new ProjectLoadedEventArgs());
        }

        /// <summary>
        /// Saves through an OfflineDataWriter that uses the normal salt. SaveProjectFile also
        /// refreshes the cached system-information baseline for this kind of writer.
        /// </summary>
        public void SaveProject()
        {
            var dataWriter = new OfflineDataWriter(_controllerManager, _dataDirectory, _exportProperties, ProjectPassword, SaltString);
            SaveProjectFile(dataWriter, SaltString);
        }

        /// <summary>
        /// Folder that contains the project file. Unlike DataDirectory, it ignores the
        /// datadirectory attribute.
        /// </summary>
        public string DataPath
        {
            get { return Path.GetDirectoryName(_projectFileName); }
        }

        /// <summary>
        /// Returns the cached document for this id, or null when no setting with this id has been
        /// loaded or saved.
        /// </summary>
        public XmlDocument LoadCustomSettingDataUser(Guid customSettingsId)
        {
            if (_customSettingDataUserXmlDocuments.ContainsKey(customSettingsId))
            {
                return _customSettingDataUserXmlDocuments[customSettingsId];
            }
            return null;
        }

        /// <summary>
        /// Always returns true. The declaration is stripped first so that a document differing only
        /// by its XML declaration counts as unchanged. The dirty flag is raised only for a new id
        /// or for different OuterXml.
        /// </summary>
        public bool SaveCustomSettingDataUser(Guid customSettingsId, XmlDocument customSettingDataUserXmlDocument)
        {
            StripXmlDeclaration(customSettingDataUserXmlDocument);
            // Compares the whole serialized text with an ordinal compare, so any change in
            // whitespace or attribute order also counts as a change.
            if (_customSettingDataUserXmlDocuments.ContainsKey(customSettingsId) && (string.Compare(customSettingDataUserXmlDocument.OuterXml.ToString(), _customSettingDataUserXmlDocuments[customSettingsId].OuterXml.ToString()) == 0))
            {
                return true;
            }

            _customSettingDataUserXmlDocuments[customSettingsId] = customSettingDataUserXmlDocument;
            _majorUnsavedChangesInProjectFile = true;
            return true;
        }

        public XmlDocument LoadCustomSettingDataGlobal(Guid customSettingsId)
        {
            if (_customSettingDataGlobalXmlDocuments.ContainsKey(customSettingsId))
            {
                return _customSettingDataGlobalXmlDocuments[customSettingsId];
            }
            return null;
        }

        /// <summary>
        /// Same rules as SaveCustomSettingDataUser, but applied to the global dictionary, which is
        /// written under CustomSettingDataGlobal elements.
        /// </summary>
        public bool SaveCustomSettingDataGlobal(Guid customSettingsId, XmlDocument customSettingDataGlobalXmlDocument)
        {
            StripXmlDeclaration(customSettingDataGlobalXmlDocument);
            if (_customSettingDataGlobalXmlDocuments.ContainsKey(customSettingsId) && (string.Compare(customSettingDataGlobalXmlDocument.OuterXml.ToString(), _customSettingDataGlobalXmlDocuments[customSettingsId].OuterXml.ToString()) == 0))
            {
                return true;
            }

            _customSettingDataGlobalXmlDocuments[customSettingsId] = customSettingDataGlobalXmlDocument;
            _majorUnsavedChangesInProjectFile = true;
            return true;
        }

        /// <summary>
        /// Returns the whole cached document whose root is a ViewGroupData element, or null when
        /// the id is unknown.
        /// </summary>
        public XmlDocument LoadViewGroupData(Guid viewGroupId)
        {
            if (_viewgroupDataXmlDocuments.ContainsKey(viewGroupId))
            {
                return _viewgroupDataXmlDocuments[viewGroupId];
            }
            return null;
        }

        /// <summary>
        /// Serializes the view group's ViewGroupData with XmlSerializer into memory and loads the
        /// result back as an XmlDocument. It then stores that document under the view group's id,
        /// unless it matches the cached text exactly.
        /// </summary>
        public void SaveViewGroupData(IViewGroup viewGroup)
        {
            var xmlSerializer = new XmlSerializer(typeof(ViewGroupData));
            var viewgroupDataXmlDocument = new XmlDocument();
            using (var xmlStream = new MemoryStream())
            {
                // The stream is rewound after serializing because Load reads from the current
                // position, and the position is left at the end after writing.
                xmlSerializer.Serialize(xmlStream, viewGroup.ViewGroupData);
                xmlStream.Position = 0;
                viewgroupDataXmlDocument.Load(xmlStream);
            }

            // XmlSerializer writes an XML declaration. Stripping it keeps the text comparison fair
            // and keeps a declaration from being embedded mid-file when SaveProjectFile writes the
            // node raw.
            StripXmlDeclaration(viewgroupDataXmlDocument);
            var viewGroupId = viewGroup.ViewGroupInfo.Id;
            if (_viewgroupDataXmlDocuments.ContainsKey(viewGroupId) && (string.Compare(viewgroupDataXmlDocument.OuterXml.ToString(), _viewgroupDataXmlDocuments[viewGroupId].OuterXml.ToString()) == 0))
            {
                return;
            }

            _viewgroupDataXmlDocuments[viewGroupId] = viewgroupDataXmlDocument;
            _majorUnsavedChangesInProjectFile = true;
        }

        /// <summary>
        /// True whenever the dirty flag is set. Otherwise it re-serializes the live server
        /// configuration and compares it with the baseline taken at the last save or cache refresh,
        /// so changes to system information are found without any flag being set.
        /// </summary>
        public bool MajorUnsavedChanges
        {
            get
            {
                if (_majorUnsavedChangesInProjectFile)
                {
                    return true;
                }

                // Reads the configuration through the static Application.ControllerManager rather
                // than the injected _controllerManager.
                IServerConfiguration systemInformation = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration;
                var offlineEncryptionHelper = new OfflineEncryptionHelper(ProjectPassword, SaltString);
                XmlDocument systemInformationXmlDocument = ServerConfigToXml(systemInformation.RawProxy as IConfigurationInfoOffline, offlineEncryptionHelper);
                // A failed password check or any remaining difference in the XML makes the project
                // count as having unsaved changes.
                return !CompareExportXml(_systemInformationXmlDocument, systemInformationXmlDocument, offlineEncryptionHelper);
            }
        }

        /// <summary>
        /// Works on clones so the cached baseline is never changed. It removes the SearchCategories
        /// feature node from both copies, then requires both the password validators to pass and
        /// the remaining OuterXml to match with an invariant-culture comparison.
        /// </summary>
        private bool CompareExportXml(XmlDocument originalXml, XmlDocument newXml, OfflineEncryptionHelper offlineEncryptionHelper)
        {
            // Clone returns a deep copy of the document, so the RemoveChild calls below affect
            // only these copies.
            var originalXmlCopy = originalXml.Clone();
            var newXmlCopy = newXml.Clone();

            // Removal of the SearchCategories-entries from the XML before comparing.
            // Since the SearchCategories serialization order is not fixed, they are
            // left out of the changed data tracking.
            
            var originalSearchCategoriesNode = originalXmlCopy.SelectSingleNode("//SystemInformation/ApplicationAccess/ExportLicenseInfo/Features/Feature[@Name='SearchCategories']");
            var newSearchCategoriesNode = newXmlCopy.SelectSingleNode("//SystemInformation/ApplicationAccess/ExportLicenseInfo/Features/Feature[@Name='SearchCategories']");

            if (originalSearchCategoriesNode != null)
            {
                originalSearchCategoriesNode.ParentNode?.RemoveChild(originalSearchCategoriesNode);
            }

            if (newSearchCategoriesNode != null)
            {
                newSearchCategoriesNode.ParentNode?.RemoveChild(newSearchCategoriesNode);
            }

            // The password check runs first. Because && short-circuits, the text comparison is
            // skipped when the passwords differ.
            return ValidateExportPasswords(originalXmlCopy, newXmlCopy, offlineEncryptionHelper) && string.Equals(originalXmlCopy.OuterXml, newXmlCopy.OuterXml, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Passes only when every validator agrees. At present there is a single
        /// OfflineSourceInfoPasswordValidator, which is given both trees, the helper and the stored
        /// versions.
        /// </summary>
        private bool ValidateExportPasswords(XmlNode originalXml, XmlNode newXml, OfflineEncryptionHelper offlineEncryptionHelper)
        {
            var validators = new PasswordValidatorBase[]
            {
                new OfflineSourceInfoPasswordValidator(originalXml, newXml, offlineEncryptionHelper, _projectVersion, _encryptionHelperVersion)
            };

            // All returns true for an empty array, so removing the validator would make this step
            // always pass.
            return validators.All(validator => validator.Validate());
        }

        /// <summary>
        /// Does nothing when the view items or export properties are null or the path is blank.
        /// Otherwise it first fills this instance's cached sections from the live application
        /// through GenerateExportData, then writes the file with an ExportDataWriter and an
        /// export-specific salt.
        /// </summary>
        public void Export(ViewItemBase[] exportedViewItems, MetadataDevice[] independentMetadataDevices, Dictionary<Guid, OfflineDatabaseInfo> databaseInfos, Dictionary<Guid, ExportProperties> exportProperties, string exportPath, bool includeMicrophones, bool inlcudeSpeakers, bool includeMetadataDevices, Dictionary<Guid, CustomSettingData> customSettingsUser, Dictionary<Guid, CustomSettingData> customSettingsGlobal)
        {
            if (exportedViewItems == null || exportProperties == null || string.IsNullOrWhiteSpace(exportPath))
            {
                return;
            }

            GenerateExportData(exportedViewItems, exportPath, customSettingsUser, customSettingsGlobal);

            var dataWriter = new ExportDataWriter(exportedViewItems, independentMetadataDevices, databaseInfos, exportPath, exportProperties, _controllerManager, includeMicrophones, inlcudeSpeakers, includeMetadataDevices, ProjectPassword, SaltString);

            // Uses the same format as SaltString, the salt string followed by a count, but the
            // count here is the number of exported database infos. For example, three infos give
            // the salt string with "3" appended.
            var salt = _saltGuid.ToString() + databaseInfos.Count.ToString(CultureInfo.InvariantCulture);
            SaveProjectFile(dataWriter, salt);
        }

        /// <summary>
        /// Any assignment marks the project dirty, even when the value is the same. SaveProjectFile
        /// writes the comment as CDATA only when it is not null.
        /// </summary>
        internal string ProjectComment
        {
            get { return _projectComment; }
            set
            {
                _projectComment = value;
                _majorUnsavedChangesInProjectFile = true;
            }
        }
        /// <summary>
        /// Setting a password immediately re-encrypts the root element name into _validate with the
        /// current salt and strength, updates the helper version and marks the project dirty.
        /// </summary>
        internal string ProjectPassword
        {
            // The getter is private, so callers outside this class can only replace the password.
            private get { return _projectPassword; }
            set
            {
                _projectPassword = value;
                var offlineEncryptionHelper = new OfflineEncryptionHelper(value, SaltString);
                // Each EncryptData call overwrites _encryptionHelperVersion through out, so the
                // helper version always matches the latest Validate string.
                _validate = offlineEncryptionHelper.EncryptData(_xmlProjectFileStartElementName, ProjectEncryptionStrength, out _encryptionHelperVersion);
                _majorUnsavedChangesInProjectFile = true;
            }
        }

        /// <summary>
        /// Project protection takes priority. A non-empty Validate string means ProjectProtected
        /// even if sources are encrypted too. Only otherwise are media-storage banks probed on
        /// disk, which makes this getter touch the file system.
        /// </summary>
        internal OfflineManager.ProtectionLevel ProjectFileProtectionLevel
        {
            get
            {
                if (_validate != string.Empty)
                {
                    return OfflineManager.ProtectionLevel.ProjectProtected;
                }

                var sources = GetPasswordProtectedSources();
                if (sources.Count > 0)
                {
                    return OfflineManager.ProtectionLevel.SourceProtected;
                }

                return OfflineManager.ProtectionLevel.NotProtected;
            }
        }

        /// <summary>
        /// Stores the password without re-encrypting Validate and without marking the project
        /// dirty. It then decrypts each offline source's stored password into ClearPassword, and
        /// does nothing more when there is no system information.
        /// </summary>
        internal void DecryptSourcePasswords(string projectPassword)
        {
            _projectPassword = projectPassword;

            if (_systemInformation != null)
            {
                OfflineEncryptionHelper offlineEncryptionHelper = new OfflineEncryptionHelper(ProjectPassword, SaltString);

                foreach (var recorder in _systemInformation.Recorders)
                {
                    var offlineRecorder = recorder as OfflineRecorderInfo;

                    if (offlineRecorder != null && offlineRecorder.OfflineSources != null)
                    {
                        foreach (var source in offlineRecorder.OfflineSources)
                        {
                            // The source id's string form is passed together with the password,
                            // the salt and the file's versions. Any decryption failure goes
                            // straight to the caller because there is no catch here.
                            source.ClearPassword = offlineEncryptionHelper.DecryptData(source.EncryptedPassword, source.SourceId.ToString(), _projectVersion, _encryptionHelperVersion);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Returns the stored ExportProperty for this id, or null when no export properties are
        /// stored for it.
        /// </summary>
        internal ExportProperty GetExportProperty(Guid id)
        {
            if (_exportProperties.ContainsKey(id))
            {
                return _exportProperties[id].ExportProperty;
            }
            return null;
        }

        /// <summary>
        /// An existing entry is replaced, and the project marked dirty, only when CompareContent
        /// reports a difference. A new id is always added and marks the project dirty.
        /// </summary>
        internal void SetExportProperty(Guid id, ExportProperty exportProperty)
        {
            if (_exportProperties.ContainsKey(id))
            {
                // If this is different from the stored value, mark project file as changed and store new version.
                if (!_exportProperties[id].ExportProperty.CompareContent(exportProperty))
                {
                    _exportProperties[id].ExportProperty = exportProperty;
                    _majorUnsavedChangesInProjectFile = true;
                }
            }
            else
            {
                ExportProperties newExportProperties = new ExportProperties();
                newExportProperties.Id = id;
                newExportProperties.ExportProperty = exportProperty;
                _exportProperties.Add(id, newExportProperties);
                _majorUnsavedChangesInProjectFile = true;
            }
        }

        /// <summary>
        /// Re-encrypts the root element name with the current password and salt. It does not raise
        /// the dirty flag, unlike the ProjectPassword setter.
        /// </summary>
        internal void UpdateValidateString()
        {
            var offlineEncryptionHelper = new Data.Offline.OfflineEncryptionHelper(_projectPassword, SaltString);
            _validate = offlineEncryptionHelper.EncryptData(_xmlProjectFileStartElementName, ProjectEncryptionStrength, out _encryptionHelperVersion);
        }

        /// <summary>
        /// Refreshes the system-information baseline first, so that MajorUnsavedChanges then also
        /// reports false until something really changes.
        /// </summary>
        internal void MarkProjectFileUnchanged()
        {
            UpdateSystemInformationCache();
            _majorUnsavedChangesInProjectFile = false;
        }

        /// <summary>
        /// Returns the Data folder beside the project file; for example, a project file in D:\proj
        /// gives D:\proj\Data.
        /// </summary>
        private string GetDataDirectory(string projectFileFullname)
        {
            string directory = Path.GetDirectoryName(projectFileFullname);
            directory = Path.Combine(directory, DataFolderName);
            return directory;
        }

        /// <summary>
        /// Builds a 2x2 view of four EmptyViewItems. The forceEmptyViewItems argument has to be
        /// true, or GenerateViewGroupData would filter all four items out and return null.
        /// </summary>
        private View GenerateDefaultView(Guid selectedViewId)
        {
            var viewItems = new List<ViewItemBase>();
            for (int viewItemNum = 0; viewItemNum < 4; viewItemNum++)
            {
                var viewItem = new EmptyViewItem();
                viewItems.Add(viewItem);
            }

            // Passes an empty export path and a fixed 2x2 layout, and the single-view branch in
            // GenerateViewGroupData gives the view selectedViewId.
            var view = GenerateViewGroupData(viewItems.ToArray(), "", selectedViewId, new ViewLayout2x2(), true);
            return view;
        }

        /// <summary>
        /// Writes default local and user settings through a LocalSettingManager that stores into
        /// this instance. Only a new project switches to the FIPS versions, creates a default view
        /// and saves application settings.
        /// </summary>
        private void GenerateDefaults(bool newOfflineProject)
        {
            View defaultView = null;
            if (newOfflineProject)
            {
                // A new project is encrypted with the FIPS versions, while a loaded file keeps
                // PreFipsVersion until its Version element is read.
                _projectVersion = ValidateEncryptionStrength.FipsInitialVersion;
                _encryptionHelperVersion = ValidateEncryptionStrength.EncryptionFactoryVersion;
                defaultView = GenerateDefaultView(Guid.NewGuid());
            }

            // The manager is given this instance, so its SaveSettings call below stores the
            // settings into this file manager's caches.
            var localSettingManager = new LocalSettingManager("OfflineUser", null, this);

            var stateManager = new Managers.StateManagers.StateManager();
            var stateManagerData = stateManager.CreateOfflineDefaults();

            var xmlDocument = new XmlDocument();

            xmlDocument.LoadXml(stateManagerData.LocalMachineGeneral.OuterXml);
            localSettingManager.SetGlobalSetting(stateManagerData.LocalMachineGeneralId, xmlDocument);

            xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(stateManagerData.LocalMachineUser.OuterXml);
            localSettingManager.SetUserSetting(stateManagerData.LocalMachineUserId, xmlDocument);

            var customSetting = new CustomSettingData();
            customSetting.CustomSettingDataXml = stateManagerData.ServerGeneral;
            customSetting.DataVersion = 1;
            xmlDocument = CommandServiceOffline.SerializeCustomSetting(stateManagerData.ServerGeneralId, customSetting);
            // This raises the dirty flag, but ResetState clears it again after GenerateDefaults
            // returns, so the default settings never count as user changes.
            SaveCustomSettingDataUser(stateManagerData.ServerGeneralId, xmlDocument);

            stateManager.Dispose();

            // For an existing project defaultView is null here, because only a new project
            // generates one.
            xmlDocument = MultiWindowController.GetOfflineMainWindowStateInfo(defaultView, newOfflineProject);
            localSettingManager.SetUserServerSetting(Application.MainWindowStateSettingsId, xmlDocument);

            xmlDocument = MultiWindowController.GetOfflineMultiWindowStateInfo();
            localSettingManager.SetUserServerSetting(Application.MultiWindowStateSettingsId, xmlDocument);

            localSettingManager.SaveSettings();

            // Only a new project saves application settings here. For a loaded file, the
            // applicationsettings section is read from the file afterwards.
            if (newOfflineProject)
            {
                ApplicationSettings.SaveSettings();
            }
        }

        /// <summary>
        /// Clears every cached section, sets the version back to pre-FIPS and regenerates the
        /// defaults. It must run before parsing, so that sections missing from the file are not
        /// left over from a previous project.
        /// </summary>
        private void ResetState(bool newOfflineProject)
        {
            _applicationSettingsXmlDocument = null;
            _telemetryEnvironmentXmlDocument = null;
            _userSettings30XmlDocument = null;
            _addLegacyMapSettingsXmlDocument = null;
            _positioningXmlDocuments = null;
            _positioningXmlDocuments = new Dictionary<string, XmlDocument>();
            _systemInformation = null;
            _customSettingDataUserXmlDocuments = null;
            _customSettingDataUserXmlDocuments = new SortedDictionary<Guid, XmlDocument>();
            _customSettingDataGlobalXmlDocuments = null;
            _customSettingDataGlobalXmlDocuments = new SortedDictionary<Guid, XmlDocument>();
            _viewgroupDataXmlDocuments = null;
            _viewgroupDataXmlDocuments = new Dictionary<Guid, XmlDocument>();
            _exportProperties = new Dictionary<Guid, ExportProperties>();

            // Set back before GenerateDefaults, which may raise it again for a new project, and
            // before parsing, which replaces it when a Version element exists.
            _projectVersion = PreFipsVersion;

            // Must come before the flag and Validate resets below, because GenerateDefaults saves
            // settings that raise the dirty flag.
            GenerateDefaults(newOfflineProject);
            _projectComment = null;

            // The data directory is cleared last. For an existing file, LoadProjectFile derives it
            // again right after this method returns.
            _majorUnsavedChangesInProjectFile = false;
            _validate = string.Empty;
            _dataDirectory = string.Empty;
        }

        /// <summary>
        /// Resets state, then streams the file once. Each recognised child element is copied into
        /// its cache, and parsing stops at the root's end tag. Unknown elements are skipped.
        /// Tampering is checked in finally, so it runs even when parsing throws.
        /// </summary>
        private void LoadProjectFile()
        {
            // An empty file name means a new project. Defaults are generated, and no file is read
            // or checked for tampering.
            var emptyContext = _projectFileName.Equals(string.Empty);
            ResetState(emptyContext);
            if (emptyContext)
            {
                return;
            }

            var xmlReader = XmlReader.Create(_projectFileName);
            xmlReader.MoveToContent();

            // Moves the reader onto the ProjectFile element when content before it, such as a
            // comment, comes first.
            if ((xmlReader.NodeType != XmlNodeType.Element) || xmlReader.Name != _xmlProjectFileStartElementName)
            {
                xmlReader.ReadToDescendant(_xmlProjectFileStartElementName);
            }

            // The default Data folder is set first. Only a non-empty datadirectory attribute that
            // is also the root's first attribute overrides it.
            _dataDirectory = GetDataDirectory(ProjectFileName);
            if (xmlReader.MoveToFirstAttribute() && xmlReader.Name.Equals(_xmlDataDirectoryAttributeName))
            {
                var dataDirectory = xmlReader.Value;
                if (!string.IsNullOrEmpty(dataDirectory))
                {
                    _dataDirectory = dataDirectory;
                }
            }

            // The do-while handles the root element the reader is already on before Read advances.
            // Every element case reads its own subtree.
            try
            {
                do
                {
                    switch (xmlReader.NodeType)
                    {
                        case XmlNodeType.Element:
                            var elementName = xmlReader.Name;
                            switch (elementName)
                            {
                                // Validate holds the encrypted root name. A file without it keeps
                                // the empty string from ResetState and counts as not
                                // password-protected.
                                case _xmlValidateElementName:
                                    var validateXmlDocument = CreateXmlDocument(xmlReader.ReadSubtree());
                                    if (validateXmlDocument != null)
                                    {
                                        var validateNode = validateXmlDocument.SelectSingleNode(_xmlValidateElementName);
                                        if (validateNode != null)
                                        {
                                            _validate = validateNode.InnerText;
                                        }
                                    }
                                    break;
                                case _xmlVersionElementName:
                                    var versionXmlDocument = CreateXmlDocument(xmlReader.ReadSubtree());
                                    if (versionXmlDocument != null)
                                    {
                                        var versionNode = versionXmlDocument.SelectSingleNode(_xmlVersionElementName);
                                        if (versionNode != null)
                                        {
                                            // Version's constructor throws on text that is not a
                                            // version, and that exception goes out of
                                            // LoadProjectFile after the tampering check in finally
                                            // has run.
                                            _projectVersion = new Version(versionNode.InnerText);
                                        }
                                    }
                                    break;
                                case _xmlEncryptionHelperElementName:
                                    var helperXmlDocument = CreateXmlDocument(xmlReader.ReadSubtree());
                                    if (helperXmlDocument != null)
                                    {
                                        var helperNode = helperXmlDocument.SelectSingleNode(_xmlEncryptionHelperElementName);
                                        if (helperNode != null)
                                        {
                                            _encryptionHelperVersion = new Version(helperNode.InnerText);
                                        }
                                    }
                                    break;
                                case _xmlApplicationSettingsElementName:
                                    _applicationSettingsXmlDocument = CreateXmlDocument(xmlReader.ReadSubtree());
                                    break;
                                case _xmlTelemetryEnvironmentSettingsElementName:
                                    // TryLoadTelemetrySettings keeps the document and may mark the
                                    // process as a developer environment.
                                    _telemetryEnvironmentXmlDocument = TryLoadTelemetrySettings(CreateXmlDocument(xmlReader.ReadSubtree()));
                                    break;
                                case _xmlUserSettings30ElementName:
                                    _userSettings30XmlDocument = CreateXmlDocument(xmlReader.ReadSubtree());
                                    break;
                                case _xmlMigrateLegacyMapSettingsElementName:
                                    _addLegacyMapSettingsXmlDocument = CreateXmlDocument(xmlReader.ReadSubtree());
                                    break;
                                case _xmlSystemInformationElementName:
                                    // The converter resolves paths against _dataDirectory, so the
                                    // data directory has to be set before this element is read.
                                    // Missing fields are then filled with defaults.
                                    _systemInformation = ConfigurationInfoConverter.ConvertXmlToConfigurationInfo(xmlReader.ReadSubtree(), _dataDirectory);
                                    ValidateSystemInformation(_systemInformation);
                                    // Reads the export license info from the project file path
                                    // rather than from the current reader.
                                    ExportLicenseInfo = ConfigurationInfoConverter.ReadExportLicenseInfo(ProjectFileName);
                                    break;
                                case _xmlCustomSettingDataUserElementName:
                                    var customSettingDocument = CreateXmlDocument(xmlReader.ReadSubtree());
                                    if (customSettingDocument != null)
                                    {
                                        var customSettingNode = customSettingDocument.SelectSingleNode(_xmlCustomSettingDataUserElementName);
                                        // Elements without an id attribute are skipped. A
                                        // duplicate id overwrites the earlier entry because the
                                        // indexer is used.
                                        if (customSettingNode != null && customSettingNode.Attributes["id"] != null)
                                        {
                                            var id = Guid.Parse(customSettingNode.Attributes["id"].Value);
                                            // Only the first child of the wrapper, the
                                            // CustomSetting node, is kept as its own document,
                                            // which matches the node SaveProjectFile selects when
                                            // it writes the file.
                                            var customSettingDataUserXmlDocument = CreateXmlDocument(customSettingNode.FirstChild);
                                            _customSettingDataUserXmlDocuments[id] = customSettingDataUserXmlDocument;
                                        }
                                    }
                                    break;
                                case _xmlCustomSettingDataGlobalElementName:
                                    var globalCustomSettingDocument = CreateXmlDocument(xmlReader.ReadSubtree());
                                    if (globalCustomSettingDocument != null)
                                    {
                                        var globalCustomSettingNode = globalCustomSettingDocument.SelectSingleNode(_xmlCustomSettingDataGlobalElementName);
                                        if (globalCustomSettingNode != null && globalCustomSettingNode.Attributes["id"] != null)
                                        {
                                            var id = Guid.Parse(globalCustomSettingNode.Attributes["id"].Value);
                                            var customSettingDataGlobalXmlDocument = CreateXmlDocument(globalCustomSettingNode.FirstChild);
                                            _customSettingDataGlobalXmlDocuments[id] = customSettingDataGlobalXmlDocument;
                                        }
                                    }
                                    break;

                                case _xmlViewGroupDataElementName:
                                    var viewGroupDataXmlDocument = CreateXmlDocument(xmlReader.ReadSubtree());
                                    if (viewGroupDataXmlDocument != null)
                                    {
                                        var viewGroupDataNode = viewGroupDataXmlDocument.SelectSingleNode(_xmlViewGroupDataElementName);
                                        if (viewGroupDataNode != null && viewGroupDataNode.Attributes["id"] != null)
                                        {
                                            var id = Guid.Parse(viewGroupDataNode.Attributes["id"].Value);
                                            // The whole fragment, including the id attribute, is
                                            // stored. SaveProjectFile sets the id again from the
                                            // key when it writes.
                                            _viewgroupDataXmlDocuments[id] = viewGroupDataXmlDocument;
                                        }
                                    }
                                    break;
                                // Clears any properties left from defaults. Each ExportProperty
                                // node then needs a parseable id, and a repeated id makes Add
                                // throw.
                                case _xmlExportPropertiesElementName:
                                    _exportProperties.Clear();
                                    var exportXmlDocument = CreateXmlDocument(xmlReader.ReadSubtree());
                                    if (exportXmlDocument != null)
                                    {
                                        var exportPropertyNodes = exportXmlDocument.SelectNodes(string.Format(CultureInfo.InvariantCulture, "{0}/{1}", _xmlExportPropertiesElementName, _xmlExportPropertyElementName));
                                        if (exportPropertyNodes != null)
                                        {
                                            foreach (XmlNode exportPropertyNode in exportPropertyNodes)
                                            {
                                                var exportProperties = new ExportProperties();
                                                exportProperties.Id = Guid.Parse(exportPropertyNode.Attributes["id"].Value.ToString());
                                                exportProperties.ExportProperty.Deserialize(exportPropertyNode);
                                                _exportProperties.Add(exportProperties.Id, exportProperties);
                                            }
                                        }
                                    }
                                    break;

                                case _xmlProjectCommentElementName:
                                    // ReadString collects the element's text and CDATA content, so
                                    // the CDATA that SaveProjectFile writes comes back as plain
                                    // text.
                                    _projectComment = xmlReader.ReadString();
                                    break;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            // Returning at the root's end tag stops before any trailing content.
                            // The finally block still runs the tampering check.
                            if (xmlReader.Name.Equals(_xmlProjectFileStartElementName))
                            {
                                return;
                            }
                            break;
                    }
                } while (xmlReader.Read());
            }
            finally
            {
                xmlReader.Dispose();
                CheckForProjectFileTampering();
            }
        }

        /// <summary>
        /// Returns the document unchanged, or null for null input. When the TelemetrySettings
        /// node's first child has non-empty text, it sets the static developer-environment flag.
        /// Nothing here ever sets that flag back to false.
        /// </summary>
        private static XmlDocument TryLoadTelemetrySettings([CanBeNull] XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
            {
                return null;
            }

            var tlmNode = xmlDocument.SelectSingleNode(_xmlTelemetryEnvironmentSettingsElementName);
            if (tlmNode == null || !tlmNode.HasChildNodes)
            {
                return xmlDocument;
            }

            var developerEnvironmentFlag = tlmNode.FirstChild.InnerText;
            if (!string.IsNullOrEmpty(developerEnvironmentFlag))
            {
                // Marking this project as developer environment. 
                TelemetryOfflineKeyProvider.IsDeveloperEnvironment = true;
            }

            return xmlDocument;
        }

        /// <summary>
        /// Fills in missing fields of freshly parsed system information so the rest of the client
        /// can rely on them. Empty ids get new Guids, blank names get placeholder text, and missing
        /// security objects get defaults. Missing device groups become one group per device type
        /// holding every device.
        /// </summary>
        private static void ValidateSystemInformation(Data.Offline.IConfigurationInfoOffline _systemInformation)
        {
            if (_systemInformation != null)
            {
                // Generated ids are new on each load, so a file without ids gets different ids
                // every time it is opened.
                if (_systemInformation.ServerId == Guid.Empty)
                {
                    _systemInformation.ServerId = Guid.NewGuid();
                }
                if (string.IsNullOrWhiteSpace(_systemInformation.ServerName))
                {
                    _systemInformation.ServerName = "Server";
                }
                if (_systemInformation.Recorders != null)
                {
                    foreach (var aRecorder in _systemInformation.Recorders)
                    {
                        // Recorder
                        if (aRecorder.RecorderId == Guid.Empty)
                        {
                            aRecorder.RecorderId = Guid.NewGuid();
                        }
                        if (string.IsNullOrWhiteSpace(aRecorder.Name))
                        {
                            aRecorder.Name = "Recorder";
                        }
                        if (string.IsNullOrWhiteSpace(aRecorder.HostName))
                        {
                            aRecorder.HostName = "Recorder";
                        }
                        if (string.IsNullOrWhiteSpace(aRecorder.WebServerUri))
                        {
                            aRecorder.WebServerUri = "http://localhost";
                        }
                        if (string.IsNullOrWhiteSpace(aRecorder.XmlEncoding))
                        {
                            aRecorder.XmlEncoding = "utf-8";
                        }
                        if (aRecorder.LastModified == DateTime.MinValue)
                        {
                            aRecorder.LastModified = DateTime.Now;
                        }

                        // CameraInfo and CameraSecurityInfo
                        if (aRecorder.Cameras != null)
                        {
                            foreach (var cameraInfo in aRecorder.Cameras)
                            {
                                // A device with no recorder id is tied to the recorder it is
                                // listed under, using that recorder's id, which may itself have
                                // just been generated.
                                if (cameraInfo.RecorderId == Guid.Empty)
                                {
                                    cameraInfo.RecorderId = aRecorder.RecorderId;
                                }

                                // The default camera security allows browsing, sequences,
                                // bookmarks and every export type, but turns off smart search.
                                if (cameraInfo.CameraSecurity == null)
                                {
                                    cameraInfo.CameraSecurity = new CameraSecurityInfo();
                                    cameraInfo.CameraSecurity.Browse = true;
                                    cameraInfo.CameraSecurity.ExportAvi = true;
                                    cameraInfo.CameraSecurity.ExportDatabase = true;
                                    cameraInfo.CameraSecurity.ExportJpeg = true;
                                    cameraInfo.CameraSecurity.GetSequences = true;
                                    cameraInfo.CameraSecurity.BookmarkView = true;
                                    cameraInfo.CameraSecurity.PtzSecurity = new PtzSecurityInfo();
                                    cameraInfo.CameraSecurity.SmartSearch = false;
                                }
                                //PtzInfo and PresetInfo
                                if (cameraInfo.PtzSettings == null)
                                {
                                    cameraInfo.PtzSettings = new PtzInfo();
                                    cameraInfo.PtzSettings.Capabilities = new CapabilityInfo[0];
                                    cameraInfo.PtzSettings.Presets = new PresetInfo[0];
                                }
                            }
                        }

                        // MicrophoneInfo and MicrophoneSecurityInfo
                        if (aRecorder.Microphones != null)
                        {
                            foreach (var microphoneInfo in aRecorder.Microphones)
                            {
                                if (microphoneInfo.RecorderId == Guid.Empty)
                                {
                                    microphoneInfo.RecorderId = aRecorder.RecorderId;
                                }

                                if (microphoneInfo.MicrophoneSecurity == null)
                                {
                                    microphoneInfo.MicrophoneSecurity = new MicrophoneSecurityInfo();
                                    microphoneInfo.MicrophoneSecurity.Browse = true;
                                    microphoneInfo.MicrophoneSecurity.GetSequences = true;
                                    microphoneInfo.MicrophoneSecurity.ExportDatabase = true;
                                }
                            }
                        }

                        // SpeakerInfo and SpeakerSecurityInfo
                        if (aRecorder.Speakers != null)
                        {
                            foreach (var speakerInfo in aRecorder.Speakers)
                            {
                                if (speakerInfo.RecorderId == Guid.Empty)
                                {
                                    speakerInfo.RecorderId = aRecorder.RecorderId;
                                }

                                if (speakerInfo.SpeakerSecurity == null)
                                {
                                    speakerInfo.SpeakerSecurity = new SpeakerSecurityInfo();
                                    speakerInfo.SpeakerSecurity.Browse = true;
                                    speakerInfo.SpeakerSecurity.GetSequences = true;
                                    speakerInfo.SpeakerSecurity.ExportDatabase = true;
                                }
                            }
                        }

                        // MetadataDeviceInfo and MetadataDeviceSecurityInfo
                        if (aRecorder.MetadataDevices != null)
                        {
                            foreach (var metadataDeviceInfo in aRecorder.MetadataDevices)
                            {
                                if (metadataDeviceInfo.RecorderId == Guid.Empty)
                                {
                                    metadataDeviceInfo.RecorderId = aRecorder.RecorderId;
                                }

                                if (metadataDeviceInfo.MetadataDeviceSecurity == null)
                                {
                                    metadataDeviceInfo.MetadataDeviceSecurity = new MetadataDeviceSecurityInfo();
                                    metadataDeviceInfo.MetadataDeviceSecurity.Browse = true;
                                    metadataDeviceInfo.MetadataDeviceSecurity.ExportDatabase = true;
                                    metadataDeviceInfo.MetadataDeviceSecurity.GetSequences = true;
                                }
                            }
                        }
                    }
                }

                // ApplicationSecurityInfo
                if (_systemInformation.ApplicationAccess == null)
                {
                    _systemInformation.ApplicationAccess = new ApplicationSecurityInfo();
                }
                if (_systemInformation.ApplicationAccess.SmartClientSecurity == null)
                {
                    _systemInformation.ApplicationAccess.SmartClientSecurity = new SmartClientSecurityInfo();
                    _systemInformation.ApplicationAccess.SmartClientSecurity.SmartClientBrowse = true;
                    _systemInformation.ApplicationAccess.SmartClientSecurity.SmartClientLive = false;
                    _systemInformation.ApplicationAccess.SmartClientSecurity.SmartClientReport = false;
                    _systemInformation.ApplicationAccess.SmartClientSecurity.SmartClientSetup = true;
                }

                // Licenses are added by OfflineConfigurationUtil only when the file contains none.
                if (_systemInformation.Licenses == null)
                {
                    OfflineConfigurationUtil.AddLicenseInfo(_systemInformation);
                }

                // Camera, microphone, speaker and metadata device groupInfo
                if (_systemInformation.CameraGroups == null && _systemInformation.Recorders != null)
                {
                    // A single group named with the cameras constant is created, holding the
                    // device id of every camera on every recorder in recorder order. An empty
                    // array results when no recorder has cameras.
                    _systemInformation.CameraGroups = new CameraGroupInfo[1];
                    _systemInformation.CameraGroups[0] = new CameraGroupInfo();
                    _systemInformation.CameraGroups[0].GroupId = Guid.NewGuid();
                    _systemInformation.CameraGroups[0].Name = ServerAPIConsts.CamerasConstant;
                    var camerasInGroup = new List<Guid>();
                    foreach (var recorderInfo in _systemInformation.Recorders)
                    {
                        if (recorderInfo.Cameras != null)
                        {
                            foreach (var cameraInfo in recorderInfo.Cameras)
                            {
                                camerasInGroup.Add(cameraInfo.DeviceId);
                            }
                        }
                    }
                    _systemInformation.CameraGroups[0].Cameras = camerasInGroup.ToArray();
                }
                if (_systemInformation.MicrophoneGroups == null && _systemInformation.Recorders != null)
                {
                    _systemInformation.MicrophoneGroups = new MicrophoneGroupInfo[1];
                    _systemInformation.MicrophoneGroups[0] = new MicrophoneGroupInfo();
                    _systemInformation.MicrophoneGroups[0].GroupId = Guid.NewGuid();
                    _systemInformation.MicrophoneGroups[0].Name = ServerAPIConsts.MicrophonesConstant;
                    var microphonesInGroup = new List<Guid>();
                    foreach (var recorderInfo in _systemInformation.Recorders)
                    {
                        if (recorderInfo.Microphones != null)
                        {
                            foreach (var microphoneInfo in recorderInfo.Microphones)
                            {
                                microphonesInGroup.Add(microphoneInfo.DeviceId);
                            }
                        }
                    }
                    _systemInformation.MicrophoneGroups[0].Microphones = microphonesInGroup.ToArray();
                }
                if (_systemInformation.SpeakerGroups == null && _systemInformation.Recorders != null)
                {
                    _systemInformation.SpeakerGroups = new SpeakerGroupInfo[1];
                    _systemInformation.SpeakerGroups[0] = new SpeakerGroupInfo();
                    _systemInformation.SpeakerGroups[0].GroupId = Guid.NewGuid();
                    _systemInformation.SpeakerGroups[0].Name = ServerAPIConsts.SpeakersConstant;
                    var speakersInGroup = new List<Guid>();
                    foreach (var recorderInfo in _systemInformation.Recorders)
                    {
                        if (recorderInfo.Speakers != null)
                        {
                            foreach (var speakerInfo in recorderInfo.Speakers)
                            {
                                speakersInGroup.Add(speakerInfo.DeviceId);
                            }
                        }
                    }
                    _systemInformation.SpeakerGroups[0].Speakers = speakersInGroup.ToArray();
                }
                if (_systemInformation.MetadataDeviceGroups == null && _systemInformation.Recorders != null)
                {
                    _systemInformation.MetadataDeviceGroups = new MetadataDeviceGroupInfo[1];
                    _systemInformation.MetadataDeviceGroups[0] = new MetadataDeviceGroupInfo();
                    _systemInformation.MetadataDeviceGroups[0].GroupId = Guid.NewGuid();
                    _systemInformation.MetadataDeviceGroups[0].Name = ServerAPIConsts.MetadataConstant;
                    var metadataDevicesInGroup = new List<Guid>();
                    foreach (var recorderInfo in _systemInformation.Recorders)
                    {
                        if (recorderInfo.MetadataDevices != null)
                        {
                            foreach (var metadataDeviceInfo in recorderInfo.MetadataDevices)
                            {
                                metadataDevicesInGroup.Add(metadataDeviceInfo.DeviceId);
                            }
                        }
                    }
                    _systemInformation.MetadataDeviceGroups[0].MetadataDevices = metadataDevicesInGroup.ToArray();
                }
            }
        }

        /// <summary>
        /// Loads the saved file again as a whole document and asks the tampering manager for a
        /// verdict. A read or parse failure is logged and counts as tampered.
        /// </summary>
        private void CheckForProjectFileTampering()
        {
            try
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.Load(_projectFileName);
                var tamperingManager = new ProjectfileTamperingManager();
                var tamperingInfo = tamperingManager.DetectTampering(xmlDocument);
                IsProjectTampered = (tamperingInfo == TamperingValidation.NotPossible && _projectVersion > PreFipsVersion) || tamperingInfo == TamperingValidation.Tampered;
                // Validation is impossible only for a file at or below the pre-FIPS version whose
                // check reports NotPossible.
                IsProjectTamperingValidationPossible = _projectVersion > PreFipsVersion || tamperingInfo != TamperingValidation.NotPossible;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "FileManagerOffline:CheckForProjectFileTampering throws an exception with message: {ExceptionMessage}. The project is defaulted to tampered!", ex.Message);
                // IsProjectTamperingValidationPossible keeps its previous value on this path.
                IsProjectTampered = true;
            }
        }

        /// <summary>
        /// Builds the whole project in memory first, in the order Validate, Version, HelperVersion,
        /// settings sections, positions, system information, custom settings, views, export
        /// properties and comment. It stamps the tampering key and only then overwrites the file,
        /// so a failure partway through leaves the file on disk as it was.
        /// </summary>
        private void SaveProjectFile(IDataWriter dataWriter, string saltString)
        {
            using (var memoryStream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.NewLineChars = Environment.NewLine;
                // Entitize turns newlines inside text into character references, so multi-line
                // values survive the round trip through XmlDocument below.
                settings.NewLineHandling = NewLineHandling.Entitize;
                settings.NewLineOnAttributes = true;
                settings.Indent = true;

                var xmlWriter = XmlWriter.Create(memoryStream, settings);
                // The argument true writes standalone="yes" into the XML declaration.
                xmlWriter.WriteStartDocument(true);

                xmlWriter.WriteStartElement(_xmlProjectFileStartElementName);
                var defaultDataDirectory = GetDataDirectory(ProjectFileName);
                // For example, with the project in D:\proj and the data in D:\proj\Data, no
                // attribute is written, while a data directory anywhere else is recorded
                // explicitly.
                if (_dataDirectory != defaultDataDirectory)
                {
                    xmlWriter.WriteAttributeString(_xmlDataDirectoryAttributeName, _dataDirectory);
                }

                // A project without a password writes no Validate element. With a password, the
                // Validate string is always re-encrypted with the salt passed in, so an export
                // gets a Validate that matches its export salt.
                if (!string.IsNullOrWhiteSpace(_validate))
                {
                    xmlWriter.WriteComment(_xmlValidateComment);
                    var offlineEncryptionHelper = new OfflineEncryptionHelper(ProjectPassword, saltString);
                    _validate = offlineEncryptionHelper.EncryptData(_xmlProjectFileStartElementName, ProjectEncryptionStrength, out _encryptionHelperVersion);
                    xmlWriter.WriteElementString(_xmlValidateElementName, _validate);
                }

                // The running application's version is written, not the version read from the
                // file. A re-saved project therefore takes on the current version for later
                // decryption and tampering rules.
                var versionNumber = Application.Version.Version;
                xmlWriter.WriteComment(_xmlVersionComment);
                xmlWriter.WriteElementString(_xmlVersionElementName, versionNumber.ToString());
                xmlWriter.WriteComment(_xmlEncryptionHelperComment);
                xmlWriter.WriteElementString(_xmlEncryptionHelperElementName, _encryptionHelperVersion.ToString());

                if (_applicationSettingsXmlDocument != null)
                {
                    var xmlNode = _applicationSettingsXmlDocument.SelectSingleNode(_xmlApplicationSettingsElementName);
                    if (xmlNode != null)
                    {
                        xmlWriter.WriteComment(_xmlApplicationSettingsComment);
                        xmlWriter.WriteRaw(xmlNode.OuterXml);
                        xmlWriter.WriteComment(_xmlApplicationSettingsComment + _xmlEndCommentPostfix);
                    }
                }

                if (_telemetryEnvironmentXmlDocument != null)
                {
                    var xmlNode = _telemetryEnvironmentXmlDocument.SelectSingleNode(_xmlTelemetryEnvironmentSettingsElementName);
                    // WriteXmlNode writes nothing when the node is missing, but the log line below
                    // is written whenever the cached document exists.
                    WriteXmlNode(xmlNode, _xmlTelemetryEnvironmentSettingsComment, xmlWriter);
                    Application.Logger.LogInformation("[Telemetry.SmartClientPlayer Flagged: Yes]");
                }

                if (_userSettings30XmlDocument != null)
                {
                    var xmlNode = _userSettings30XmlDocument.SelectSingleNode(_xmlUserSettings30ElementName);
                    if (xmlNode != null)
                    {
                        xmlWriter.WriteComment(_xmlUserSettings30Comment);
                        xmlWriter.WriteRaw(xmlNode.OuterXml);
                        xmlWriter.WriteComment(_xmlUserSettings30Comment + _xmlEndCommentPostfix);
                    }
                }

                if (_addLegacyMapSettingsXmlDocument != null)
                {
                    var xmlNode = _addLegacyMapSettingsXmlDocument.SelectSingleNode(_xmlMigrateLegacyMapSettingsElementName);
                    if (xmlNode != null)
                    {
                        xmlWriter.WriteComment(_xmlMigrateLegacyMapSettingsComment);
                        xmlWriter.WriteRaw(xmlNode.OuterXml);
                        xmlWriter.WriteComment(_xmlMigrateLegacyMapSettingsComment + _xmlEndCommentPostfix);
                    }
                }

                // Each form's dialog node is wrapped in its own FormPosition element. Forms whose
                // cached entry is null, or that have no dialog node, are left out.
                if (_positioningXmlDocuments != null)
                {
                    foreach (var pair in _positioningXmlDocuments)
                    {
                        if (pair.Value != null)
                        {
                            var positioningName = string.Format(CultureInfo.InvariantCulture, _xmlPositioningElementName, pair.Key);
                            var positioningComment = string.Format(CultureInfo.InvariantCulture, _xmlPositioningComment, pair.Key);
                            var xmlNode = pair.Value.SelectSingleNode("dialog");
                            if (xmlNode != null)
                            {
                                xmlWriter.WriteComment(positioningComment);
                                xmlWriter.WriteStartElement(positioningName);
                                xmlWriter.WriteRaw(xmlNode.OuterXml);
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteComment(positioningComment + _xmlEndCommentPostfix);
                            }
                        }
                    }
                }

                // System information is written only when the live application has a server
                // configuration. The writer may update the helper version through ref.
                if (Application.ControllerManager.ApplicationController.SystemInformation != null && Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration != null)
                {
                    xmlWriter.WriteComment(_xmlSystemInformationComment);
                    dataWriter.WriteSystemInformation(xmlWriter, ProjectEncryptionStrength, ref _encryptionHelperVersion);
                    xmlWriter.WriteComment(_xmlSystemInformationComment + _xmlEndCommentPostfix);
                }

                if (_customSettingDataUserXmlDocuments != null)
                {
                    xmlWriter.WriteComment(_xmlCustomSettingDataUserComment);
                    // Each cached CustomSetting node is wrapped in an element carrying the Guid
                    // key as its id, which LoadProjectFile reads back to rebuild the dictionary.
                    foreach (var pair in _customSettingDataUserXmlDocuments)
                    {
                        if (pair.Value != null)
                        {
                            var xmlNode = pair.Value.SelectSingleNode("CustomSetting");
                            if (xmlNode != null)
                            {
                                xmlWriter.WriteStartElement(_xmlCustomSettingDataUserElementName);
                                xmlWriter.WriteAttributeString("id", pair.Key.ToString());
                                xmlWriter.WriteRaw(xmlNode.OuterXml);
                                xmlWriter.WriteEndElement();
                            }
                        }
                    }
                    xmlWriter.WriteComment(_xmlCustomSettingDataUserComment + _xmlEndCommentPostfix);
                }

                if (_customSettingDataGlobalXmlDocuments != null)
                {
                    xmlWriter.WriteComment(_xmlCustomSettingDataGlobalComment);
                    foreach (var pair in _customSettingDataGlobalXmlDocuments)
                    {
                        if (pair.Value != null)
                        {
                            var xmlNode = pair.Value.SelectSingleNode("CustomSetting");
                            if (xmlNode != null)
                            {
                                xmlWriter.WriteStartElement(_xmlCustomSettingDataGlobalElementName);
                                xmlWriter.WriteAttributeString("id", pair.Key.ToString());
                                xmlWriter.WriteRaw(xmlNode.OuterXml);
                                xmlWriter.WriteEndElement();
                            }
                        }
                    }
                    xmlWriter.WriteComment(_xmlCustomSettingDataGlobalComment + _xmlEndCommentPostfix);
                }

                if (_viewgroupDataXmlDocuments != null)
                {
                    xmlWriter.WriteComment(_xmlViewGroupDataComment);
                    foreach (var pair in _viewgroupDataXmlDocuments)
                    {
                        if (pair.Value != null)
                        {
                            var xmlNode = pair.Value.SelectSingleNode(_xmlViewGroupDataElementName);
                            if (xmlNode != null)
                            {
                                var xmlNodeAdd = (XmlElement)xmlNode;
                                // This writes the key into the cached document itself, so the
                                // stored fragment and the file always agree on the id.
                                xmlNodeAdd.SetAttribute("id", pair.Key.ToString());

                                xmlWriter.WriteRaw(xmlNode.OuterXml);
                            }
                        }
                    }
                    xmlWriter.WriteComment(_xmlViewGroupDataComment + _xmlEndCommentPostfix);
                }

                xmlWriter.WriteComment(_xmlExportPropertiesComment);
                xmlWriter.WriteStartElement(_xmlExportPropertiesElementName);
                // The data writer decides which export properties go inside the element. The
                // element is written even when it is empty.
                dataWriter.WriteExportProperties(xmlWriter);
                xmlWriter.WriteEndElement();

                if (_projectComment != null)
                {
                    xmlWriter.WriteComment(_xmlProjectCommentComment);
                    xmlWriter.WriteStartElement(_xmlProjectCommentElementName);
                    // CDATA keeps markup characters in the comment from being taken as XML.
                    xmlWriter.WriteCData(_projectComment);
                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndDocument();
                xmlWriter.Flush();

                memoryStream.Position = 0;

                // The in-memory output is loaded as a document so the tampering key can be applied
                // over the complete content before it is written to disk.
                var savedStateXmlDocument = new XmlDocument();
                savedStateXmlDocument.Load(memoryStream);
                var manager = new ProjectfileTamperingManager();
                // The key is assigned after every section is in place. Any later edit to the file
                // is what DetectTampering compares against when the file is loaded.
                manager.AssignTamperingKey(savedStateXmlDocument);
                savedStateXmlDocument.Save(_projectFileName);
                _majorUnsavedChangesInProjectFile = false;
                // Only a normal project save refreshes the system-information baseline that
                // MajorUnsavedChanges compares with. An export leaves the baseline as it was.
                if (dataWriter is OfflineDataWriter)
                {
                    var systemInformation = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration;
                    var offlineEncryptionHelper = new OfflineEncryptionHelper(ProjectPassword, SaltString);
                    _systemInformationXmlDocument = ServerConfigToXml(systemInformation.RawProxy as IConfigurationInfoOffline, offlineEncryptionHelper);
                }
            }
        }

        /// <summary>
        /// Loads everything the reader yields into a new document, and returns null for a null
        /// reader.
        /// </summary>
        private XmlDocument CreateXmlDocument(XmlReader reader)
        {
            if (reader != null)
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.Load(reader);
                return xmlDocument;
            }
            return null;
        }

        /// <summary>
        /// Deep-imports the node into a fresh document so it can be kept independently of its
        /// source document, and returns null for null input.
        /// </summary>
        private XmlDocument CreateXmlDocument(XmlNode xn)
        {
            if (xn != null)
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.AppendChild(xmlDocument.ImportNode(xn, true));
                return xmlDocument;
            }
            return null;
        }

        /// <summary>
        /// Removes any XML declaration from the document's top-level nodes, so that text
        /// comparisons and raw writes deal only with the element content.
        /// </summary>
        private void StripXmlDeclaration(XmlDocument xmlDocument)
        {
            foreach (XmlNode xmlNode in xmlDocument)
            {
                if (xmlNode.NodeType == XmlNodeType.XmlDeclaration)
                {
                    xmlDocument.RemoveChild(xmlNode);
                }
            }
        }

        /// <summary>
        /// Writes the node raw between an opening comment and its end comment, and writes nothing
        /// at all for a null node.
        /// </summary>
        private static void WriteXmlNode(XmlNode xmlNode, string comment, XmlWriter xmlWriter)
        {
            if (xmlNode == null)
            {
                return;
            }

            xmlWriter.WriteComment(comment);
            xmlWriter.WriteRaw(xmlNode.OuterXml);
            xmlWriter.WriteComment(comment + _xmlEndCommentPostfix);
        }

        /// <summary>
        /// Serializes a configuration under a SystemInformation root into memory and reads it back
        /// as a document. Source passwords are encrypted with the given helper, and the helper
        /// version may be updated through ref.
        /// </summary>
        private XmlDocument ServerConfigToXml(IConfigurationInfoOffline configurationInfo, OfflineEncryptionHelper offlineEncryptionHelper)
        {
            using (var memoryStream = new MemoryStream())
            {
                var xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Indent = true;
                var xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings);
                xmlWriter.WriteStartDocument();

                xmlWriter.WriteStartElement(_xmlSystemInformationElementName);
                // Paths are written relative to the current data directory, so the baseline and
                // the live configuration have to be serialized with the same directory to compare
                // as equal.
                ConfigurationInfoConverter.ConvertConfigurationInfoToXml(xmlWriter, configurationInfo, _dataDirectory, offlineEncryptionHelper, ProjectEncryptionStrength, ref _encryptionHelperVersion);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndDocument();
                xmlWriter.Flush();

                memoryStream.Position = 0;

                var xmlDocument = new XmlDocument();
                xmlDocument.Load(memoryStream);

                xmlWriter.Close();

                return xmlDocument;
            }
        }

        /// <summary>
        /// Copies everything an exported project needs into this instance's caches: caller-supplied
        /// custom settings, option and main-window settings, telemetry and application settings,
        /// window positions and a generated view group. It then points the main window state at the
        /// first exported view.
        /// </summary>
        private void GenerateExportData(ViewItemBase[] exportedViewItems, string exportPath, Dictionary<Guid, CustomSettingData> customSettingsUser, Dictionary<Guid, CustomSettingData> customSettingsGlobal)
        {
            if (customSettingsUser != null)
            {
                foreach (var id in customSettingsUser.Keys)
                {
                    if (customSettingsUser[id] != null)
                    {
                        var customSettingUser = CommandServiceOffline.SerializeCustomSetting(id, customSettingsUser[id]);
                        if (customSettingUser != null)
                        {
                            SaveCustomSettingDataUser(id, customSettingUser);
                        }
                    }
                }
            }

            if (customSettingsGlobal != null)
            {
                foreach (var id in customSettingsGlobal.Keys)
                {
                    if (customSettingsGlobal[id] != null)
                    {
                        var customSettingGlobal = CommandServiceOffline.SerializeCustomSetting(id, customSettingsGlobal[id]);
                        if (customSettingGlobal != null)
                        {
                            SaveCustomSettingDataGlobal(id, customSettingGlobal);
                        }
                    }
                }
            }

            // The general option settings and the stream settings come back as two id and data
            // pairs, and each pair is stored as a user custom setting.
            _controllerManager.ApplicationController.OptionManager.ExportOptionSettings(out var general_id, out var general_data, out var streamSettings_id, out var streamSettings_data);
            var customSettingDataUser = CommandServiceOffline.SerializeCustomSetting(general_id, general_data);
            if (customSettingDataUser != null)
            {
                SaveCustomSettingDataUser(general_id, customSettingDataUser);
            }

            customSettingDataUser = CommandServiceOffline.SerializeCustomSetting(streamSettings_id, streamSettings_data);
            if (customSettingDataUser != null)
            {
                SaveCustomSettingDataUser(streamSettings_id, customSettingDataUser);
            }

            // This id is given both to the state manager and to GenerateViewGroupData, so the
            // exported main window state and the first generated view share it.
            var defaultViewId = Guid.NewGuid();
            _controllerManager.ApplicationController.StateManager.ExportCustomSettingDataUser(defaultViewId, out var id_MainWindowState, out var data_MainWindowState);
            customSettingDataUser = CommandServiceOffline.SerializeCustomSetting(id_MainWindowState, data_MainWindowState);
            if (customSettingDataUser != null)
            {
                SaveCustomSettingDataUser(id_MainWindowState, customSettingDataUser);
            }

            var tlmSettings = TelemetrySettings.ExportEnvironmentSettings();
            SaveEnvironmentSettings(tlmSettings);

            var applicationSettings = ApplicationSettings.ExportApplicationSettings();
            SaveApplicationSettings(applicationSettings);

            Application.MainWindowManager.PersistWindowState.ExportPositioningData(out var positioningFilename, out var positioningXml);
            SavePositioning(positioningFilename, "", positioningXml);

            // A null layout lets GenerateView choose a grid from the item count. Empty view items
            // are dropped because forceEmptyViewItems is false.
            var currentView = GenerateViewGroupData(exportedViewItems, exportPath, defaultViewId, null, false);

            var localSettingManager = new LocalSettingManager(this);
            // Replaces the main window state with one built around the first generated view, which
            // may be null when no offline items were exported.
            localSettingManager.SetUserServerSetting("MainWindowState", MultiWindowController.GetOfflineMainWindowStateInfo(currentView, false));
            localSettingManager.SetUserServerSetting("MultiWindowState", MultiWindowController.GetOfflineMultiWindowStateInfo());
            localSettingManager.SaveSettings();
        }

        /// <summary>
        /// Keeps only offline view items, and empty ones too when forced. It splits them into views
        /// of at most 25 items under a default group in the offline root view group, stores that
        /// view group through SaveViewGroupData and returns the first view. It returns null when
        /// nothing is left to export.
        /// </summary>
        private View GenerateViewGroupData(ViewItemBase[] exportedViewItems, string exportPath, Guid selectedViewId, ViewLayoutBase viewLayout, bool forceEmptyViewItems)
        {
            if (exportedViewItems == null || exportedViewItems.Length == 0)
            {
                return null;
            }

            //1. Find Views for offline view items

            var offlineViewItems = new List<ViewItemBase>();
            foreach (var viewItem in exportedViewItems)
            {
                // Items that are not offline items, such as live-only content, are left out of the
                // exported views.
                if (viewItem is IOfflineViewItem || (forceEmptyViewItems && viewItem is EmptyViewItem))
                {
                    offlineViewItems.Add(viewItem);
                }
            }

            //1. Return null if no offline items could be found.
            if (offlineViewItems.Count == 0)
            {
                return null;
            }

            var xmlDocument = new XmlDocument();
            // The empty namespace attribute keeps the groups and properties elements out of any
            // namespace. The view group's XML data is this root element.
            xmlDocument.LoadXml("<viewgroup xmlns=\"\"><groups /><properties /></viewgroup>");

            var viewGroups = new List<IViewGroup>();
            IViewGroup viewGroup = new VideoOS.Shared.ServerAPI.BusinessData.ViewGroup();
            viewGroup.ViewGroupData = new VideoOS.Shared.ServerAPI.BusinessData.ViewGroupData();
            viewGroup.ViewGroupData.ViewGroupDataXml = xmlDocument.FirstChild;
            viewGroup.ViewGroupInfo = new VideoOS.Shared.ServerAPI.BusinessData.ViewGroupInfo();
            // The exported project always has one root view group with the offline root id.
            viewGroup.ViewGroupInfo.Id = ViewGroupManager.OfflineRootViewGroupId;
            viewGroup.ViewGroupInfo.ViewGroupType = VideoOS.Shared.ServerAPI.BusinessData.ViewGroupType.Root;
            viewGroups.Add(viewGroup);

            var viewGroupSerializationController = new ViewGroupSerializationController(viewGroups);

            var offlineSerializationData = new OfflineSerializationData();
            offlineSerializationData.ExportDataDirectory = exportPath;
            offlineSerializationData.IsExporting = true;

            var groupName = Strings.ResourceManager.GetString("ExportDefaultViewGroupName", LanguageControl.SelectedLanguage);
            var group = new Group(groupName);

            // The group name comes from the localized resource for the currently selected
            // language.
            var serializedData = new GroupData(group.Id, ViewGroupManager.GetSerializedData(group, offlineSerializationData));
            var view_vgm = viewGroupSerializationController.CreateGroup(viewGroup.ViewGroupInfo.Id, serializedData);

            // The adaptive view is added before the generated views, whenever its plugin is
            // available.
            var adaptiveView = TryGenerateAdaptiveView();
            if (adaptiveView != null)
            {
                AddViewToViewContainerManager(viewGroupSerializationController, offlineSerializationData, group, adaptiveView);
            }

            // Integer division gives the number of 25-item views. For example, 25 items give 1
            // view, 26 give 2, and 60 give 3 views holding 25, 25 and 10 items.
            var numberOfViews = (offlineViewItems.Count - 1) / 25 + 1;
            View firstView = null;
            if (numberOfViews > 1)
            {
                for (int viewNum = 0; viewNum < numberOfViews; viewNum++)
                {
                    // With more than one view, each one gets its own automatic layout and the
                    // caller's layout is ignored. Only the first view takes selectedViewId, and
                    // the others keep their own ids.
                    var view = GenerateView(offlineViewItems, viewNum * 25, Math.Min(offlineViewItems.Count - viewNum * 25, 25), viewNum, null);
                    if (firstView == null)
                    {
                        view.Id = selectedViewId;
                        firstView = view;
                    }
                    AddViewToViewContainerManager(viewGroupSerializationController, offlineSerializationData, group, view);
                }
            }
            else
            {
                // A single view uses the caller's layout when one is given. GenerateDefaultView
                // relies on this to get its 2x2 layout.
                var view = GenerateView(offlineViewItems, 0, offlineViewItems.Count, 0, viewLayout);

                view.Id = selectedViewId;
                firstView = view;
                AddViewToViewContainerManager(viewGroupSerializationController, offlineSerializationData, group, view);
            }

            // SaveViewGroupData raises the dirty flag whenever the serialized result differs from
            // what is cached.
            SaveViewGroupData(view_vgm);

            return firstView;
        }

        /// <summary>
        /// Builds a one-item view with a custom layout that is not offered for new views, holding a
        /// PlatformViewItem for the adaptive plugin. It returns null when the plugin definition is
        /// absent. Every view it makes has the same fixed id.
        /// </summary>
        [CanBeNull]
        private static View TryGenerateAdaptiveView()
        {
            var definition = PluginManager.GetPluginDefinition(AdaptiveViewItemPluginDefinition);
            if (definition == null)
            {
                return null;
            }

            // OnLoad caching reads the whole image at once, so the bitmap does not depend on the
            // pack resource staying open afterwards.
            var viewLayout = new ViewLayoutCustom{IsAllowedForNewViews = false, Source = ViewLayoutBase.ViewLayoutSource.NonServer};
            // The layout's icon is a BitmapSource, so the image is read as a frame (in full, as the converter does).
            var bitmapSource = BitmapFrame.Create(new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Data/ViewLayouts/resources/Adaptive_View.png"), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            var viewLayoutRect = new ViewLayout { Icon = bitmapSource, ViewItems = new List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>() };
            var singleViewItem = new VideoOS.RemoteClient.Data.ViewLayout.ViewItem();
            singleViewItem.Size = new Size(999, 999);
            viewLayoutRect.ViewItems.Add(singleViewItem);

            var viewLayoutGroup = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            var viewLayoutData = new ViewLayoutData(new VideoOSIconBitmapSource {BitmapSource = bitmapSource}, Strings.AdaptiveViewExportViewName, viewLayoutRect, viewLayoutGroup);
            viewLayout.SetLayoutProperties(viewLayoutData);

            // Every adaptive view gets this fixed id, so repeated calls produce views with the
            // same id.
            var chosenView = new View(Strings.AdaptiveViewExportViewName, viewLayout) { Id = _guidAdaptiveViewId };
            var viewItem = new PlatformViewItem(AdaptiveViewItemPluginId);
            // The item is initialized with the view's id and slot 0 before it is placed in that
            // slot. Its configuration is then completed once it is in place.
            viewItem.Initialize(chosenView.Id, 0, false);
            chosenView.ViewItems.ReplaceAt(0, viewItem);
            viewItem.ConfigCompleteInit();

            return chosenView;
        }

        /// <summary>
        /// Serializes each view item and the view itself with the offline settings, then registers
        /// the result under the group through CreateView.
        /// </summary>
        private static void AddViewToViewContainerManager(ViewGroupSerializationController vcm, OfflineSerializationData offlineSerializationData, Group group, View view)
        {
            var viewItemsData = new List<ViewItemData>();

            foreach (ViewItemBase viewItem in view.ViewItems)
            {
                var viewItemData = new ViewItemData(viewItem.Id, ViewGroupManager.GetSerializedData(viewItem, offlineSerializationData));
                viewItemsData.Add(viewItemData);
            }

            var viewData = new ViewData(view.Id, ViewGroupManager.GetSerializedData(view, offlineSerializationData), viewItemsData);
            vcm.CreateView(group.Id, viewData);
        }

        /// <summary>
        /// Places the given range of items into a new view named with the default view name and a
        /// one-based number. When no layout is given, it picks a square grid from the item count.
        /// </summary>
        private static View GenerateView(List<ViewItemBase> exportedViewItems, int offset, int length, int viewNumber, ViewLayoutBase viewLayout)
        {
            if (viewLayout == null)
            {
                // The grid side is the rounded-up square root of the count. For example, 5 items
                // give side 3 and a 3x3 layout, 16 give 4x4, and 17 to 25 give 5x5.
                var resultWidth = (int)Math.Ceiling(Math.Sqrt(length));
                if (length == 1)
                {
                    resultWidth = 1;
                }
                // Callers in this class pass at most 25 items, so in practice the
                // DynamicViewLayout branch is reached only for counts the square layouts do not
                // cover.
                switch (resultWidth)
                {
                    case 1:
                        viewLayout = new ViewLayout1x1();
                        break;
                    case 2:
                        viewLayout = new ViewLayout2x2();
                        break;
                    case 3:
                        viewLayout = new ViewLayout3x3();
                        break;
                    case 4:
                        viewLayout = new ViewLayout4x4();
                        break;
                    case 5:
                        viewLayout = new ViewLayout5x5();
                        break;
                    default:
                        viewLayout = new DynamicViewLayout(length);
                        break;
                }
            }

            // The number is viewNumber plus one. For example, the third view of an export is the
            // default name followed by "3".
            var viewName = string.Format(CultureInfo.InvariantCulture, "{0} {1}", Strings.ExportDefaultViewName, viewNumber + 1);
            var view = new View(viewName, viewLayout);

            int viewItemNum = 0;
            for (int num = offset; num < offset + length; num++)
            {
                ViewItemBase exportedViewItem = exportedViewItems[num];
                // Items fill the layout's slots in order starting from 0. ReplaceAt puts each item
                // at its own position in the slot list.
                view.ViewItems.ReplaceAt(viewItemNum, exportedViewItem);
                viewItemNum++;
            }
            return view;
        }

        /// <summary>
        /// Salt used for the project password and the source passwords. It is the salt Guid's
        /// string form followed by a source count taken from the offline recorders, and that count
        /// is 0 when no system information is loaded.
        /// </summary>
        private string SaltString
        {
            get
            {
                var saltString = _saltGuid.ToString();
                int sourceCount = 0;
                if (_systemInformation != null && _systemInformation.Recorders != null)
                {
                    foreach (var recorder in _systemInformation.Recorders)
                    {
                        var offlineRecorder = recorder as OfflineRecorderInfo;

                        if (offlineRecorder != null && offlineRecorder.OfflineSources != null)
                        {
                            sourceCount = offlineRecorder.OfflineSources.Length;
                        }
                    }
                }
                // The count is formatted with the invariant culture so that the salt does not
                // change with the user's regional settings.
                saltString += sourceCount.ToString(CultureInfo.InvariantCulture);
                return saltString;
            }
        }

        /// <summary>
        /// Only a new, unsaved project gets an adaptive view added here.
        /// </summary>
        public void GenerateOfflineAdaptiveView()
        {
            if (_projectFileName == string.Empty)
            {
                GenerateAdaptiveViewOnNewProject();
            }
        }

        /// <summary>
        /// Generates an adaptive view on a new project.
        /// </summary>
        private void GenerateAdaptiveViewOnNewProject()
        {
            // Rebuilds the offline root view group from its current cached XML, adds the adaptive
            // view to the existing default export group, and tells the controller the group has
            // changed.
            var viewGroups = new List<IViewGroup>();
            var vgGroup = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroup(ViewGroupManager.OfflineRootViewGroupId);
            var viewGroup = new VideoOS.Shared.ServerAPI.BusinessData.ViewGroup()
            {
                ViewGroupData = new VideoOS.Shared.ServerAPI.BusinessData.ViewGroupData()
                {
                    DataVersion = vgGroup.DataVersion,
                    ViewGroupDataXml = LoadViewGroupData(vgGroup.Id)
                },
                ViewGroupInfo = new VideoOS.Shared.ServerAPI.BusinessData.ViewGroupInfo()
                {
                    Id = vgGroup.Id,
                    Name = vgGroup.DisplayName,
                    ViewGroupType = VideoOS.Shared.ServerAPI.BusinessData.ViewGroupType.Root,
                    ReadOnly = vgGroup.ReadOnly
                }
            };

            viewGroups.Add(viewGroup);
            var viewGroupSerializationController = new ViewGroupSerializationController(viewGroups);

            var offlineSerializationData = new OfflineSerializationData();
            offlineSerializationData.ExportDataDirectory = string.Empty;
            offlineSerializationData.IsExporting = true;

            // This depends on a group with the localized default export name already existing in
            // the offline root group; otherwise First throws.
            var group = vgGroup.Groups.OfType<Group>().First(x => x.DisplayName == Strings.ExportDefaultViewGroupName);
            var adaptiveView = TryGenerateAdaptiveView();
            if (adaptiveView != null)
            {
                AddViewToViewContainerManager(viewGroupSerializationController, offlineSerializationData, group, adaptiveView);
                // The view is serialized into the new root view group and also added to the live
                // group's views, so the controller sees it without reloading.
                group.Views.Add(adaptiveView);
            }

            _controllerManager.ApplicationController.ViewGroupModified(new ViewGroupEventArgs(vgGroup));
        }

        protected virtual void OnProjectLoaded(ProjectLoadedEventArgs e)
        {
            // The handler is copied to a local variable, so the null check and the call use the
            // same delegate.
            var handler = ProjectLoaded;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Refreshes the baseline first, creating default system information when none has been
        /// loaded. It then lets OfflineConfigurationUtil validate the configuration, which may
        /// replace it through ref, and returns it.
        /// </summary>
        public IConfigurationInfo LoadSystemInformation()
        {
            UpdateSystemInformationCache();
            OfflineConfigurationUtil.ValidateOfflineConfiguration(ref _systemInformation);
            return _systemInformation;
        }

        /// <summary>
        /// Creates default system information when none exists. In both branches it re-serializes
        /// the system information as the baseline that MajorUnsavedChanges compares against, using
        /// the current password and salt.
        /// </summary>
        internal void UpdateSystemInformationCache()
        {
            if (_systemInformation == null)
            {
                _systemInformation = OfflineConfigurationUtil.CreateSystemInformation();
                var offlineEncryptionHelper = new OfflineEncryptionHelper(ProjectPassword, SaltString);
                _systemInformationXmlDocument = ServerConfigToXml(_systemInformation, offlineEncryptionHelper);
            }
            else
            {
                var offlineEncryptionHelper = new OfflineEncryptionHelper(ProjectPassword, SaltString);
                _systemInformationXmlDocument = ServerConfigToXml(_systemInformation, offlineEncryptionHelper);
            }
        }

        public XmlDocument LoadApplicationSettings()
        {
            return _applicationSettingsXmlDocument;
        }

        /// <summary>
        /// Always returns true. The first assignment never marks the project dirty. Only replacing
        /// an existing document with different text does.
        /// </summary>
        public bool SaveApplicationSettings(XmlDocument settingsXmlDocument)
        {
            StripXmlDeclaration(settingsXmlDocument);
            if (_applicationSettingsXmlDocument != null && (string.Compare(settingsXmlDocument.OuterXml.ToString(), _applicationSettingsXmlDocument.OuterXml.ToString()) == 0))
            {
                return true;
            }

            if (_applicationSettingsXmlDocument != null)
            {
                _majorUnsavedChangesInProjectFile = true;
            }

            _applicationSettingsXmlDocument = settingsXmlDocument;
            return true;
        }

        /// <summary>
        /// Caches telemetry settings whenever their text differs, but never marks the project
        /// dirty. A telemetry change alone therefore does not prompt the user to save.
        /// </summary>
        public bool SaveEnvironmentSettings(XmlDocument environmentSettingsXmlDocument)
        {
            StripXmlDeclaration(environmentSettingsXmlDocument);
            if (_telemetryEnvironmentXmlDocument != null && (string.Compare(environmentSettingsXmlDocument.OuterXml, _telemetryEnvironmentXmlDocument.OuterXml, false, CultureInfo.InvariantCulture) == 0))
            {
                return true;
            }

            _telemetryEnvironmentXmlDocument = environmentSettingsXmlDocument;
            return true;
        }

        public XmlDocument LoadUserSettings30()
        {
            return _userSettings30XmlDocument;
        }

        /// <summary>
        /// Unlike application settings, the first assignment here also marks the project dirty when
        /// nothing was cached before.
        /// </summary>
        public bool SaveUserSettings30(XmlDocument userSettings30XmlDocument)
        {
            StripXmlDeclaration(userSettings30XmlDocument);
            if (_userSettings30XmlDocument != null && (string.Compare(userSettings30XmlDocument.OuterXml.ToString(), _userSettings30XmlDocument.OuterXml.ToString()) == 0))
            {
                return true;
            }

            _userSettings30XmlDocument = userSettings30XmlDocument;
            _majorUnsavedChangesInProjectFile = true;
            return true;
        }

        public XmlDocument LoadMigrateLegacyMapSettings()
        {
            return _addLegacyMapSettingsXmlDocument;
        }

        /// <summary>
        /// Same rules as SaveUserSettings30, applied to the legacy map migration section.
        /// </summary>
        public bool SaveMigrateLegacyMapSettings(XmlDocument addLegacyMapSettingsXmlDocument)
        {
            StripXmlDeclaration(addLegacyMapSettingsXmlDocument);
            if (_addLegacyMapSettingsXmlDocument != null && (string.Compare(addLegacyMapSettingsXmlDocument.OuterXml.ToString(), _addLegacyMapSettingsXmlDocument.OuterXml.ToString()) == 0))
            {
                return true;
            }

            _addLegacyMapSettingsXmlDocument = addLegacyMapSettingsXmlDocument;
            _majorUnsavedChangesInProjectFile = true;
            return true;
        }

        /// <summary>
        /// Reads a form's position from the project file on disk the first time it is asked for,
        /// then caches it. A form with no stored position is cached as null, so the file is not
        /// read again for it.
        /// </summary>
        public XmlDocument LoadPositioning(string formName, string folder)
        {
            if (_positioningXmlDocuments != null)
            {
                if (!_positioningXmlDocuments.ContainsKey(formName))
                {
                    try
                    {
                        var projectFileXmlDocument = new XmlDocument();
                        projectFileXmlDocument.Load(_projectFileName);
                        var nodeName = string.Format(CultureInfo.InvariantCulture, _xmlPositioningElementName, formName);
                        // The path is relative to the document, ProjectFile/FormPosition, so only
                        // position elements that are direct children of the root are found.
                        var versionNode = projectFileXmlDocument.SelectSingleNode(_xmlProjectFileStartElementName + "/" + nodeName);
                        if (versionNode != null)
                        {
                            var xmlNode = versionNode.SelectSingleNode("dialog");
                            if (xmlNode != null)
                            {
                                _positioningXmlDocuments[formName] = CreateXmlDocument(xmlNode);
                            }
                            else
                            {
                                _positioningXmlDocuments[formName] = null;
                            }
                        }
                        else
                        {
                            _positioningXmlDocuments[formName] = null;
                        }
                    }
                    catch
                    {
                        // On a read failure nothing is cached, so the next call for this form
                        // tries the file again.
                        return null;
                    }
                }

                return _positioningXmlDocuments[formName];
            }
            return null;
        }

        /// <summary>
        /// Caches the position whenever its text differs from the cached one. Saving again writes
        /// it as a FormPosition section.
        /// </summary>
        public bool SavePositioning(string formName, string folder, XmlDocument positioningXmlDocument)
        {
            StripXmlDeclaration(positioningXmlDocument);
            if ((_positioningXmlDocuments.ContainsKey(formName)) && (_positioningXmlDocuments[formName] != null) && (string.Compare(positioningXmlDocument.OuterXml.ToString(), _positioningXmlDocuments[formName].OuterXml.ToString()) == 0))
            {
                return true;
            }

            _positioningXmlDocuments[formName] = positioningXmlDocument;
            // NOTE: Not setting major changed to true since we do not want to ask for save just to remember the window position.
            return true;
        }

        public void ClearAllPositionings(string folder)
        {
            // Not used in offline mode.
        }

        public void ResetPositioning(string formName, string folder)
        {
            // Not used in offline mode.
        }
    }
}
