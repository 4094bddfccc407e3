/*
 * Keeps the password in one file under the machine's common application data folder, protected
 * with Windows data protection at local machine scope. At that scope, any account on the same
 * machine that can read the file can unprotect it. Reading loads the bytes, unprotects them and
 * decodes them as UTF-8. Writing is handed to FileWritingSession, which sets up the folder and
 * writes the protected bytes. File system and protection failures become KeyStorageException
 * codes, and HasPassword treats a missing or empty file as no password.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Text;

using VideoOS.Utilities.Security;

namespace VideoOS.Utilities.Database.KeyManagement.PasswordProvider
{
    /// <inheritdoc />
    public class FilePasswordProvider : IPasswordProvider
    {
        /// <summary>
        /// Compared with the low 16 bits of an IOException's HResult in HasPassword.
        /// </summary>
        private const int SharingViolationErrorCode = 32;

        private readonly string _folderName;
        private readonly string _fileName;

        private readonly ISecureFolder _secureFolder;

        /// <summary>
        /// userAccountReadOnly is passed to each writing session and from there to the secure
        /// folder setup.
        /// </summary>
        public FilePasswordProvider(string folderName, string fileName, bool userAccountReadOnly = true) : this(folderName, fileName,
            new SecureFolder(), userAccountReadOnly)
        {
        }

        /// <summary>
        /// The initializer is overwritten by the constructor, which assigns the parameter.
        /// </summary>
        private readonly bool _userAccountReadOnly = true;

        internal FilePasswordProvider(string folderName, string fileName, ISecureFolder secureFolder, bool userAccountReadOnly = true)
        {
            if (string.IsNullOrEmpty(folderName))
            {
                throw new ArgumentNullException(nameof(folderName));
            }

            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            _secureFolder = secureFolder ?? throw new ArgumentNullException(nameof(secureFolder));

            _folderName = folderName;
            _fileName = fileName;
            _userAccountReadOnly = userAccountReadOnly;
        }

        /// <inheritdoc />
        public string ReadPassword()
        {
            var path = BuildPath();

            byte[] encodedAndProtected;
            try
            {
                encodedAndProtected = File.ReadAllBytes(path);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is ArgumentNullException || ex is PathTooLongException || ex is DirectoryNotFoundException || ex is IOException || ex is FileNotFoundException || ex is NotSupportedException)
            {
                // FileNotFoundException, DirectoryNotFoundException and PathTooLongException
                // derive from IOException, so a missing file is reported as
                // PasswordFileLocationError, the same as other I/O errors.
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileLocationError, "Invalid filepath.", ex);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is SecurityException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.AccessDeniedToPasswordFile, "File and/or folder security settings are wrong.", ex);
            }

            try
            {
                const DataProtectionScope dataProtectionScope = DataProtectionScope.LocalMachine;

                // The null entropy and the LocalMachine scope must match FileWritingSession.Write,
                // or unprotecting fails with CryptographicException.
                var encoded = ProtectedData.Unprotect(encodedAndProtected, null, dataProtectionScope);

                var password = Decode(encoded);

                return password;
            }
            catch (Exception ex) when (ex is ArgumentNullException || ex is CryptographicException || ex is NotSupportedException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileCannotBeUnprotected, "Failed to unprotect data.", ex);
            }
        }

        /// <inheritdoc />
        public IWritingSession StartWritingSession(string accountName)
        {
            if (string.IsNullOrEmpty(accountName))
            {
                throw new ArgumentNullException(nameof(accountName));
            }

            // The session creates the folder and opens the file as soon as it is constructed,
            // before Write is called.
            return new FileWritingSession(BuildFolderPath(), _fileName, accountName, _secureFolder, _userAccountReadOnly);
        }

        /// <inheritdoc />
        public void DeletePassword()
        {
            var path = BuildPath();

            try
            {
                File.Delete(path);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is ArgumentNullException || ex is PathTooLongException || ex is DirectoryNotFoundException || ex is IOException || ex is FileNotFoundException || ex is NotSupportedException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileLocationError, "Invalid filepath.", ex);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is SecurityException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.AccessDeniedToPasswordFile, "File and/or folder security settings are wrong.", ex);
            }
        }

        /// <inheritdoc />
        public bool HasPassword()
        {
            try
            {
                // The whole file is read only to get its length. A zero-byte file, such as one
                // left by a session that opened the file but never wrote to it, counts as no
                // password.
                var len = File.ReadAllBytes(BuildPath()).Length;
                
                if (len != 0)
                {
                    return true;
                }
            }
            catch (Exception ex) when (ex is FileNotFoundException || ex is DirectoryNotFoundException)
            {
            }
            catch (OutOfMemoryException)
            {
                // Rethrown before the catch-all below so that it is not wrapped as UnknownError.
                throw;
            }
            catch (IOException ex)
            {
                // Example: an HResult of 0x80070020 masks to 0x20, which is 32, so it becomes
                // PasswordFileInUse. Any other IOException falls through and the method returns
                // false.
                var win32ErrorCode = ex.HResult & 0xFFFF;
                if (SharingViolationErrorCode == win32ErrorCode)
                {
                    throw new KeyStorageException(KeyStorageErrorCode.PasswordFileInUse, "Password file in use", ex);
                }
            }
            catch (SecurityException ex)
            {
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileSecurity,
                    "Password file could not be accessed because of security", ex);
            }
            catch (Exception ex)
            {
                // Catches everything else, including UnauthorizedAccessException, which the key
                // reader's state check recognizes as this exception's inner exception.
                throw new KeyStorageException(KeyStorageErrorCode.UnknownError,
                    "Something went wrong when trying to check the password", ex);
            }

            // Reached for a missing file or folder, an empty file, and IOExceptions other than a
            // sharing violation.
            return false;
        }

        private string BuildPath()
        {
            return Path.Combine(BuildFolderPath(), _fileName);
        }

        private string BuildFolderPath()
        {
            // The folder name is relative to the common application data folder; BuildPath appends
            // the file name.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), _folderName);
        }

        private string Decode(byte[] decoded)
        {
            return Encoding.UTF8.GetString(decoded);
        }
    }
}
