using System;
using Microsoft.Win32;
using VideoOS.EventServer.Shared;

namespace VideoOS.EventServer.Utils
{
    /// <summary>
    /// Reads and writes product settings in the registry.
    /// </summary>
    public class RegistryTools : IRegistryTools
    {
        /// <summary>
        /// Reads the registry value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The value</returns>
        public string ReadRegistryValue(string propertyName, string defaultValue)
        {
            try
            {
                // Always reads the 32-bit registry view, so a 64-bit process sees the same
                // WOW6432Node settings as a 32-bit one.
                var key = RegistryKey.OpenBaseKey(
                              RegistryHive.LocalMachine,
                              RegistryView.Registry32).OpenSubKey(ProductConstants.InstallRegistryLocation)
                          ?.GetValue(propertyName);
                // A missing subkey or value leaves this null, and any exception is swallowed, so
                // both fall through to the default.
                if (key != null)
                    return key.ToString();
            }
            catch (Exception)
            {
            }

            return defaultValue;
        }
        /// <summary>
        /// Reads the registry value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The value</returns>
        public string ReadRegistryValue(string propertyName)
        {
            // Returns null when the value is missing or cannot be read.
            return ReadRegistryValue(propertyName, null);
        }

        /// <summary>
        /// Writes the registry value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyValue">The property value.</param>
        /// <returns><c>true</c> if the value was written</returns>
        public bool WriteRegistryValue(string propertyName, string propertyValue)
        {
            try
            {
                // Writes must use the same 32-bit view as the reader, or the two would touch
                // different keys.
                var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                // Opens the key writable, or creates it on first write; CreateSubKey also returns
                // a writable key.
                var key = baseKey.OpenSubKey(ProductConstants.InstallRegistryLocation, true)
                          ?? baseKey.CreateSubKey(ProductConstants.InstallRegistryLocation);

                // ReSharper disable once AssignNullToNotNullAttribute
                key.SetValue(propertyName, propertyValue);

                return true;
            }
            catch (Exception)
            {
            }

            // Any failure, such as lacking rights to write under LocalMachine, is reported only as
            // false.
            return false;
        }
    }
}
