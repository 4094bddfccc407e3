using System;
using Microsoft.Win32;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Stores Site address into system.
    /// </summary>
    public class SiteAddressCache : ISiteAddressCache
    {
        /// <summary>
        /// The store is per Windows user under HKEY_CURRENT_USER. Values are named by the site Guid
        /// in upper case.
        /// </summary>
        private const string RegistryKeyPath = @"HKEY_CURRENT_USER\Software\VideoOS\Sites\ConnectionCache";

        /// <summary>
        /// Gets site address
        /// </summary>
        public Uri GetSiteAddress(Guid siteId)
        {
            object res;

            try
            {
                // Registry.GetValue returns null when the key or value does not exist. That case
                // reaches the null check below, like the caught failures.
                res = Registry.GetValue(RegistryKeyPath, siteId.ToString().ToUpperInvariant(), null);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (System.Security.SecurityException)
            {
                // User does not have the permissions required to read from the registry key.
                return null;
            }
            catch (System.IO.IOException)
            {
                // The RegistryKey that contains the specified value has been marked for deletion.
                return null;
            }
            catch (ArgumentException)
            {
                // The length of the name parameter value exceeds the maximum length allowed (255 characters)
                return null;
            }

            if (res == null)
            {
                return null;
            }

            // The cast throws InvalidCastException if the stored value is not a string; that
            // exception is not caught here.
            string value = (string)res;

            try
            {
                return new Uri(value);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (ArgumentNullException)
            {
                return null;
            }
            catch (UriFormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Saves site address
        /// </summary>
        public void SetSiteAddress(Guid siteId, Uri address)
        {
            try
            {
                // OriginalString is stored so the address round-trips exactly as given. A null
                // address throws NullReferenceException, which is not caught.
                Registry.SetValue(RegistryKeyPath, siteId.ToString().ToUpperInvariant(), address.OriginalString);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (ArgumentException)
            {
                // SubKey is longer than 255 characters and the current operating system is Windows 98 or Windows ME.
                return;
            }
            catch (System.UnauthorizedAccessException)
            {
                // User does not have the necessary registry rights.
                return;
            }
            catch (System.Security.SecurityException)
            {
                // User does not have the permissions required to create the key
                return;
            }
        }
    }
}
