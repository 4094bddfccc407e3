using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;

using Microsoft.Win32;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Controls the available and selected languages.
    /// </summary>
    public class LanguageControl
    {
        /// <summary>
        /// Reserved registry name that forces the specified language.
        /// </summary>
        private static readonly string FORCE_LANGUAGE_REGISTRY_VALUE_NAME = "ForceLanguage";

        /// <summary>
        /// Reserved registry name for the installed language.
        /// </summary>
        private static readonly string INSTALLED_DEFAULT_LANGUAGE_REGISTRY_VALUE_NAME = "DefaultLanguage";

        /// <summary>
        /// Default location for the desktop application registry.
        /// </summary>
        private static readonly string DEFAULT_CLIENT_REGISTRY_LOCATION = @"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\{0}\Installation\";

        /// <summary>
        /// Default name of this application.
        /// </summary>
        private static readonly string DEFAULT_CLIENT_NAME = "SmartClient";

        /// <summary>
        /// The default language.
        /// </summary>
        protected static CultureInfo _defaultLanguageCulture = new CultureInfo("en-US");

        /// <summary>
        /// The selected language (only loaded once).
        /// </summary>
        protected static CultureInfo _selectedLanguageCulture = null;

        /// <summary>
        /// The selected right-to-left option.
        /// </summary>
        protected static FlowDirectionOption? _selectedFlowDirectionOption = null;

        /// <summary>
        /// Built once on first access. en-US is always first, followed by every culture that has
        /// both a folder under the base directory and a matching satellite assembly.
        /// </summary>
        private static readonly Lazy<ReadOnlyCollection<CultureInfo>> _supportedLanguages =
            new(() => new ReadOnlyCollection<CultureInfo>(GetSupportedLanguages()));
        /// <summary>
        /// Returns a list of the supported languages.
        /// </summary>
        public static ReadOnlyCollection<CultureInfo> SupportedLanguages => _supportedLanguages.Value;

        /// <summary>
        /// Returns a list of the supported language.
        /// </summary>
        private static List<CultureInfo> GetSupportedLanguages()
        {
            // Determine the translation (one for each language pack)
            var executingAssembly = Assembly.GetExecutingAssembly();

            // Put the default language in the list
            var cultureInfo = new List<CultureInfo>() { _defaultLanguageCulture };

            // Enumerate the directories found under the base directory
            var directoryEntries = System.IO.Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory);
            // Folder names are lowercased so the match ignores case. For example, a folder "DA-dk"
            // matches culture "da-DK".
            var cultureDirectories = new HashSet<string>();
            foreach (var entry in directoryEntries)
            {
                cultureDirectories.Add(Path.GetFileName(entry).ToLowerInvariant());
            }

            // Search the known cultures for matching directories and determine if they are valid
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                if (cultureDirectories.Contains(culture.Name.ToLowerInvariant()))
                {
                    // A culture whose satellite fails to load is left out instead of failing the
                    // whole list.
                    try
                    {
                        if (VerifyLanguage(executingAssembly, culture))
                            cultureInfo.Add(culture);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Return all acceptable cultures
            return cultureInfo;
        }

        /// <summary>
        /// Returns a culture set by a forced registry key or null if nothing is available.
        /// </summary>
        public static CultureInfo ForcedLanguage
        {
            get
            {
                // Registry.GetValue returns "" when the value is missing and null when the key is
                // missing. The as-string cast also turns non-string values into null, so all three
                // cases return null.
                string registryPath = ApplicationDataPath.BuildApplicationDataRegistryPath(null);
                try
                {
                    object objectFromRegistry = Registry.GetValue(registryPath, FORCE_LANGUAGE_REGISTRY_VALUE_NAME, "");
                    string culture = objectFromRegistry as string;
                    if (!string.IsNullOrEmpty(culture))
                    {
                        // A forced name still goes through LookupLanguage, so a culture without
                        // resources yields null and SelectedLanguage falls through to the next
                        // source.
                        return LookupLanguage(culture);
                    }
                }
                catch (System.Security.SecurityException)
                {
                }
                return null;
            }
        }

        public static FlowDirectionOption SelectedFlowDirectionOption
        {
            get
            {
                // Read once and cached, so later changes to the setting have no effect in this
                // process.
                if (!_selectedFlowDirectionOption.HasValue)
                {
                    _selectedFlowDirectionOption = LookupFlowDirectionOption(ApplicationSettings.FlowDirectionOption);
                }
                return _selectedFlowDirectionOption.Value;
            }
        }

        public static System.Windows.FlowDirection SelectedFlowDirection
        {
            get
            {
                return LanguageControl.ToFlowDirection(SelectedFlowDirectionOption);
            }
        }

        public static System.Windows.FlowDirection ToFlowDirection(FlowDirectionOption option)
        {
            switch (option)
            {
                case FlowDirectionOption.LeftToRight:
                    {
                        return System.Windows.FlowDirection.LeftToRight;
                    }
                case FlowDirectionOption.RightToLeft:
                    {
                        return System.Windows.FlowDirection.RightToLeft;
                    }
                // ObeyCultureInfo follows the selected language. For example, a culture whose
                // TextInfo is right-to-left gives RightToLeft.
                case FlowDirectionOption.ObeyCultureInfo:
                    {
                        return (SelectedLanguage != null && SelectedLanguage.TextInfo.IsRightToLeft) ?
                            System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight;
                    }
                default:
                    {
                        // Reached only for values outside the three named members, such as a cast
                        // integer.
                        throw new ArgumentOutOfRangeException();
                    }
            }
        }

        /// <summary>
        /// The language that the application will start in; otherwise English (US).
        /// </summary>
        protected static CultureInfo InstalledDefaultLanguage
        {
            get
            {
                string name = VideoOS.RemoteClient.Application.Controllers.OemResourceController.Instance.SmartClientRegistryName;
                // With an empty name the key is
                // HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\SmartClient\Installation\.
                string registryPath = string.Format(CultureInfo.InvariantCulture, DEFAULT_CLIENT_REGISTRY_LOCATION, string.IsNullOrEmpty(name) ? DEFAULT_CLIENT_NAME: name);
                try
                {
                    object defaultLanguage = Registry.GetValue(registryPath, INSTALLED_DEFAULT_LANGUAGE_REGISTRY_VALUE_NAME, "");
                    string culture = defaultLanguage as string;
                    return !string.IsNullOrEmpty(culture) ? LookupLanguage(culture) : null;
                }
                catch (System.Security.SecurityException)
                {
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the default language-culture (English en-US)
        /// </summary>
        public static CultureInfo DefaultLanguage
        {
            get
            {
                return _defaultLanguageCulture;
            }
        }

        /// <summary>
        /// Gets the language that was selected by the user when starting the application
        /// </summary>
        public static CultureInfo SelectedLanguage
        {
            get
            {
                // The precedence is forced registry value, configured setting, installed default,
                // then en-US. The first result is cached for all later calls.
                if (_selectedLanguageCulture != null)
                {
                    return _selectedLanguageCulture;
                }
                //Get forced language setting from registry
                CultureInfo selectedLanguage = ForcedLanguage;

                //Get language defined in configuration files
                if (selectedLanguage == null)
                {
                    selectedLanguage = LookupLanguage(ApplicationSettings.ApplicationLanguage);
                }

                // try the installed default language
                if (selectedLanguage == null)
                {
                    // This is the only source that is written back to the settings.
                    selectedLanguage = InstalledDefaultLanguage;
                    if (selectedLanguage != null)
                    {
                        // so we can see this in the info dialog
                        ApplicationSettings.ApplicationLanguage = selectedLanguage.Name;
                    }
                }

                // if no language was found, use the default language
                if (selectedLanguage == null)
                {
                    selectedLanguage = _defaultLanguageCulture;
                }

                // save this in case it was reset and save it for future lookups.
                _selectedLanguageCulture = selectedLanguage;

                return selectedLanguage;
            }
        }

        /// <summary>
        /// Gets the language saved in the configuration files, or null when none is saved or it has no resources
        /// </summary>
        public static CultureInfo SettingsLanguage => LookupLanguage(ApplicationSettings.ApplicationLanguage);

        /// <summary>
        /// Loads the right-to-left value with default of ObeyCultureInfo.
        /// </summary>
        /// <param name="flowDirection">The flow direction string.</param>
        /// <returns>The state of the right-to-left setting.</returns>
        public static FlowDirectionOption LookupFlowDirectionOption(string flowDirection)
        {
            // The match is case-sensitive. Null, empty or unknown names give ObeyCultureInfo.
            if (!Enum.TryParse<FlowDirectionOption>(flowDirection, out FlowDirectionOption rightToLeftOption))
            {
                rightToLeftOption = FlowDirectionOption.ObeyCultureInfo;
            }
            return rightToLeftOption;
        }

        /// <summary>
        /// Validates that the culture string will return a valid culture to use and verifies that the executable
        /// has the specified resources.
        /// </summary>
        public static CultureInfo LookupLanguage(string cultureName)
        {
            try
            {
                CultureInfo culture = CultureInfo.GetCultureInfo(cultureName);
                // en-US is accepted without a satellite check. An unknown or null name throws, the
                // throw is caught below, and the method returns null.
                if (culture.Equals(_defaultLanguageCulture))
                {
                    return culture;
                }

                if (VerifyLanguage(System.Reflection.Assembly.GetExecutingAssembly(), culture))
                    return culture;
            }
            catch (Exception)
            {
            }
            return null;
        }

        private static bool VerifyLanguage(System.Reflection.Assembly executingAssembly, CultureInfo culture)
        {
            // Loads the satellite resource specified
            Assembly a = executingAssembly.GetSatelliteAssembly(culture);
            // GetSatelliteAssembly throws when no satellite exists. The culture comparison also
            // rejects a satellite that loaded for a different culture.
            if (a != null && a.GetName().CultureInfo.Equals(culture))
            {
                return true;
            }
            return false;
        }
    }
}
