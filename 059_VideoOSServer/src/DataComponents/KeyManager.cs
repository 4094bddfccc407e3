/*
 * Loads the unencrypted master encryption key through a key reader that KeyManagerFactory provides
 * for the configured company name and SQL connection manager. A KeyStorageException is logged
 * twice, once as a readable message and once as the exception itself. It is then rethrown as a
 * ServerServiceException that carries the same message and keeps the original as its inner
 * exception. CreateMasterKeyFailureErrorMessage turns the storage error code into that message.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Server.Properties;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Database.KeyManagement;
using KeyStorageException = VideoOS.Utilities.Database.KeyManagement.KeyStorageException;

namespace VideoOS.Server.DataComponents
{
    internal sealed class KeyManager
    {
        private readonly ILogger _log;
        private readonly ISqlConnectionManager _sqlConnectionManager;

        public KeyManager(ISqlConnectionManager connectionManager, ILogger log)
        {
            _sqlConnectionManager = connectionManager;
            _log = log;
        }

        public byte[] LoadMasterKey()
        {
            try
            {
                // A new reader is requested on every call, and this class keeps no copy of the
                // key.
                var encryptionKeyReader = KeyManagerFactory.GetEncryptionKeyReader(OemResources.Instance.App.CompanyName, _sqlConnectionManager, _log);
                return encryptionKeyReader.GetUnencryptedKey();
            }
            catch (KeyStorageException keyStorageException)
            {
                _log.LogError("{MasterKeyFailureError}", CreateMasterKeyFailureErrorMessage(keyStorageException));
                _log.LogError("{Exception}", keyStorageException);
                throw new ServerServiceException(CreateMasterKeyFailureErrorMessage(keyStorageException), keyStorageException);
            }
        }

        private static string CreateMasterKeyFailureErrorMessage(KeyStorageException e)
        {
            // The three password-file codes share one disk-error message. Any code not listed here
            // falls back to the default load-error message.
            switch (e.ErrorType)
            {
                case KeyStorageErrorCode.PasswordFileCannotBeUnprotected:
                case KeyStorageErrorCode.PasswordFileLocationError:
                case KeyStorageErrorCode.AccessDeniedToPasswordFile:
                    return Messages.LoadPasswordDiskError();
                case KeyStorageErrorCode.KeyIsMissingFromDatabaseOnRead:
                    return Messages.EncryptionKeyIsMissing();
                case KeyStorageErrorCode.KeyEncryptionOperationFailed:
                    return Messages.EncryptionKeyReadError();
                default:
                    return Messages.DefaultEncryptionKeyLoadError();
            }
        }
    }
}
