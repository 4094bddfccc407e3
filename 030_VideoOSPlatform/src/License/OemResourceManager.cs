/*
 * Gives access to named resources packed into a license's custom data. The first GetOemResource
 * call runs CheckForLoad, which fetches the license information for a fixed plugin ID and license
 * ID. UnZipResource then turns the Base64 gzip payload into XML text, which is loaded into an
 * OemResourcePackage. Later calls look items up by name in that package and return their typed
 * value. The _loaded flag is the only gate, so every call retries the load until one succeeds.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace VideoOS.Platform.License
{
    /// <summary>
    /// OEM resource manager - handle the resources from the co-branding license
    /// </summary>
    public class OemResourceManager
    {
        /// <summary>
        /// Fixed identifiers passed to the reserved license manager to find the license whose
        /// CustomData carries the resource package.
        /// </summary>
        private static Guid CoBrandingResourcesPluginId = new Guid("7cd1166b-c00b-4ecd-8030-cf6e062a2978");
        private static string LicenseId = "CoBrandingLicense";
        private LicenseInformation _myServerLicense;
        private OemResources.OemResourcePackage _package;
        private bool _loaded = false;

        internal OemResourceManager()
        {
        }

        private void CheckForLoad()
        {
            // Used to avoid updating too often
            if (!_loaded)
            {
                // Any failure, including bad Base64, corrupt gzip data or malformed XML, goes to
                // the exception handler and leaves _loaded false, so the next call tries again.
                try
                {
                    _myServerLicense = EnvironmentManager.Instance.LicenseManager.ReservedLicenseManager.GetLicenseInformation(CoBrandingResourcesPluginId, LicenseId);
                    if (_myServerLicense != null)
                    {
                        string packageBase64Str = _myServerLicense.CustomData;
                        // A license without custom data is not an error: nothing is loaded and
                        // GetOemResource returns null.
                        if (packageBase64Str != null)
                        {
                            string xmlStr = UnZipResource(packageBase64Str);

                            // Deserialize package
                            var packageXml = new XmlDocument();
                            packageXml.LoadXml(xmlStr);
                            _package = new OemResources.OemResourcePackage();
                            _package.LoadFromXml(packageXml);
                            // Set last, after the XML has parsed, so an exception above leaves the
                            // flag false and GetOemResource keeps returning null.
                            _loaded = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("OemResourceManager", ex);
                }
            }
        }

        /// <summary>
        /// Get the current OEM resource for this OEM
        /// </summary>
        /// <param name="key">Resource Key</param>
        /// <returns>null if error, or the resource is missing</returns>
        public object GetOemResource(string key)
        {
            CheckForLoad();
            if (_loaded)
            {
                try
                {
                    // A key that no item has, or any exception while converting the stored bytes
                    // to a value, gives null.
                    if (_package.IsResourceItemAvailable(key))
                    {
                        OemResources.OemResourceItemBase oemResourceItem = _package.GetResourceItem(key);
                        return oemResourceItem.ResourceValueAsObject;
                    }
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.ExceptionHandler("OemResourceManager:GetOemResource", ex);
                }
            }
            return null;
        }

        /// <summary>
        /// Reverses the packing: Base64 text becomes bytes, which are gzip-decompressed into a
        /// memory buffer and then decoded as UTF-16 little-endian text (Encoding.Unicode).
        /// </summary>
        private static string UnZipResource(string inputStr)
        {
            var bytes = Convert.FromBase64String(inputStr);

            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream(bytes);
                using (var outStream = new MemoryStream())
                {
                    using (var gzipDStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                    {
                        // From here the GZipStream owns the input stream and disposes it along
                        // with itself. Clearing the local stops the finally block from disposing
                        // it a second time, so that block only acts if the GZipStream constructor
                        // throws.
                        memoryStream = null; // Protect from Dispose when reusing stream
                        gzipDStream.CopyTo(outStream);
                    }
                    return Encoding.Unicode.GetString(outStream.ToArray());
                }

            }
            finally
            {
                if (memoryStream != null)
                    memoryStream.Dispose();
            }
        }
    }
}
