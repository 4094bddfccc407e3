/*
 * Writes one password to the password file as a disposable session. The constructor does all setup
 * before any write: it checks its arguments, has the secure folder created for the given account,
 * and opens the file for reading and writing. Write protects the UTF-8 bytes with Windows data
 * protection at local machine scope, writes them at the current position and trims the file to
 * that length. The creator and updater keep the session open in a using block while they update
 * the database, so the file stays open across that step.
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
    internal class FileWritingSession : IWritingSession
    {
        /// <summary>
        /// Opened by the constructor and released only by Dispose. Write starts at its current
        /// position, which is 0 right after opening.
        /// </summary>
        private FileStream _fileStream;

        private readonly string _folderPath;
        private readonly string _accountName;

        private readonly ISecureFolder _secureFolder;

        private readonly bool _userAccountReadOnly;

        public FileWritingSession(string folderPath, string filename, string accountName, ISecureFolder secureFolder, bool userAccountReadOnly = true)
        {
            if (string.IsNullOrEmpty(folderPath))
            {
                throw new ArgumentNullException(nameof(folderPath));
            }

            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException(nameof(filename));
            }

            if (string.IsNullOrEmpty(accountName))
            {
                throw new ArgumentNullException(nameof(accountName));
            }

            _secureFolder = secureFolder;
            if (_secureFolder == null)
            {
                throw new ArgumentNullException("secureFolder");
            }

            _folderPath = folderPath;
            _accountName = accountName;
            _userAccountReadOnly = userAccountReadOnly;

            // Runs before the file is opened. A FileAccessControlException from it becomes
            // PasswordFileLocationError, and no file is opened.
            CreateFolderAndSetPermission();

            try
            {
                var path = Path.Combine(folderPath, filename);
                // OpenOrCreate does not truncate. Write trims the file to the written length so
                // no stale trailing bytes from the old file remain.
                _fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            }
            catch (Exception ex) when (ex is PathTooLongException || ex is DirectoryNotFoundException || ex is ArgumentOutOfRangeException || ex is IOException || ex is NotSupportedException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileLocationError, "Could not create or write to file.", ex);
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is SecurityException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.AccessDeniedToPasswordFile, "File and/or folder security settings are wrong.", ex);
            }
        }

        /// <inheritdoc />
        public void Write(string password)
        {
            const DataProtectionScope dataProtectionScope = DataProtectionScope.LocalMachine;

            byte[] encodedAndProtected;
            try
            {
                // A null password makes the UTF-8 encoder throw ArgumentNullException, which is
                // reported as PasswordFileCannotBeProtected.
                var encoded = Encode(password);

                // The null entropy and the LocalMachine scope must match
                // FilePasswordProvider.ReadPassword, which unprotects with the same settings.
                encodedAndProtected = ProtectedData.Protect(encoded, null, dataProtectionScope);
            }
            catch (Exception ex) when (ex is ArgumentNullException || ex is CryptographicException || ex is NotSupportedException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileCannotBeProtected, "Failed to protect data.", ex);
            }

            _fileStream.Write(encodedAndProtected, 0, encodedAndProtected.Length);
            // Example: writing 230 protected bytes over an old 300-byte file leaves the position
            // at 230, and SetLength(230) drops the last 70 old bytes.
            _fileStream.SetLength(_fileStream.Position);
        }

        private void CreateFolderAndSetPermission()
        {
            try
            {
                _secureFolder.CreateSecureFolder(_folderPath, _accountName, _userAccountReadOnly);
            }
            catch (FileAccessControlException folderException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileLocationError, "Couldn't create secure folder. See inner exception for more details.", folderException);
            }
        }

        private byte[] Encode(string encodedText)
        {
            return Encoding.UTF8.GetBytes(encodedText);
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// The flag makes repeated Dispose calls harmless, so the stream is disposed at most once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (_fileStream != null)
                {
                    _fileStream.Dispose();
                }

                disposedValue = true;
            }
        }

        ~FileWritingSession()
        {
            Dispose(false);
        }

        /// <summary>
        /// Suppressing finalization after disposal leaves nothing for the finalizer to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
