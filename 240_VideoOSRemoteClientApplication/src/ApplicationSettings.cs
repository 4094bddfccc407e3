/*
 * Keeps the client's application settings (language, theme, flow direction, logging flag and smart
 * map keep state) in static fields and stores them through a replaceable IFileManager. Until Init
 * supplies a real manager, DummyFileManaged answers every load with an empty document and throws
 * on every save. SaveSettings swallows that exception, so setters change only memory. Init stores
 * the manager, reads every value back through ExtractOption and then raises InitializedEvent. Each
 * setter writes the whole document again through GenerateSettings, which builds it from the
 * in-memory fields and not from the file.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.IO;
using System.Text;
using VideoOS.Common.Interfaces;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Managers.FileManagers;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;

namespace VideoOS.RemoteClient.Application
{
    /// <summary>
    /// Helper class for loading/saving application settings to an external file.
    /// </summary>
    public class ApplicationSettings
    {
        /// <summary>
        /// Defaults used until LoadSettings runs; Dark matches the fallback in ExtractTheme.
        /// </summary>
        private static string _applicationLanguage = "";

        private static string _applicationTheme = "Dark";

        private static string _applicationFlowDirectionOption = "";

        private static bool _applicationLoggingEnabled = false;

        /// <summary>
        /// The first member of the enum, which ExtractSmartMapKeepState also falls back to.
        /// </summary>
        private static OptionGisMapKeepState _applicationSmartMapKeepState =
            default(OptionGisMapKeepState);

        /// <summary>
        /// <see cref="IFileManager"/> used when loading and saving aplication settings.
        /// </summary>
        [NotNull]
        public static IFileManager FileManager = new DummyFileManaged();

        /// <summary>
        /// Initialized event
        /// </summary>
        public static event EventHandler InitializedEvent;

        /// <summary>
        /// Keeps FileManager from being null before Init. Loads return one shared empty
        /// XmlDocument, whose XPath queries find nothing, and every save or positioning change
        /// throws NotSupportedException.
        /// </summary>
        private class DummyFileManaged : IFileManager
        {
            private static XmlDocument _emptyDoc = new XmlDocument();

            /// <inheritdoc/>
            public XmlDocument LoadApplicationSettings()
            {
                // Every caller gets the same instance, so a caller that adds nodes to it changes
                // what later loads return.
                return _emptyDoc;
            }

            /// <inheritdoc/>
            public bool SaveApplicationSettings(XmlDocument applicationSettingsXmlDocument)
            {
                throw new NotSupportedException("Not supported by DummyFileManaged.");
            }

            /// <inheritdoc/>
            public XmlDocument LoadUserSettings30()
            {
                return _emptyDoc;
            }

            /// <inheritdoc/>
            public bool SaveUserSettings30(XmlDocument userSettingsXmlDocument)
            {
                throw new NotSupportedException("Not supported by DummyFileManaged.");
            }

            /// <inheritdoc/>
            public XmlDocument LoadMigrateLegacyMapSettings()
            {
                return _emptyDoc;
            }

            /// <inheritdoc/>
            public bool SaveMigrateLegacyMapSettings(XmlDocument addLegacyMapSettingsXmlDocument)
            {
                throw new NotSupportedException("Not supported by DummyFileManaged.");
            }

            /// <inheritdoc/>
            public XmlDocument LoadPositioning(string formName, string settingsFolder)
            {
                return _emptyDoc;
            }

            /// <inheritdoc/>
            public bool SavePositioning(string formName, string settingsFolder, XmlDocument settingsXmlDocument)
            {
                throw new NotSupportedException("Not supported by DummyFileManaged.");
            }

            /// <inheritdoc/>
            public void ClearAllPositionings(string settingsFolder)
            {
                throw new NotSupportedException("Not supported by DummyFileManaged.");
            }

            /// <inheritdoc/>
            public void ResetPositioning(string formName, string settingsFolder)
            {
                throw new NotSupportedException("Not supported by DummyFileManaged.");
            }
        }

        /// <summary>
        /// Initializes this class. This must be done before using any other method
        /// </summary>
        /// <param name="fileManager"><see cref="IFileManager"/> to use in when loading and saving settings.</param>
        public static void Init(IFileManager fileManager)
        {
            // A null manager is rejected before anything is replaced, so a failed call keeps the
            // previous FileManager.
            if (fileManager == null)
            {
                throw new ArgumentNullException("fileManager");
            }

            FileManager = fileManager;

            // Loads after the assignment so the values come from the new manager.
            LoadSettings();

            // Raised with a null sender and null arguments, after the values are loaded, so
            // handlers see the new settings.
            if (InitializedEvent != null)
                InitializedEvent(null, null);
        }

        /// <summary>
        /// Load settings from an external file
        /// </summary>
        protected static void LoadSettings()
        {
            // Each value below calls LoadApplicationSettings again through ExtractOption, so one
            // LoadSettings asks the manager five times.
            _applicationLanguage = SettingsFileLanguage;

            _applicationTheme = ExtractTheme();

            _applicationFlowDirectionOption = ExtractOption("/applicationsettings/flowdirection", "");

            // Convert.ToBoolean accepts true or false in any case, such as the True that
            // GenerateSettings writes. Other text throws FormatException, which reaches the caller
            // of Init.
            _applicationLoggingEnabled = Convert.ToBoolean(ExtractOption("/applicationsettings/loggingenabled", "false"),
                CultureInfo.InvariantCulture);

            _applicationSmartMapKeepState = ExtractSmartMapKeepState();
        }

        /// <summary>
        /// save settings to xml
        /// </summary>
        public static void SaveSettings()
        {
            // Every exception is swallowed, including NotSupportedException from DummyFileManaged,
            // so a failed save leaves only the in-memory value changed.
            try
            {
                var doc = GenerateSettings();
                FileManager.SaveApplicationSettings(doc);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Generates settings in an <see cref="XmlDocument"/>
        /// </summary>
        protected static XmlDocument GenerateSettings()
        {
            var doc = new XmlDocument();

            using (var ms = new MemoryStream())
            {
                // WriteStartDocument(true) adds standalone="yes" to the XML declaration.
                var xtw = new XmlTextWriter(ms, Encoding.UTF8);
                xtw.WriteStartDocument(true);
                xtw.WriteStartElement("applicationsettings");
                xtw.WriteElementString("applanguage", _applicationLanguage);
                xtw.WriteElementString("theme", _applicationTheme);
                xtw.WriteElementString("flowdirection", _applicationFlowDirectionOption);
                // bool.ToString writes True or False, which Convert.ToBoolean reads back
                // regardless of case.
                xtw.WriteElementString("loggingenabled", _applicationLoggingEnabled.ToString());
                // Writes the enum member name, which ExtractSmartMapKeepState parses back ignoring
                // case.
                xtw.WriteElementString("smartmapkeepstate", _applicationSmartMapKeepState.ToString());
                xtw.WriteEndElement();
                xtw.WriteEndDocument();
                xtw.Flush();
                // Rewinds the stream after Flush so doc.Load reads from the start; otherwise Load
                // would find no data left to read.
                ms.Position = 0;
                doc.Load(ms);
                xtw.Close();
            }
            return doc;
        }

        /// <summary>
        /// The language of the application.
        /// </summary>
        public static string ApplicationLanguage
        {
            get { return _applicationLanguage; }
            // Saves on every assignment, even when the value is unchanged, unlike the setters
            // below.
            set
            {
                _applicationLanguage = value;
                SaveSettings();
            }
        }

        /// <summary>
        /// The theme of the application.
        /// </summary>
        public static string ApplicationTheme
        {
            get { return _applicationTheme; }
            set
            {
                _applicationTheme = value;
                SaveSettings();
            }
        }

        /// <summary>
        /// FlowDirection option - empty, RightToLeft or LeftToRight
        /// </summary>
        public static string FlowDirectionOption
        {
            get { return _applicationFlowDirectionOption; }
            set
            {
                // An unchanged value returns early, so no save happens.
                if (value == _applicationFlowDirectionOption)
                    return;
                _applicationFlowDirectionOption = value;
                SaveSettings();
            }
        }

        /// <summary>
        /// Enables the log on in the client
        /// </summary>
        public static bool LoggingEnabled
        {
            get => _applicationLoggingEnabled;
            set
            {
                if (value == _applicationLoggingEnabled)
                    return;
                _applicationLoggingEnabled = value;
                SaveSettings();
            }
        }

        /// <summary>
        /// How the smart map keeps its last position.
        /// </summary>
        public static OptionGisMapKeepState SmartMapKeepState
        {
            get => _applicationSmartMapKeepState;
            set
            {
                if (value == _applicationSmartMapKeepState)
                    return;
                _applicationSmartMapKeepState = value;
                SaveSettings();
            }
        }

        /// <summary>
        /// The language specified in the config file.
        /// </summary>
        public static string SettingsFileLanguage
        {
            // Reads the stored document on each call instead of returning _applicationLanguage, so
            // it shows what FileManager holds; it is empty when the node is missing.
            get { return ExtractOption("/applicationsettings/applanguage", String.Empty); }
        }

        /// <summary>
        /// Returns the inner text of the node at xpath, or fallbackValue when the manager returns
        /// null, the node is missing or the XPath is invalid. An element that is present but empty
        /// returns an empty string, not the fallback; e.g. &lt;theme/&gt; gives "" as the theme.
        /// </summary>
        private static string ExtractOption(string xpath, string fallbackValue)
        {
            var doc = FileManager.LoadApplicationSettings();

            if (doc == null)
                return fallbackValue;
            try
            {
                var node = doc.SelectSingleNode(xpath);
                if (node != null)
                    return node.InnerText;
            }
            catch (XPathException)
            {
            }
            return fallbackValue;
        }

        /// <summary>
        /// extract the theme
        /// </summary>
        public static string ExtractTheme()
        {
            // With no theme element, as under DummyFileManaged, the result is Dark.
            return ExtractOption("/applicationsettings/theme", "Dark");
        }

        /// <summary>
        /// Get the complete settings xml document
        /// </summary>
        /// <returns></returns>
        public static XmlDocument ExportApplicationSettings()
        {
            // Built from the current static fields and not reread from the file, so in-memory
            // values that failed to save are included.
            var doc = new XmlDocument();
            doc = GenerateSettings();
            return doc;
        }

        /// <summary>
        /// Enum.TryParse also accepts numeric strings, so IsDefined is needed: a stored 7 that
        /// names no member falls back to the default instead of giving an undefined value. A
        /// missing node yields the default's name and so the default.
        /// </summary>
        private static OptionGisMapKeepState ExtractSmartMapKeepState()
        {
            var value = ExtractOption("/applicationsettings/smartmapkeepstate", default(OptionGisMapKeepState).ToString());
            return Enum.TryParse(value, true, out OptionGisMapKeepState result) &&
                   Enum.IsDefined(typeof(OptionGisMapKeepState), result)
                ? result
                : default;
        }
    }
}
