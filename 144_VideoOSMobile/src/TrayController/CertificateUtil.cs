using System;
using System.IO;
using System.Reflection;
using System.Net;
using System.Runtime.InteropServices;
using VideoOS.Mobile.Encryption;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.Utilities.Certificates;
using VideoOS.Mobile.TrayController.Resources;
using System.Security.Cryptography.X509Certificates;
namespace VideoOS.Mobile.TrayController
{
    // Handles certificate
    public class CertificateUtil
    {
        internal const string PasswordSalt = "<PBE_SALT>";

        private static readonly int ERROR_INVALID_PASSWORD = unchecked((int)0x80070056);

        /// <summary>
        /// Generate and load a self signed certificate
        /// </summary>
        /// <param name="certPath">Certificate path</param>
        /// <param name="password">Certificate password</param>
        /// <returns>A self signed certificate</returns>
        public static X509Certificate2 GenerateLoadCertificate(string certPath, string password)
        {
            X509Certificate2 cert;
            bool certLoaded = false;
            string mydocPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string copiedCertPath = mydocPath + "\\Example Video Server.pfx";
            try
            {
                // An empty password loads the file with no password, so a file that needs one
                // throws and falls through to generation.
                if (string.IsNullOrEmpty(password))
                {
                    cert = new X509Certificate2(certPath);
                }
                else
                {
                    cert = new X509Certificate2(certPath, password);
                }

                certLoaded = true;
            }
            catch (System.Exception)
            {
                // create one certificate here if digital signature is invalid or the file is corrupted

                //Generate a cert and finish the registration process
                password = Guid.NewGuid().ToString();

                const string subjectName = "CN=Example Video Server";
                // Validity starts one day back so the certificate is already valid despite clock
                // skew, and runs ten years.
                byte[] rawData = Certificate.CreateSelfSignCertificatePfx(subjectName,
                                                                       DateTime.Now.AddDays(-1),
                                                                       DateTime.Now.AddYears(10),
                                                                       password
                                                                       );
                // The same random password is used to protect the PFX and, below, is what gets
                // encrypted into the registry.
                cert = new X509Certificate2(rawData, password);

                // if the keystore is used the original cert must be copied to some place
                File.WriteAllBytes(copiedCertPath, rawData);
            }

            if (certLoaded && !string.Equals(Path.GetFullPath(certPath), Path.GetFullPath(copiedCertPath), StringComparison.OrdinalIgnoreCase))
            {
                // if the keystore is used the original cert must be copied to some place
                File.Copy(certPath, copiedCertPath, true);
            }

            // Encrypt password and save into Registry
            PBE pbe = new PBE(System.Text.Encoding.UTF8.GetBytes(PasswordSalt));
            // The stored value is always the password that opens the certificate actually kept,
            // supplied or generated.
            string encryptedCertPass = pbe.GetEncryptedValue(password);

            //Save registration certificate password into Windows Registry
            ModifyRegistry registry = new ModifyRegistry();
            registry.BaseRegistryKey = Microsoft.Win32.Registry.LocalMachine;
            registry.SubKey = "Software\\ExampleVendor\\Example Video Server";
            registry.Write("Certificate", encryptedCertPass);

            // DeleteDefaultCertificates removes by this name, so it must stay in step with the
            // name passed there.
            cert.FriendlyName = "Example Video Server";
            // This runs only after the registry write, so a write failure leaves the certificate
            // out of the store.
            Certificate.AddToStore(StoreName.My, StoreLocation.LocalMachine, cert); //Cert need to reside in LocalMachine\My\

            return cert;
        }

        /// <summary>
        /// Validate the loaded certificate
        /// </summary>
        /// <param name="certPath">Certificate path</param>
        /// <param name="password">Certificate password</param>
        /// <param name="errorMessage">Return the error message as out parameter</param>
        /// <returns>Is certificate validated as out parameter</returns>
        public static bool ValidateLoadedCertificate(string certPath, string password, out string errorMessage)
        {
            errorMessage = string.Empty;

            // check the certificate here; 
            //if the file is digital signed correctly, no password required, the password can be invalid;
            //if the password was set, then need to verify the password
            X509Certificate2 cert;
            try
            {
                cert = null;
                if (string.IsNullOrEmpty(password))
                {
                    cert = new X509Certificate2(certPath);
                }
                else
                {
                    cert = new X509Certificate2(certPath, password);
                }

                // A certificate without a private key cannot serve HTTPS, so it is rejected even
                // when it loads.
                if (!cert.HasPrivateKey)
                {
                    errorMessage = Messages.MsgCertificateHasNoPrivateKey;
                    return false;
                }
            }
            catch (Exception e)
            {
                var errorCode = Marshal.GetHRForException(e);
                // Only a wrong-password HRESULT gets its own message; every other load failure is
                // reported as an invalid file.
                if (errorCode == ERROR_INVALID_PASSWORD)
                {
                    errorMessage = Messages.MsgCertificateIncorrectPassword;
                }
                else
                {
                    errorMessage = Messages.MsgCertificateInvalidFile;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Delete self signed default certificates
        /// </summary>
        public static void DeleteDefaultCertificates()
        {
            Certificate.RemoveFromStore(StoreName.My, StoreLocation.LocalMachine, "Example Video Server");
        }

        /// <summary>
        /// Find certificate by check if the port is binded to it
        /// </summary>
        /// <param name="port">Port number</param>
        /// <returns>X509Certificate2</returns>
        public static X509Certificate2 FindCertificateByPort(int port)
        {
            // Null is also returned when no certificate in LocalMachine\My matches the bound hash.
            X509Certificate2 cert = null;
            try
            {
                byte[] certHash = SetSslCert.GetCertHashByPort(IPAddress.Any.ToString(), port);

                // An unbound port or a failed lookup returns null rather than throwing, so callers
                // must check for null.
                if (certHash == null || certHash.Length < 1)
                {
                    return null;
                }

                X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);
                // The store thumbprint is uppercase hex with no separators, so the dashes from
                // BitConverter are stripped to match it.
                X509Certificate2Collection col = store.Certificates.Find(X509FindType.FindByThumbprint, BitConverter.ToString(certHash).Replace("-", null), false);

                if (col.Count > 0)
                {
                    cert = col[0];
                }
                // Close is skipped if Find throws, since the catch does not close the store.
                store.Close();

            }
            catch (Exception)
            {
                cert = null;
            }

            return cert;
        }
    }
}
