/*
 * Holds two process-wide settings, a logger and an installation flag, and offers helpers that
 * write, read, count and delete values under HKEY_LOCAL_MACHINE. Each helper opens the 32-bit
 * registry view, so on 64-bit Windows it reaches the WOW6432Node branch. A missing subkey is
 * treated as nothing to do or as no value, except in SetValueInRegistry, which creates it.
 */
#region

using System;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

#endregion

namespace VideoOS.Installer.MSI
{
    public static class CommonSettings
    {
        public static ILogger Log { get; set; }
        public static bool IsInstallation { get; set; }

        /// <summary>
        /// Writes a string value, creating the subkey first when it is missing; if the key still
        /// cannot be opened for writing, nothing is written and no error is raised.
        /// </summary>
        internal static void SetValueInRegistry(string regKeyName, string keyName, string value)
        {
            if (regKeyName == null)
            {
                throw new ArgumentNullException("keyName");
            }

            var parentKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            var key = parentKey.OpenSubKey(regKeyName, true);
            if (key == null)
            {
                parentKey.CreateSubKey(regKeyName);
                key = parentKey.OpenSubKey(regKeyName, true);
            }
            if (key != null)
            {
                key.SetValue(keyName, value);
                key.Close();
            }
        }

        internal static void DeleteFromRegistry(string keyName, string value)
        {
            if (keyName == null)
            {
                throw new ArgumentNullException("keyName");
            }

            var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(keyName, true);

            // Deleting only a value that exists keeps DeleteValue from throwing for a missing
            // name; the key stays open when nothing is deleted.
            if (((key != null) && (key.GetValue(value) != null)))
            {
                key.DeleteValue(value);
                key.Close();
            }
        }

        internal static Int32 GetNumberOfValuesFromRegistry(string keyName)
        {
            if (keyName == null)
            {
                throw new ArgumentNullException("keyName");
            }

            Int32 retVal = 0;
            var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(keyName, true);

            if ((key != null))
            {
                // Number of value names under the key, or 0 when the key does not exist.
                retVal = key.GetValueNames().Length;
                key.Close();
            }
            return retVal;
        }
        /// <summary>
        /// Returns the stored data of the named value, or null when the key or the value is
        /// missing, so callers test the result against null.
        /// </summary>
        internal static Object EntryExists(string keyName, string value)
        {
            if (keyName == null)
            {
                throw new ArgumentNullException("keyName");
            }
            
            object retVal = null;

            var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(keyName, true);

            if ((key != null) )
            {
               retVal = key.GetValue(value);
               key.Close();
            }
            return retVal;

        }
        /// <summary>
        /// Deletes the first value whose string data equals value, ignoring case; e.g. with A =
        /// "C:\App" and B = "c:\app", passing "C:\APP" deletes whichever of the two the enumeration
        /// lists first and leaves the other.
        /// </summary>
        internal static void DeleteFromRegistryByValue(string registryKey, string keyName, string value)
        {
            if (keyName == null)
            {
                throw new ArgumentNullException("keyName");
            }

            var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(registryKey, true);
            if ((key != null))
            {
                var names =  key.GetValueNames();
                string valueName = null; 
                foreach (var name in names)
			    {
                    // A value that is not a string, for example a DWORD, reads as null and is
                    // skipped.
                    var                 valueString = key.GetValue(name) as string;
                    if (valueString != null && value.Equals(valueString, StringComparison.OrdinalIgnoreCase))
                    {
                        valueName = name;
                        break;
                    }
			    }
                if(!String.IsNullOrEmpty(valueName))
                    key.DeleteValue(valueName);
                key.Close();
            }
        }
    }
}
