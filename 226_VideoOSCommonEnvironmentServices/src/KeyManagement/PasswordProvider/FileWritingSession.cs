/*
 * Holds a password file open and writes the password into it, encrypted with Windows data
 * protection at machine scope. The constructor first creates the folder with access rules for the
 * given account through the secure-folder service, then opens or creates the file. The stream
 * stays open until Dispose. Write protects the password and writes it, but the bytes are sure to
 * reach the file only once the stream is disposed, which callers do with a using block.
 */
using System;
using System.IO;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using VideoOS.Common.EnvironmentServices.Security;

namespace VideoOS.Common.EnvironmentServices.KeyManagement.PasswordProvider
{
    [SupportedOSPlatform("Windows")]
    internal class FileWritingSession : IWritingSession
    {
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

            _secureFolder = secureFolder ?? throw new ArgumentNullException(nameof(secureFolder));
            _folderPath = folderPath;
            _accountName = accountName;
            _userAccountReadOnly = userAccountReadOnly;

            // The folder and its permissions are set up before the file is opened, so if opening
            // then fails, the folder stays in place.
            CreateFolderAndSetPermission();
            try
            {
                var filepath = Path.Combine(folderPath, filename);
                // OpenOrCreate does not truncate; Write trims the file to the written length, so no
                // old trailing bytes remain.
                _fileStream = new FileStream(filepath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            }
            catch (Exception e) when (e is PathTooLongException or DirectoryNotFoundException or ArgumentOutOfRangeException or IOException or NotSupportedException)
            {
                // FileNotFoundException is an IOException, so it is reported here as a location
                // error too.
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileLocationError, "Could not create or write to file.", e);
            }

            // Unfortunately .Net driver for sonarqube does not recognize `SecurityException`nor `System.Runtime.CompilerServices.ExtensionAttribute
            catch (Exception e) when (e is UnauthorizedAccessException or SecurityException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.AccessDeniedToPasswordFile, "File and/or folder security settings are wrong.", e);
            }
        }

        public void Write(string password)
        {
            byte[] encodedText;
            try
            {
                // The password is protected with no entropy at LocalMachine scope, the same
                // pairing FilePasswordProvider.ReadPassword uses to unprotect it.
                encodedText = ProtectedData.Protect(Encode(password), null, DataProtectionScope.LocalMachine);
            }

            // Unfortunately .Net driver for sonarqube does not recognize `CryptographicException`nor `System.Runtime.CompilerServices.ExtensionAttribute`
            catch (Exception e) when (e is ArgumentNullException or CryptographicException or NotSupportedException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileCannotBeProtected, "Failed to protect data.", e);
            }

            // Writes at the stream's current position, so a second Write in the same session lands
            // after the first blob. Example: replacing a 300-byte file with a 250-byte blob leaves
            // the length at 250 after SetLength.
            _fileStream.Write(encodedText, 0, encodedText.Length);
            _fileStream.SetLength(_fileStream.Position);
        }

        private void CreateFolderAndSetPermission()
        {
            try
            {
                // Only FileAccessControlException is turned into KeyStorageException; other errors
                // from the secure-folder service pass through unchanged.
                _secureFolder.CreateSecureFolder(_folderPath, _accountName, _userAccountReadOnly);
            }
            catch (FileAccessControlException e)
            {
                throw new KeyStorageException(KeyStorageErrorCode.PasswordFileLocationError, "Couldn't create secure folder. See inner exception for more details.", e);
            }
        }

        private static byte[] Encode(string encodedText)
        {
            return Encoding.UTF8.GetBytes(encodedText);
        }

        #region IDisposable Support

        private bool disposedValue = false;

        /// <summary>
        /// The first call disposes the stream, whichever way it is reached, and later calls do
        /// nothing. The stream is null only when the constructor threw before opening it.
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

        /// <summary>
        /// Finalizer in case the Dispose method is not called.
        /// </summary>
        ~FileWritingSession()
        {
            // Do not change this code. Put cleanup code in Dispose(disposing bool) above.
            Dispose(false);
        }

        /// <summary>
        /// Cleans up disposable objects.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(disposing bool) above.
            Dispose(true);
            // After an explicit Dispose the finalizer is not run.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
