using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Cryptography;
using VideoOS.Common.Crypto.Internal;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// Implementation of <see cref="ISecretProvider"/> that stores and retrieves secrets in two files of one folder
    /// </summary>
    [CLSCompliant(true)]
    public class FileSecretProvider : ISecretProvider
    {
        /// <summary>
        /// Passed to every Protect and Unprotect call; files written with other bytes cannot be read.
        /// </summary>
        private static readonly byte[] Entropy = new byte[16];

        private readonly IProtectDataService _protectDataService = new ProtectDataService();
        private readonly string _tempFile;
        private readonly string _permFile;

        /// <summary>
        /// Initializes a new instance of the FileSecretProvider class
        /// </summary>
        /// <param name="folder">Folder that holds the secret files</param>
        /// <param name="tempFileName">File name of the temporary (machine encrypted) secret</param>
        /// <param name="permFileName">File name of the permanent (user encrypted) secret</param>
        public FileSecretProvider(string folder, string tempFileName, string permFileName)
        {
            if (folder == null)
                throw new ArgumentNullException(nameof(folder));
            if (!string.IsNullOrEmpty(Path.GetExtension(folder)))
                throw new ArgumentException("Path must be without filename");
            if (string.IsNullOrWhiteSpace(tempFileName))
                throw new ArgumentNullException(nameof(tempFileName));
            if (string.IsNullOrWhiteSpace(permFileName))
                throw new ArgumentNullException(nameof(permFileName));

            _tempFile = Path.Combine(folder, tempFileName);
            _permFile = Path.Combine(folder, permFileName);
        }

        /// <inheritdoc />
        public byte[] ReadSecret()
        {
            return ReadFromFile(_permFile);
        }

        /// <inheritdoc />
        public byte[] ReadTempSecret()
        {
            // No temporary secret is a normal case for the handler, so null rather than an exception.
            return File.Exists(_tempFile) ? ReadFromFile(_tempFile) : null;
        }

        /// <inheritdoc />
        public void WriteSecret(byte[] secret)
        {
            WriteToFile(secret, _permFile);
        }

        /// <inheritdoc />
        [CLSCompliant(false)]
        public void WriteSecret(byte[] secret, FileSystemAccessRule rule)
        {
            WriteToFile(secret, _permFile, rule);
        }

        /// <inheritdoc />
        public void WriteTempSecret(byte[] secret)
        {
            WriteToFile(secret, _tempFile);
        }

        /// <inheritdoc />
        [CLSCompliant(false)]
        public void WriteTempSecret(byte[] secret, FileSystemAccessRule rule)
        {
            WriteToFile(secret, _tempFile, rule);
        }

        /// <inheritdoc />
        public void DeletePermSecret()
        {
            DeleteFile(_permFile, "An error occurred during deleting permanent secret");
        }

        /// <inheritdoc />
        public void DeleteTempSecret()
        {
            DeleteFile(_tempFile, "An error occurred during deleting temporary secret");
        }

        /// <inheritdoc />
        [CLSCompliant(false)]
        public byte[] DecryptSecret(byte[] secret, DataProtectionScope scope)
        {
            if (secret == null)
                throw new ArgumentNullException(nameof(secret));

            try
            {
                return _protectDataService.Unprotect(secret, Entropy, scope);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SecretException("An error occurred during decrypting secret", ex);
            }
        }

        /// <inheritdoc />
        [CLSCompliant(false)]
        public byte[] EncryptSecret(byte[] secret, DataProtectionScope scope)
        {
            if (secret == null)
                throw new ArgumentNullException(nameof(secret));

            try
            {
                return _protectDataService.Protect(secret, Entropy, scope);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SecretException("An error occurred during encrypting secret", ex);
            }
        }

        private static void DeleteFile(string fileName, string errorMessage)
        {
            try
            {
                if (File.Exists(fileName))
                    File.Delete(fileName);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new RemoveFileSecretException(errorMessage, ex);
            }
        }

        private static byte[] ReadFromFile(string fileName)
        {
            try
            {
                return File.ReadAllBytes(fileName);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (FileNotFoundException ex)
            {
                // Told apart from other failures: SecretHandler.SecretExists reads it as "no secret stored yet".
                throw new SecretNotFoundException(ex);
            }
            catch (Exception ex)
            {
                throw new SecretException("An error occurred during getting secret", ex);
            }
        }

        private static void WriteToFile(byte[] secret, string fileName, FileSystemAccessRule rule)
        {
            if (rule == null)
                throw new ArgumentNullException(nameof(rule));

            WriteToFile(secret, fileName);

            var fileInfo = new FileInfo(fileName);
            FileSecurity security = fileInfo.GetAccessControl(AccessControlSections.Access);
            security.AddAccessRule(rule);
            fileInfo.SetAccessControl(security);
        }

        private static void WriteToFile(byte[] secret, string fileName)
        {
            if (secret == null)
                throw new ArgumentNullException(nameof(secret));

            try
            {
                File.WriteAllBytes(fileName, secret);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SecretException("An error occurred during storing secret", ex);
            }
        }
    }
}
