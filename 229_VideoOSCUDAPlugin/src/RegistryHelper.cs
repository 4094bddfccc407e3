/*
 * Reads a string value under HKEY_LOCAL_MACHINE. It tries the 64-bit registry view first and falls
 * back to the 32-bit view.
 */
using Microsoft.Win32;
using System;

namespace VideoOS.CUDAPlugin
{
    public class RegistryHelper
    {
        public static string GetRegistryValue(string keyName, string parameter, RegistryView regView)
        {
            // Returns an empty string when the subkey is missing. A missing value yields null from
            // GetValue.
            string value = "";
            using (RegistryKey registryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regView))
            {
                RegistryKey openSubKey = registryKey.OpenSubKey(keyName);
                if (openSubKey != null)
                {
                    // The cast throws InvalidCastException if the stored value is not a string.
                    value = (string)openSubKey.GetValue(parameter);
                    openSubKey.Close();
                }
            }
            return value;
        }

        public static string GetValueFromRegistry(string keyName, string parameter)
        {
            if (keyName == null)
            {
                throw new ArgumentNullException("keyName");
            }
            string text = RegistryHelper.GetRegistryValue(keyName, parameter, RegistryView.Registry64);
            // Null and empty both trigger the fallback. A missing key, a missing value or an empty
            // string in the 64-bit view all lead to a read from the 32-bit view.
            if (string.IsNullOrEmpty(text))
            {
                text = RegistryHelper.GetRegistryValue(keyName, parameter, RegistryView.Registry32);
            }
            return text;
        }
    }
}
