/*
 * Reads and writes string values under a fixed per-user registry path: Software, then a company
 * subkey, then an application subkey under HKEY_CURRENT_USER. Reading returns the caller's default
 * when the company key, the application key or the named value is missing, and writing creates
 * both subkeys as needed.
 */
using Microsoft.Win32;
using System;

namespace SELRANO.SmartDesk.Alarm
{
    public class RegistryAccess
    {
        private const string SOFTWARE_KEY = "Software";
        private const string COMPANY_NAME = "BrateVik by MELNELIN Security";
        private const string APPLICATION_NAME = "Smart Alarm Desk Edition";

        public static String GetStringRegistryValue(String key, String defaultValue)
        {
            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey(SOFTWARE_KEY, false);
            RegistryKey companyKey = softwareKey.OpenSubKey(COMPANY_NAME, false);
            if (companyKey != null)
            {
                RegistryKey applicationKey = companyKey.OpenSubKey(APPLICATION_NAME, true);
                if (applicationKey != null)
                {
                    var regValueNames = applicationKey.GetValueNames();
                    foreach (var regValueName in regValueNames)
                    {
                        // The match uses case-sensitive string equality, so the key must match the
                        // stored name's casing exactly.
                        if (regValueName == key)
                            return (string)applicationKey.GetValue(regValueName);
                    }
                }
            }
            return defaultValue;
        }

        public static void SetStringRegistryValue(String key, String stringValue)
        {
            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey(SOFTWARE_KEY, true);

            // CreateSubKey opens the key if it already exists, so repeated calls reuse the same
            // path, and SetValue overwrites any existing value of that name.
            RegistryKey companyKey = softwareKey.CreateSubKey(COMPANY_NAME);
            if (companyKey != null)
            {
                RegistryKey applicationKey = companyKey.CreateSubKey(APPLICATION_NAME);
                if (applicationKey != null)
                {
                    applicationKey.SetValue(key, stringValue);
                }
            }
        }
    }
}
