/*
 * Decrypts license blobs into XML, passes them to XmlSignatureHelper.VerifyXmlDocument with a
 * built-in RSA public key, and reads the text of the root's SLC child. TrySaveLicense checks a
 * license received as bytes and, if it has a non-empty SLC, writes those bytes unchanged to
 * license.lic.new. GetAuthenticationFromLic takes the path of the previously used license from the
 * LicenseLocation property, which reads it from the registry. It reads and decrypts that file, and
 * FindAuthentication returns its SLC encrypted again as a string. Both paths use the nested Keys
 * class for decryption and signature checks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Common.Crypto;
using VideoOS.Common.Utilities.Cryptography;

namespace VideoOS.Installer.Common
{
    public class LicenseHelper
    {
        /// <summary>
        /// Chooses the registry key and value name that LicenseLocation reads; when null, the
        /// installation registry path and the value name "LicenseLocation" are used instead.
        /// </summary>
        private LicenseInfoType _licInfo;

        /// <summary>
        /// Cache for LicenseLocation. A null or empty value causes a new registry lookup on the
        /// next access.
        /// </summary>
        private String _licenseLocation;
        public LicenseHelper(LicenseInfoType licenseInfo)
        {
            _licInfo = licenseInfo;
        }

        /// <summary>
        /// Returns true only when decryption, XML loading and the signature call raise no exception
        /// and the root has a non-empty SLC child. The file written holds the original encrypted
        /// bytes, not the decrypted XML. fileName stays empty on every false return.
        /// </summary>
        public static bool TrySaveLicense(byte[] lic, String path, out string fileName)
        {
            fileName = string.Empty;
            try
            {
                String slc = String.Empty;
                String xmlLic = DecryptLicense(lic);
                XmlDocument licenseDoc = new XmlDocument();
                // With no resolver, external DTDs and entities named in the decrypted XML are not
                // fetched while it loads.
                licenseDoc.XmlResolver = null;
                licenseDoc.LoadXml(xmlLic);
                XmlSignatureHelper licVerifier = new XmlSignatureHelper(Keys.CompanyPublicKey);
                licVerifier.VerifyXmlDocument(licenseDoc);
                XmlNode root = licenseDoc.DocumentElement;
                // This XPath matches only a direct child of the root element named exactly SLC. A
                // deeper or differently cased node leaves slc empty.
                XmlNode slcNode = root.SelectSingleNode("SLC");
                if (slcNode != null)
                {
                    slc = slcNode.InnerText;
                }
                if (!string.IsNullOrEmpty(slc))
                {
                    // we don't want to overwrite any information from an old installation, just save a new lic file
                    // the new lic file will be renamed as needed when the installation starts
                    fileName = Path.Combine(path, @"license.lic.new");
                    // FileMode.Create truncates any license.lic.new left by an earlier call, so
                    // only the latest valid license is kept there.
                    FileStream fsOutput = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                    fsOutput.Write(lic, 0, lic.Length);
                    fsOutput.Close();
                    LogManager.Write(string.Format("Slc was found in the received license file and save to {0}", fileName), TraceEventType.Information);
                    return true;
                }
                else
                    LogManager.Write("Slc was not found in  the received license file.", TraceEventType.Warning);
            }
            catch (Exception ex)
            {
                // Failures in decryption, parsing, signature checking or the file write all end
                // here. They are logged as a warning, and the method returns false.
                LogManager.Write(ex.Message, TraceEventType.Warning);
            }
            return false;
        }

        /// <summary>
        /// Parse the license file to find the security key to read the IP cameras defined for this license.
        /// </summary>
        /// <returns></returns>
        public string GetAuthenticationFromLic()
        {
            //NOTE! When upgrading, the license file in the OLD location need to be used to find the security key.
            string licenseLocation = LicenseLocation;
            // A null or empty location comes from LicenseLocation when the registry holds no path
            // or the configured key data is incomplete.
            if (!string.IsNullOrEmpty(licenseLocation))
            {
                try
                {
                    string xmlLic;
                    using (FileStream fsSource = File.OpenRead(licenseLocation))
                    {
                        // An empty file returns null before decryption is attempted.
                        if (fsSource.Length == 0)
                            return null;
                        // Read the source file into a byte array.
                        var bytLicense = new byte[fsSource.Length];
                        // The whole file is read in one call. Convert.ToInt32 throws
                        // OverflowException above int.MaxValue bytes, and the general catch below
                        // turns that into null.
                        fsSource.Read(bytLicense, 0, Convert.ToInt32(fsSource.Length));
                        fsSource.Close();
                        xmlLic = LicenseHelper.DecryptLicense(bytLicense);
                    }
                    XmlDocument licenseDoc = new XmlDocument();
                    licenseDoc.XmlResolver = null;
                    licenseDoc.LoadXml(xmlLic);
                    // FindAuthentication itself returns null on any failure. A null from this
                    // method therefore covers a missing path, a missing file, and a license that
                    // cannot be decrypted or verified.
                    return FindAuthentication(licenseDoc);
                }
                catch (System.IO.DirectoryNotFoundException ex)
                {
                    LogManager.Write(ex.Message);
                    return null;
                }
                catch (System.IO.FileNotFoundException ex2)
                {
                    LogManager.Write(ex2.Message);
                    return null;
                }
                catch (Exception ex3)
                {
                    LogManager.Write(ex3.Message);
                    return null;
                }
            }
            else
                return null;
        }

        /// <summary>
        /// Repeats the signature call for a license loaded from disk. If SLC is absent, an empty
        /// string is passed to EncryptSlcToString rather than returning null; only an exception
        /// produces null.
        /// </summary>
        private string FindAuthentication(XmlDocument licenseDoc)
        {
            try
            {
                XmlSignatureHelper licVerifier = new XmlSignatureHelper(Keys.CompanyPublicKey);
                licVerifier.VerifyXmlDocument(licenseDoc);

                string slc = "";
                XmlNode root = licenseDoc.DocumentElement;
                XmlNode slcNode = root.SelectSingleNode("SLC");
                if (slcNode != null)
                    slc = slcNode.InnerText;
                return EncryptHelper.EncryptSlcToString(slc);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the symmetric algorithm settings from Keys. TrySaveLicense and
        /// GetAuthenticationFromLic both decrypt through here.
        /// </summary>
        private static string DecryptLicense(byte[] license)
        {
            EncryptionHelper helper = new EncryptionHelper(Keys.SymmetricAlgorithmConfigurationXml);
            return helper.DecryptStringData(license);
        }



        /// <summary>
        /// Resolves the license path from the registry on first use and caches it. Empty Path or
        /// Name in _licInfo returns null without caching, so a later call tries again.
        /// </summary>
        public string LicenseLocation
        {
            get
            {
                if (string.IsNullOrEmpty(_licenseLocation))
                {
                    string path;
                    string entryName;

                    if (_licInfo != null)
                    {
                        if (string.IsNullOrEmpty(_licInfo.LicenseLocation.Path))
                        {
                            LogManager.Write("LicenseLocation.Path is empty. Failed to find prev used license");
                            return null;
                        }
                        if (string.IsNullOrEmpty(_licInfo.LicenseLocation.Name))
                        {
                            LogManager.Write("LicenseLocation.Name is empty. Failed to find prev used license");
                            return null;
                        }
                        path = _licInfo.LicenseLocation.Path;
                        entryName = _licInfo.LicenseLocation.Name;
                    }
                    else
                    {
                        // With no license info supplied, the installation registry path is read
                        // directly, under the fixed value name "LicenseLocation".
                        path = GlobalData.InstallationRegistryPath.InstallationRegirstryPath;
                        entryName = "LicenseLocation";
                    }

                    if (!string.IsNullOrEmpty(path) && !string.IsNullOrEmpty(entryName))                    
                        _licenseLocation = RegistryKeyHelper.GetLocalMachineValue(path,entryName);                     
                    else
                        _licenseLocation = null;
                }

                return _licenseLocation;
            }
        }

        /// <summary>
        /// Holds the symmetric algorithm configuration XML consumed by EncryptionHelper, and the
        /// RSA public key in XML form passed to XmlSignatureHelper.
        /// </summary>
        private static class Keys
		{
            public static String SymmetricAlgorithmConfigurationXml
            {
                get
                {
                    return @"<?xml version=""1.0"" encoding=""utf-16""?>
					<SymmetricAlgorithmConfiguration>
						<Algorithm>RC2</Algorithm>
						<Key>YOUR_RC2_KEY_BASE64</Key>
						<IV>YOUR_RC2_IV_BASE64</IV>
						<Compression>Deflate</Compression>
					</SymmetricAlgorithmConfiguration>";
                }
            }

            public static String CompanyPublicKey
            {
                get { return @"<RSAKeyValue><Modulus>zmwboAV9rGYf4pa2NW/Tfydh62vDm2YQcekVHPfph8n/Range44GtzFOr7gsSiSJ65ro1IwPJLisroXcF/Eg9RRxsPmh8v9gn6+OqEvDhITp07shmv5N2B1Do921ZnknjDBjxo7Fnki+upIJhScsbNyylF0kUkDMljXOIjis3A8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>"; }
            }
        }
    }
}
