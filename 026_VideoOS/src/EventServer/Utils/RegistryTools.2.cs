using System;
using System.IO;
using System.Security.Cryptography;
using Microsoft.Win32;
using VideoOS.EventServer.Shared;

namespace VideoOS.EventServer.Utils
{
    public class RegistryTools
    {
        /// <summary>
        /// Reads a value from the install registry location.
        /// </summary>
        /// <param name="propertyName">name of the registry value</param>
        /// <param name="defaultValue">value returned when the registry value can't be read</param>
        /// <returns>the registry value as string or the default value</returns>
        public static string ReadRegistryValue(string propertyName, string defaultValue)
        {
            try
            {
                // The 32-bit registry view is always used, whatever the bitness of the process.
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                RegistryKey installKey = baseKey.OpenSubKey(ProductConstants.InstallRegistryLocation);
                // If the key is missing, installKey is null, the call throws, and the default
                // value is returned.
                object value = installKey.GetValue(propertyName);
                if (value != null)
                {
                    // Non-string values are returned through ToString, so for example a REG_DWORD
                    // of 5 becomes "5".
                    return value.ToString();
                }
            }
            catch (Exception)
            {
            }

            return defaultValue;
        }

        /// <summary>
        /// Reads a value from the install registry location, null when it can't be read.
        /// </summary>
        /// <param name="propertyName">name of the registry value</param>
        /// <returns>the registry value as string or null</returns>
        public static string ReadRegistryValue(string propertyName)
        {
            // Null is returned both when the value is missing and when the key cannot be read.
            return ReadRegistryValue(propertyName, null);
        }

        /// <summary>
        /// Writes a value to the install registry location, creating the key when missing.
        /// </summary>
        /// <param name="propertyName">name of the registry value</param>
        /// <param name="propertyValue">value to write</param>
        /// <returns>true when the value was written</returns>
        public static bool WriteRegistryValue(string propertyName, string propertyValue)
        {
            try
            {
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                // The key is opened writable. It is created only if it does not exist.
                RegistryKey installKey = baseKey.OpenSubKey(ProductConstants.InstallRegistryLocation, true);
                if (installKey == null)
                {
                    installKey = baseKey.CreateSubKey(ProductConstants.InstallRegistryLocation);
                }
                installKey.SetValue(propertyName, propertyValue);
                return true;
            }
            catch (Exception)
            {
            }

            // Any failure, such as missing access rights, gives false and is not logged.
            return false;
        }
    }
}
