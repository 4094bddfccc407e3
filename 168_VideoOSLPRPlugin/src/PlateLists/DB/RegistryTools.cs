/*
 * Reads one named string value from the installation key under HKEY_LOCAL_MACHINE, choosing the
 * key path by the pointer size of the running process. Registry access failures, and a missing
 * key, are logged and rethrown as RegistryException. If the key exists but the named value does
 * not, null is returned instead of an exception.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security;
using Microsoft.Win32;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.PlateLists.DB
{
    /// <summary>
    /// Helper for reading the installation settings from the registry
    /// </summary>
    public static class RegistryTools
    {
        /// <summary>
        /// Reads a value from the installation registry key
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static string ReadRegistryValue(string propertyName)
        {
            // Starts as an empty string, but a successful read always overwrites it with whatever
            // GetValue yields, null included.
            string value = "";

            try
            {
                RegistryKey key = null;

                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one. So a 64-bit process
                // reads DBConstants.InstallRegistryLocation64Bit and a 32-bit one reads
                // InstallRegistryLocation.
                if (IntPtr.Size == 8)
                {
                    key = Registry.LocalMachine.OpenSubKey(DBConstants.InstallRegistryLocation64Bit);
                }
                else
                {
                    key = Registry.LocalMachine.OpenSubKey(DBConstants.InstallRegistryLocation);
                }

                // OpenSubKey returns null when the key is missing, so GetValue then throws
                // NullReferenceException, which the last catch handles. If the stored value is not
                // a string, the cast throws InvalidCastException, which none of the catches
                // handle.
                value = (string)key.GetValue(propertyName);
            }
            catch (ObjectDisposedException ex)
            {
                EnvironmentManager.Instance.Log(false, "LPR.RegistryTools", String.Format(CultureInfo.CurrentUICulture, "Failed to read registry - ObjectDisposedException. Exception: {0}", ex.Message), (object[])null);
                throw new RegistryException(false, ex.Message, ex.InnerException);
            }
            catch (SecurityException ex)
            {
                EnvironmentManager.Instance.Log(false, "LPR.RegistryTools", String.Format(CultureInfo.CurrentUICulture, "Failed to read registry - SecurityException. Exception: {0}", ex.Message), (object[])null);
                throw new RegistryException(false, ex.Message, ex.InnerException);
            }
            catch (UnauthorizedAccessException ex)
            {
                EnvironmentManager.Instance.Log(false, "LPR.RegistryTools", String.Format(CultureInfo.CurrentUICulture, "Failed to read registry - UnauthorizedAccessException. Exception: {0}", ex.Message), (object[])null);
                throw new RegistryException(false, ex.Message, ex.InnerException);
            }
            catch (IOException ex)
            {
                EnvironmentManager.Instance.Log(false, "LPR.RegistryTools", String.Format(CultureInfo.CurrentUICulture, "Failed to read registry - IOException. Exception: {0}", ex.Message), (object[])null);
                // IOException and the missing-key case pass true as the first RegistryException
                // argument; the other three cases pass false.
                throw new RegistryException(true, ex.Message, ex.InnerException);
            }
            catch (NullReferenceException ex)
            {
                EnvironmentManager.Instance.Log(false, "LPR.RegistryTools", String.Format(CultureInfo.CurrentUICulture, "Failed to read registry - IOException. Exception: {0}", ex.Message), (object[])null);
                throw new RegistryException(true, ex.Message, ex.InnerException);
            }

            return value;
        }
    }
}
