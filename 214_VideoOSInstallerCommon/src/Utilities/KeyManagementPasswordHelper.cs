using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using Microsoft.Extensions.Logging;
using VideoOS.Diagnostics.Logging;
using VideoOS.Installer.Common.Properties;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Database.KeyManagement;
using VideoOS.Utilities.Security;
using VideoOS.Utilities.Telemetry;

namespace VideoOS.Installer.Common.Utilities
{
    /// <summary>
    /// Inspect a Key Manager to determine behavior for an upgrade-installation.
    /// </summary>
    public static class KeyManagementPasswordHelper
    {
        /// <summary>
        /// Get the SystemPasswordMode based on the state of the Key Management subsystem.
        /// </summary>
        /// <param name="keyManager">KeyManager to communicate with.</param>
        /// <param name="globalData">GlobalData settings for SQL keep-data and create-database options.</param>
        /// <param name="logger">Logger to log internal state.</param>
        /// <returns>SystemPasswordMode wizard page mode.</returns>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "KeyManager")]
        public static SystemPasswordMode GetSystemPasswordMode(IKeyManager keyManager, IGlobalData globalData, ILogger logger)
        {
            if (keyManager == null)
            {
                throw new ArgumentNullException("keyManager");
            }

            if (globalData == null)
            {
                throw new ArgumentNullException("globalData");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            // Defaults when the keys are absent: keep data, do not create a database, which leads
            // on to checking the key manager state.
            var keepData = true;
            var createDatabase = false;

            if (globalData.TryGetValue("SQL-KEEP-DATA", out string value))
            {
                // Only "yes" in any case counts as true; any other present value, including empty,
                // means false.
                keepData = string.Equals("yes", value, StringComparison.OrdinalIgnoreCase);
            }

            if (globalData.TryGetValue("SQL-CREATE-DATABASE", out string value2))
            {
                createDatabase = string.Equals("yes", value2, StringComparison.OrdinalIgnoreCase);
            }

            // Discarding data or creating a database always asks for a new password and skips the
            // key manager query entirely.
            if (!keepData || createDatabase)
            {
                // We are _not_ keeping the existing credentials.
                // If a new database is created - we also want a new password.
                return SystemPasswordMode.CreateNewPassword;
            }

            var state = keyManager.GetKeyManagementState();
            switch (state)
            {
                case KeyManagementState.Disabled:
                    // No password is required.
                    return SystemPasswordMode.NoPasswordRequired;
                case KeyManagementState.Enabled:
                    // The user must enter the password to continue.
                    return SystemPasswordMode.EnterExistingPassword;
                case KeyManagementState.Uninitialized:
                    // A new password must be created.
                    return SystemPasswordMode.CreateNewPassword;
            }

            // Any state value not handled above is treated as a key storage error rather than
            // guessed at.
            throw new KeyStorageException(KeyStorageErrorCode.ServiceScriptIsTampered, "KeyManager returned unknown state.");
        }

        /// <summary>
        /// Check if the user-entered password is a correct password.
        /// </summary>
        /// <param name="keyManager">KeyManager to communicate with.</param>
        /// <param name="password">A secure string.</param>
        /// <param name="acceptEmptyPassword">Determines if the empty password is accepted.</param>
        /// <param name="logger">logger.</param>
        /// <returns>Empty string if password is ok. Otherwise an error message.</returns>
        public static string VerifyExistingPassword(IKeyManager keyManager, SecureString password, bool acceptEmptyPassword, ILogger logger)
        {
            if (keyManager == null)
            {
                throw new ArgumentNullException("keyManager");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            if (password == null)
            {
                var message = FormattableString.Invariant($"Password is null. Returning KeyManagementErrorIncorrectPassword error message.");
                logger.LogError(message);
                return Resources.KeyManagementErrorIncorrectPassword;
            }

            // An empty password is passed on to the key manager only when the caller allows it.
            if (password.Length == 0 && !acceptEmptyPassword)
            {
                var message = FormattableString.Invariant($"Password is 0 length where not allowed. Returning KeyManagementErrorIncorrectPassword error message.");
                logger.LogError(message);
                return Resources.KeyManagementErrorIncorrectPassword;
            }

            bool verified;
            try
            {
                // The decrypted plain text is handed to the key manager; a false result is
                // reported as an incorrect password, not an exception.
                verified = keyManager.VerifyPassword(SecureStringUtil.DecryptSecureString(password));
            }
            catch (KeyStorageException exception) when (exception.ErrorType == KeyStorageErrorCode.KeyIsMissing)
            {
                var message = FormattableString.Invariant($"Key is missing. Returning KeyManagementErrorIncorrectPassword error message.");
                logger.LogError(message);
                throw;
            }
            catch (KeyStorageException exception)
            {
                var message = FormattableString.Invariant($"{nameof(VerifyExistingPassword)} failed. KeyStorage error code = {exception.ErrorType}, exception was {exception}");
                logger.LogError(message);
                throw;
            }

            if (!verified)
            {
                return Resources.KeyManagementErrorIncorrectPassword;
            }

            // Empty string signals success; every failure path returns the incorrect-password
            // message or throws.
            return string.Empty;
        }

        /// <summary>
        /// Create a KeyManager based on the following GlobalData keys
        /// SQL_CONNECTION_STRING_MS
        /// SQL_CONNECTION_STRING_ES
        /// SQL_CONNECTION_STRING_LOG.
        /// </summary>
        /// <param name="logger">Logger to log internal state.</param>
        /// <returns>KeyManager or null.</returns>
        public static IKeyManager CreateKeyManager(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            // Sources are tried in order MS, ES, Log; a later key is read only while the current
            // string is null or empty.
            if (!GlobalData.TryGetValue("SQL_CONNECTION_STRING_MS", out string connectionString))
            {
                logger.LogWarning("Connection string for MS is not provided");
            }

            // If MS exists but is empty, the ES lookup overwrites it, so an empty MS value does
            // not block the fallback.
            if (string.IsNullOrEmpty(connectionString) &&
                !GlobalData.TryGetValue("SQL_CONNECTION_STRING_ES", out connectionString))
            {
                logger.LogWarning("Connection string for ES is not provided");
            }

            // The throw fires only when the Log key is absent and nothing earlier was usable; a
            // present but empty Log value passes through to the constructor below.
            if (string.IsNullOrEmpty(connectionString) &&
                !GlobalData.TryGetValue("SQL_CONNECTION_STRING_LOG", out connectionString))
            {
                logger.LogWarning("Connection string for Log Server is not provided");
                throw new InvalidOperationException("No SQL connection string defined for Management Server, Event Server or Log Server");
            }

            var connectionInfo = new DatabaseConnectionInfo(connectionString);
            var ilog = logger.GetILog();
            // One logger adapter is shared by the connection manager and the key manager.
            return KeyManagerFactory.CreateKeyManager(GlobalData.OemHelper.CompanyName, new SqlConnectionManager(connectionInfo, ilog), ilog);
        }
    }
}
