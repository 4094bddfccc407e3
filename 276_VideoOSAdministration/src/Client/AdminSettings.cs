/*
 * Holds the client's per-user settings: the install, add-in and per-user data folders, the UI
 * language, the supported languages, and the files that store dock layouts. The UI language is
 * resolved once and cached. The order is the current-user registry value, then the installation
 * config, then en-US, and a value taken from a fallback is written back to the registry for the
 * next start. Supported cultures are read from the first line of a comma-separated file beside the
 * entry assembly and cached per instance. Dock layouts are saved as binary .dck files under a
 * per-version folder, in a subfolder named after the current UI culture. Save and load build the
 * same path, and ResetUISettings deletes those files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

using Infragistics.Win.UltraWinDock;
using Microsoft.Win32;

using VideoOS.Administration.Client.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Provides access to MES UI application settings
    /// </summary>
    public class AdminSettings
    {
        #region Private fields

        /// <summary>
        /// Filename that lists all languages that Administration Client client should support
        /// </summary>
        const string SUPPORTED_CULTURES_FILENAME = "Languages.csv";

        /// <summary>
        /// Extension used to store UI settings
        /// </summary>
        const string DOCKSETTINGS_EXTENSION = ".dck";

        /// <summary>
        /// Cached resolved culture name. Empty means not yet resolved, so the next read of
        /// CurrentCultureSpecName goes back to the registry and its fallbacks.
        /// </summary>
        string _cultureSpecName = string.Empty;

        /// <summary>
        /// Name to use as registery key when storing user language preference
        /// </summary>
        const string LANGUAGE_REGISTRY_VALUE_NAME = "Language";

        /// <summary>
        /// Default language setting (if registry or Admin.config is NOT available)
        /// </summary>
        const string DEFAULT_LANGUAGE_SETTING = "en-US";

        /// <summary>
        /// Filename to load supported languages from
        /// </summary>
        string _supportedlanguageCSVFilename;

        /// <summary>
        /// Cultures supported by the application
        /// </summary>
        SortedList<string, CultureInfo> _supportedLanguages;

        /// <summary>
        /// Folder for storing user settings on local machine
        /// </summary>
        static string _localUserSettingsFolder;

        #endregion Private fields

        /// <summary>
        /// Settings for the privacy mask editor
        /// </summary>
        public MaskEditorUISettings PrivacyMaskEditorSettings { get; } = new MaskEditorUISettings();

        /// <summary>
        /// Constructor: Initializes default settings
        /// </summary>
        public AdminSettings()
        {
            // Uses the entry assembly's folder, so the path points at the running executable even
            // when this class lives in a library elsewhere.
            InstallationFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            // Only the path is stored here; the file is read lazily on the first access to
            // SupportedCultures.
            _supportedlanguageCSVFilename = Path.Combine(InstallationFolder, SUPPORTED_CULTURES_FILENAME);
        }


        /// <summary>
        /// Get the html folder.
        /// </summary>
        public string HtmlFolder
        {
            get { return Path.Combine(InstallationFolder, "Html"); }
        }

        /// <summary>
        /// Get the AddIn folder.
        /// </summary>
        public string AddInFolder
        {
            get
            {
                // Uses the executing assembly, not the entry assembly used for InstallationFolder,
                // so the two folders can differ.
                string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string addInfolder;
                // FOR FACTORY test:
                // Debug and Release is a build situation - not installed, so setting local AddIn folder instead.
                if (folder.EndsWith(@"debug", StringComparison.OrdinalIgnoreCase) || folder.EndsWith(@"release", StringComparison.OrdinalIgnoreCase))
                {
                    // For a build output folder, this climbs four levels and enters the sibling
                    // add-in project folder. The build-relative suffix is then added back below
                    // it.
                    addInfolder = Path.GetFullPath(folder + @"\..\..\..\..\VideoOS.Administration.Addin");
                    // Suffix is the part of the path below three levels up. For example,
                    // C:\src\A\B\bin\Debug has C:\src\A three levels up, which is 8 characters
                    // plus 1 for the separator, leaving "B\bin\Debug". The result is then
                    // C:\src\VideoOS.Administration.Addin\B\bin\Debug.
                    string suffix = folder.Remove(0, Path.GetFullPath(Path.Combine(folder, @"..\..\..")).Length + 1);
                    addInfolder = Path.GetFullPath(Path.Combine(addInfolder, suffix));
                }
                else
                {
                    // For an installed layout, add-ins are expected in the same folder as this
                    // assembly.
                    addInfolder = folder;
                }

                return addInfolder;
            }
        }

        /// <summary>
        /// LocalUserSettingsFolder returns a path to where the we can store useful information for this user
        /// Will have a different value depending on version of OS (XP, Windows 7 and above)
        /// </summary>
        public static string LocalUserSettingsFolder
        {
            get
            {
                // Computed once per process and held in a static field, so every AdminSettings
                // instance shares the same path.
                if (_localUserSettingsFolder == null)
                {
                    _localUserSettingsFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    _localUserSettingsFolder = Path.Combine(_localUserSettingsFolder, OemResources.Instance.App.CompanyName, OemResources.Instance.Manager.DefaultInstallDirectory);
                }
                // Existence is checked on every access, so a folder deleted while the client runs
                // is created again before the path is returned.
                if (!Directory.Exists(_localUserSettingsFolder))
                {
                    Directory.CreateDirectory(_localUserSettingsFolder);
                }
                return _localUserSettingsFolder;
            }
        }

        /// <summary>
        /// LocalUserUISettingsFolder returns a path to where the we can store UI settings for this user
        /// Will have a different value depending on version of OS (XP, Windows 7, Vista)
        /// </summary>
        public static string LocalUserUISettingsFolder
        {
            get
            {
                // The folder name carries the UI compatibility number in invariant format, e.g. 3
                // gives "v3". Layouts saved under another number are simply not found and never
                // loaded.
                string uiSettingsFolder = Path.Combine(LocalUserSettingsFolder, "v" + AdminConfig.UICompatibilityNumber.ToString(CultureInfo.InvariantCulture));
                if (!Directory.Exists(uiSettingsFolder))
                {
                    Directory.CreateDirectory(uiSettingsFolder);
                }
                return uiSettingsFolder;
            }
        }

        /// <summary>
        /// Local path to where we can store user information not available to other users
        /// </summary>
        public static string LocalApplicationDataFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), OemResources.Instance.App.CompanyName, OemResources.Instance.Manager.DefaultInstallDirectory);

        /// <summary>
        /// Local path to where we can store shared (between users) files
        /// </summary>
        public static string CommonApplicationDataFolder => Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), OemResources.Instance.App.CompanyName), OemResources.Instance.Manager.DefaultInstallDirectory);


        /// <summary>
        /// The folder where the application is installed
        /// </summary>
        public string InstallationFolder { get; }

        /// <summary>
        /// Reset (delete) UI settings stored on local machine
        /// </summary>
        public void ResetUISettings()
        {
            try
            {
                // Reading LocalUserUISettingsFolder creates the folder if it is missing, so the
                // listing below always has a folder to enumerate.
                DirectoryInfo dirInfo = new DirectoryInfo(LocalUserUISettingsFolder);
                DeleteAllDockSettingsFiles(dirInfo);
                // Only the version folder and its direct subfolders are cleared. These match the
                // per-culture folders that SaveUISettings creates. Deeper folders and non-.dck
                // files stay.
                DirectoryInfo[] subFolders = dirInfo.GetDirectories();
                foreach (DirectoryInfo di in subFolders)
                {
                    DeleteAllDockSettingsFiles(di);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Not recursive: deletes only *.dck files directly in the given folder. An IO error stops
        /// the whole reset through the caller's catch, and any remaining files stay in place.
        /// </summary>
        private static void DeleteAllDockSettingsFiles(DirectoryInfo dirInfo)
        {
            FileInfo[] fileInfos = dirInfo.GetFiles("*" + DOCKSETTINGS_EXTENSION);
            foreach (FileInfo fi in fileInfos)
            {
                File.Delete(fi.FullName);
            }
        }

        /// <summary>
        /// Save UI settings managed by Infragistics DockManager on local machine
        /// </summary>
        /// <param name="dockManager">Infragistics DockManager that has been used to layout the UI at runtime</param>
        /// <param name="fileName">Name of file containing the dock manager layout information</param>
        public void SaveUISettings(UltraDockManager dockManager, string fileName)
        {
            // The extension is appended before anything else, e.g. "Main" becomes "Main.dck". This
            // matches the name LoadUISettings builds.
            fileName += DOCKSETTINGS_EXTENSION;
            try
            {
                if (dockManager == null)
                {
                    throw new ArgumentNullException("dockManager");
                }

                // Layouts are kept per UI language, e.g. under "da-DK", so switching language
                // shows that language's own saved layout.
                string currentUICulture = Thread.CurrentThread.CurrentUICulture.Name;
                Directory.CreateDirectory(Path.Combine(LocalUserUISettingsFolder, currentUICulture));
                // Any failure is swallowed by the empty catch, including the null check above, so
                // callers get no signal that the layout was not saved.
                dockManager.SaveAsBinary(Path.Combine(LocalUserUISettingsFolder, currentUICulture, fileName));
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Load UI settings managed by Infragistics DockManager from local machine
        /// </summary>
        /// <param name="dockManager">Infragistics DockManager that has been used to layout the UI at runtime</param>
        /// <param name="fileName">Name of file containing the dock manager layout information</param>
        /// <returns>True for success, False otherwise</returns>
        public bool LoadUISettings(UltraDockManager dockManager, string fileName)
        {
            fileName += DOCKSETTINGS_EXTENSION;
            try
            {
                string currentUICulture = Thread.CurrentThread.CurrentUICulture.Name;

                // Must match the path SaveUISettings writes: version folder, then culture name,
                // then file name with .dck.
                string settingsFile = Path.Combine(LocalUserUISettingsFolder, currentUICulture, fileName);
                // A missing file returns false without touching the dock manager, so the caller
                // keeps its default layout.
                if (File.Exists(settingsFile))
                {
                    if (dockManager == null)
                    {
                        throw new ArgumentNullException("dockManager");
                    }

                    dockManager.LoadFromBinary(settingsFile);
                    return true;
                }
            }
            catch (Exception) { }

            // Reached when no saved file exists or when loading threw, including for a null
            // dockManager while a file exists.
            return false;
        }

        /// <summary>
        /// The culture name that the logs show their texts in (080's log screens set it to the UI
        /// language when it is first read).
        /// </summary>
        public string LanguageNameShowLogIn { get; set; }

        /// <summary>
        /// Get/Set current culture to support current UI language
        /// </summary>
        public string CurrentCultureSpecName
        {
            get
            {
                // Null or empty triggers resolution. The setter can store an empty value, which is
                // resolved again on the next read.
                if (string.IsNullOrEmpty(_cultureSpecName))
                {
                    // Read from registry
                    string preferredLanguage = CurrentCultureSpecNameInRegistry;

                    // If no entry in registry - read language from installation configuration file (Admin.config)
                    if (string.IsNullOrEmpty(preferredLanguage))
                    {
                        // Second source, used only when the registry holds no value.
                        preferredLanguage = AdminConfig.InstalledLanguage;

                        // If no entry in registry OR Admin.config, default to 'en'
                        if (string.IsNullOrEmpty(preferredLanguage))
                        {
                            preferredLanguage = DEFAULT_LANGUAGE_SETTING;
                        }
                        // and set in registry
                        CurrentCultureSpecNameInRegistry = preferredLanguage;
                    }
                    // The cached value is the Name of the culture CultureHelper returns, not the
                    // raw string read. A value read from the registry itself is not written back
                    // here.
                    _cultureSpecName = CultureHelper.GetCultureInfoOrDefaultByName(preferredLanguage).Name;
                }
                return _cultureSpecName;
            }
            set
            {
                // The registry is written first. A null value throws in the registry setter before
                // the cache or the event is touched.
                CurrentCultureSpecNameInRegistry = value;
                _cultureSpecName = value;
                // Raised after both registry and cache hold the new value, so handlers that read
                // CurrentCultureSpecName see it.
                OnCurrentCultureSpecNameChanged();
            }
        }

        private static string CurrentCultureSpecNameInRegistry
        {
            // Use registry to store individual users preferred culture
            get
            {
                // Registry.GetValue returns null for a missing key and the given default for a
                // missing value. The "as string" cast turns non-string data into null, and ??
                // makes every such case an empty string.
                return Registry.GetValue(OemResources.Instance.Manager.CurrentUserApplicationRegistryPath, LANGUAGE_REGISTRY_VALUE_NAME, string.Empty) as string ?? string.Empty;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                // Stored as a string value under the current-user application path;
                // Registry.SetValue creates the key if it does not exist.
                Registry.SetValue(OemResources.Instance.Manager.CurrentUserApplicationRegistryPath, LANGUAGE_REGISTRY_VALUE_NAME, value, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Get the Cultures preferred by the user / workstation policy
        /// </summary>
        public CultureInfo[] SupportedCultures
        {
            get
            {
                // Loaded once per instance. Later calls reuse the list even if the file changes on
                // disk.
                if (_supportedLanguages == null)
                {
                    _supportedLanguages = new SortedList<string, CultureInfo>();
                    string[] cultureSpecNames = ReadCSV(_supportedlanguageCSVFilename);
                    foreach (string cultureSpecName in cultureSpecNames)
                    {
                        // Empty entries, for example from a trailing comma, are skipped.
                        if (!string.IsNullOrEmpty(cultureSpecName))
                        {
                            try
                            {
                                CultureInfo ci = CultureHelper.GetCultureInfoByName(cultureSpecName);
                                // Keyed by the culture's canonical Name, so duplicates in the file
                                // collapse to one entry. The SortedList keeps cultures ordered by
                                // name.
                                if (ci != null && !_supportedLanguages.ContainsKey(ci.Name))
                                {
                                    _supportedLanguages.Add(ci.Name, ci);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A name that fails to resolve is traced and skipped, and the
                                // remaining cultures still load.
                                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Error while loading language({0}) settings: {1}", cultureSpecName, ex.Message));
                            }
                        }
                    }
                }
                // A new array is built on every call, so callers cannot change the cached list.
                return new List<CultureInfo>(_supportedLanguages.Values).ToArray();
            }
        }

        /// <summary>
        /// Event that fires when the Language was changed
        /// </summary>
        public event EventHandler<EventArgs> CurrentCultureSpecNameChanged;

        /// <summary>
        /// Fires the <see cref="CurrentCultureSpecNameChanged">CurrentCultureChanged</see> event
        /// </summary>
        protected void OnCurrentCultureSpecNameChanged()
        {
            CurrentCultureSpecNameChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only the first line is used and each entry is trimmed. For example, "en-US, da-DK
        /// ,de-DE" gives "en-US", "da-DK" and "de-DE". An empty file makes First throw, which is
        /// traced, and the empty result is returned.
        /// </summary>
        internal static string[] ReadCSV(string csvFileFullName)
        {
            // Returned unchanged when the file name is null or empty, or when reading the first
            // line fails with anything but OutOfMemoryException.
            string[] result = Array.Empty<string>();

            if (!string.IsNullOrEmpty(csvFileFullName))
            {
                var lines = File.ReadLines(csvFileFullName, Encoding.ASCII);
                try
                {
                    result = lines.First().Split(',').Select(s => s.Trim()).ToArray();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Failed to read CSV file! " + ex.Message);
                }
            }

            return result;
        }
    }
}
