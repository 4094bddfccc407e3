/*
 * Works out which UI cultures the application can offer and which one it should use.
 * SupportedLanguages checks every known culture: a culture qualifies if the application base
 * directory has a folder of the same name and a satellite assembly can be loaded for it, and en-US
 * is then appended. ForcedLanguage and SelectedLanguage resolve a registry value named
 * ForceLanguage against that list, and the SelectedLanguage setter writes the value back. The list
 * is rebuilt on every access, so each lookup walks all cultures and the file system again.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using System.Collections;
using Microsoft.Win32;

using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.Util;

namespace VideoOS.Central.Client.Application
{
    /// <summary>
    /// Static class for controlling application language.
    /// </summary>
    public class LanguageControl
    {
        private static readonly string FORCE_LANGUAGE_REGISTRY_VALUE_NAME = "ForceLanguage";

        protected static CultureInfo _defaultLanguageCulture = new CultureInfo("da-DK");

        /// <summary>
        /// Get supported languages.
        /// </summary>
        public static CultureInfo[] SupportedLanguages
        {
            get
            {
                // GetExecutingAssembly returns the assembly that holds this class, and its
                // satellites are the ones probed below.
                Assembly entryAssembly = Assembly.GetExecutingAssembly();

                ArrayList cultureArray = new ArrayList();
                ArrayList supportedCultureArray = new ArrayList();

                CultureInfo[] allCultures = CultureInfo.GetCultures(CultureTypes.AllCultures);
                foreach (CultureInfo ci in allCultures)
                {
                    // The invariant culture has an empty name and would test the base directory
                    // itself, so it is skipped. For fr-FR the folder tested is the base directory
                    // string with "fr-FR" appended directly.
                    if (ci.Name != string.Empty && Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + ci.Name))
                    {
                        cultureArray.Add(ci);
                    }
                }

                foreach (CultureInfo ci in cultureArray)
                {
                    try
                    {
                        // Only cultures with satellite assemblies
                        entryAssembly.GetSatelliteAssembly(ci);
                        supportedCultureArray.Add(ci);
                    }
                    catch (Exception ex)
                    {
                        // A culture whose folder exists but has no loadable satellite assembly is
                        // left out of the result. Each such culture shows an error dialog, and it
                        // does so on every call.
                        Utils.ShowMessageAsError(VideoOS.Central.ClientControl.Resources.Strings.ERROR, ex, new System.Windows.Forms.Form());                        
                    }
                }
                // en-US is appended unconditionally, so the result is never empty and
                // LookupLanguage("en-US") always finds a match. If an en-US folder with a
                // satellite also exists, en-US appears twice and lookups return the first entry.
                supportedCultureArray.Add(new CultureInfo("en-US"));
                CultureInfo[] result = new CultureInfo[supportedCultureArray.Count];
                for (int index = 0; index < result.Length; index++)
                {
                    result[index] = (CultureInfo)supportedCultureArray[index];
                }
                return result;
            }
        }

        /// <summary>
        /// Get forced language. This is used to force language.
        /// </summary>
        public static CultureInfo ForcedLanguage
        {
            get
            {
                CultureInfo forcedLanguageCulture = null;

                // The value is read with an empty default. A missing, empty or non-string value
                // gives null, and so does a name that is not in SupportedLanguages.
                object o = Central.Util.Util.ReadRegistryValue(FORCE_LANGUAGE_REGISTRY_VALUE_NAME, "");
                string s = o as string;
                if (!string.IsNullOrEmpty(s))
                    forcedLanguageCulture = LookupLanguage(s);

                return forcedLanguageCulture;
            }
        }

        /// <summary>
        /// Get/Set language setting.
        /// </summary>
        public static CultureInfo SelectedLanguage
        {
            get             
            { 
                // A forced name such as "de-DE" wins only if de-DE passes the folder and satellite
                // checks. Otherwise the getter falls back to the en-US entry.
                CultureInfo forcedLanguageCulture = ForcedLanguage;
                CultureInfo result = forcedLanguageCulture;
                if (result == null)
                {
                    result = LookupLanguage("en-US");
                }
                if (result == null)
                    result = _defaultLanguageCulture;
                return result;
            }
            set 
            {
                // The registry is written only when value names a supported culture. An
                // unsupported culture is silently ignored, and a null value throws on value.Name.
                foreach (CultureInfo ci in SupportedLanguages)
                {
                    if (ci.Name == value.Name)
                    {
                        VideoOS.Central.Util.Util.WriteRegistryValue(FORCE_LANGUAGE_REGISTRY_VALUE_NAME, value.Name);
                    }
                }
            }
        }

        private static CultureInfo LookupLanguage(string cultureName)
        {
            // Names are compared with string ==, which is an exact, case-sensitive ordinal match.
            foreach (CultureInfo ci in SupportedLanguages)
            {
                if (ci.Name == cultureName)
                {
                    return ci;
                }
            }
            return null;
        }
    }
}
