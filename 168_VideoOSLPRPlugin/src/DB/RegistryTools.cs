/*
 * Reads one named value from the product's install key under HKEY_LOCAL_MACHINE, picking the
 * 64-bit or 32-bit key path by the bitness of the running process. Each registry failure it
 * expects is logged under the "LPR.RegistryTools" tag and rethrown as a RegistryException, so
 * callers handle a single exception type.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security;
using Microsoft.Win32;
using VideoOS.Platform;
using VideoOS.LPR.Plugin.PlateLists.DB;

namespace VideoOS.LPR.Plugin.DB
{
    public static class RegistryTools
    {
        /// <summary>
        /// Helper function to read connection string from the registry.
        /// </summary>
        /// <param name="propertyName"></param>
        public static string ReadRegistryValue(string propertyName)
        {
            // Replaced by the registry read. A value name that is missing from an existing key
            // makes GetValue return null, so the caller then gets null rather than this initial
            // value.
            string result = "";
            try
            {
                RegistryKey key = null;

                // IntPtr.Size is 8 only in a 64-bit process, which selects the 64-bit location
                // constant. A 32-bit process reads the other location instead.
                if (IntPtr.Size == 8)
                {
                    key = Registry.LocalMachine.OpenSubKey(DBConstants.InstallRegistryLocation64Bit);
                }
                else
                {
                    key = Registry.LocalMachine.OpenSubKey(DBConstants.InstallRegistryLocation);
                }
                
                // OpenSubKey returns null when the key does not exist, so this call then throws
                // NullReferenceException and the last catch handles it. The cast gives null when
                // the value is absent.
                result = (string)key.GetValue(propertyName);
            }
            catch (ObjectDisposedException ex)
            {
                EnvironmentManager.Instance.Log(false, "LPR.RegistryTools", string.Format(CultureInfo.InvariantCulture, "Failed to read registry - ObjectDisposedException. Exception: {0}", ex.Message));
                // The IOException and missing-key handlers pass true as the first
                // RegistryException argument. The disposed, security and access handlers pass
                // false.
                throw new RegistryException(false, ex.Message, ex.InnerException);
            }
            catch (SecurityException ex)
            {
                EnvironmentManager.Instance.Log(false, "LPR.RegistryTools", string.Format(CultureInfo.InvariantCulture, "Failed to read registry - SecurityException. Exception: {0}", ex.Message));
                throw new RegistryException(false, ex.Message, ex.InnerException);
            }
            catch (UnauthorizedAccessException ex)
            {
                EnvironmentManager.Instance.Log(false, "LPR.RegistryTools", string.Format(CultureInfo.InvariantCulture, "Failed to read registry - UnauthorizedAccessException. Exception: {0}", ex.Message));
                throw new RegistryException(false, ex.Message, ex.InnerException);
            }
            catch (IOException ex)
            {
                EnvironmentManager.Instance.Log(false, "LPR.RegistryTools", string.Format(CultureInfo.InvariantCulture, "Failed to read registry - IOException. Exception: {0}", ex.Message));
                throw new RegistryException(true, ex.Message, ex.InnerException);
            }
            catch (NullReferenceException ex)
            {
                // Thrown if the registry key is not found
                EnvironmentManager.Instance.Log(false, "LPR.RegistryTools", string.Format(CultureInfo.InvariantCulture, "Failed to read registry - IOException. Exception: {0}", ex.Message));
                throw new RegistryException(true, ex.Message, ex.InnerException);
            }

            return result;
        }
    }
}
