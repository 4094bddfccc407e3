/*
 * Encrypts and decrypts offline text with a project password and a salt, and the ciphertext is
 * Base64 text. Encryption uses the password-based factory scheme. A TripleDES helper is used
 * instead only when the machine allows non-FIPS algorithms, DES56 is allowed for export and the
 * project asks for DES56; the out version records which scheme was used. Decryption picks the
 * scheme from the machine's FIPS setting, the project file version and that recorded version,
 * falling back from one scheme to the other where the branch allows it.
 */
using VideoOS.Common.Crypto;
using VideoOS.Common.Utilities.Cryptography;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Validation;

using System;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// Class to do all the Offline file encryption/decryption.
    /// </summary>
    internal class OfflineEncryptionHelper
    {
        private readonly string _projectPassword;
        private readonly string _saltString;

        /// <remarks> Developer builds should be able to handle any weird walues.  This covers SC version 0.0.0 </remarks>
        private static readonly Version DeveloperBuildVersion = new Version(1, 0, 0, 0);

        /// <summary>
        /// Depends only on the password. With a password but no salt, both encrypt and decrypt
        /// still return an empty string.
        /// </summary>
        internal bool Enabled => !String.IsNullOrWhiteSpace(_projectPassword);

        internal OfflineEncryptionHelper(string projectPassword, string saltString)
        {
            _projectPassword = projectPassword;
            _saltString = saltString;
        }

        internal string EncryptData(string inputData, EncryptionStrength projectEncryptionStrength, out Version encryptionHelperVersion)
        {
            return EncryptData(inputData, _saltString, projectEncryptionStrength, out encryptionHelperVersion);
        }

        internal string EncryptData(string inputData, string saltString, EncryptionStrength projectEncryptionStrength, out Version encryptionHelperVersion)
        {
            // Starts as the factory version, and only the TripleDES path replaces it. DecryptData
            // needs this stored value to recognise TripleDES data.
            encryptionHelperVersion = ValidateEncryptionStrength.EncryptionFactoryVersion;

            if (String.IsNullOrWhiteSpace(inputData))
            {
                return "";
            }

            // Without a password or salt, nothing is encrypted and an empty string is returned
            // rather than an error.
            if (!String.IsNullOrWhiteSpace(_projectPassword) && !String.IsNullOrWhiteSpace(saltString))
            {
                Byte[] encryptedData = null;

                bool useFipsCompliant = true;

                //Allow old way on non-FIPS computers only, and for projects that prefer weak encryption                
                if (CryptoConfig.AllowOnlyFipsAlgorithms == false
                    && ValidateEncryptionStrength.IsEncryptionStrengthValidForExport(EncryptionStrength.DES56)
                    && projectEncryptionStrength == EncryptionStrength.DES56
                    )
                {
                    useFipsCompliant = false;
                }

                if (useFipsCompliant)
                {
                    // The salt is turned into bytes as UTF-16. Decryption uses the same
                    // conversion, so changing it would make existing files unreadable.
                    encryptedData = EncryptionFactory.CreateSymmetricFromPassword(_projectPassword, Encoding.Unicode.GetBytes(saltString)).Encrypt(inputData);
                }
                else
                {
                    encryptionHelperVersion = ValidateEncryptionStrength.EncryptionHelperVersion;
                    EncryptionHelper encryptedhelper = new EncryptionHelper(EncryptionAlgorithms.TripleDES);
                    encryptedData = encryptedhelper.EncryptStringData(inputData, _projectPassword, saltString);
                }

                return Convert.ToBase64String(encryptedData);
            }
            else
            {
                return "";
            }
        }

        internal string DecryptData(string encryptedData, Version projectFileVersion, Version encryptionHelperVersion)
        {
            return DecryptData(encryptedData, _saltString, projectFileVersion, encryptionHelperVersion);
        }

        internal string DecryptData(string encryptedData, string saltString, Version projectFileVersion, Version encryptionHelperVersion)
        {
            if (String.IsNullOrWhiteSpace(encryptedData))
            {
                return "";
            }

            if (!String.IsNullOrWhiteSpace(_projectPassword) && !String.IsNullOrWhiteSpace(saltString))
            {
                // Throws FormatException when the text is not valid Base64.
                Byte[] encryptedBytes = Convert.FromBase64String(encryptedData);
                if (CryptoConfig.AllowOnlyFipsAlgorithms)
                {
                    try
                    {
                        return EncryptionFactory.CreateSymmetricFromPassword(_projectPassword, Encoding.Unicode.GetBytes(saltString)).Decrypt(encryptedBytes);
                    }
                    catch(Exception)
                    {
                        // This branch never tries TripleDES. Files older than FipsInitialVersion,
                        // or data marked with the helper version, therefore get a typed exception;
                        // any other failure is swallowed and an empty string is returned.
                        if (projectFileVersion < ValidateEncryptionStrength.FipsInitialVersion ||
                            encryptionHelperVersion == ValidateEncryptionStrength.EncryptionHelperVersion)
                        {
                            throw new Managers.FileManagers.OfflineFipsAlgorithmException();
                        }
                    }
                }
                else
                {
                    if (projectFileVersion >= ValidateEncryptionStrength.FipsInitialVersion || projectFileVersion == DeveloperBuildVersion)
                    {
                        try
                        {
                            return EncryptionFactory.CreateSymmetricFromPassword(_projectPassword, Encoding.Unicode.GetBytes(saltString)).Decrypt(encryptedBytes);
                        }
                        catch(Exception)
                        {
                            EncryptionHelper encryptedhelper = new EncryptionHelper(EncryptionAlgorithms.TripleDES);
                            return encryptedhelper.DecryptStringData(encryptedBytes, _projectPassword, saltString);
                        }
                    }
                    else
                    {
                        EncryptionHelper encryptedhelper = new EncryptionHelper(EncryptionAlgorithms.TripleDES);
                        return encryptedhelper.DecryptStringData(encryptedBytes, _projectPassword, saltString);
                    }
                }
            }
            // Reached when there is no password or salt, or after a swallowed failure in the FIPS
            // branch.
            return "";
        }

    }
}
