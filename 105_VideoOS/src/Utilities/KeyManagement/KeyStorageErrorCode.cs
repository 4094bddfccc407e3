namespace VideoOS.Utilities.KeyManagement
{
    /// <summary>
    /// Enumerates all error codes that may occur while accesing key and password.
    /// </summary>
    public enum KeyStorageErrorCode
    {
        /// <summary>
        /// The key is missing in the database
        /// </summary>
        KeyIsMissingFromDatabaseOnRead,

        /// <summary>
        /// The key is missing in database to be updated
        /// </summary>
        KeyIsMissingFromDatabaseOnUpdating,

        /// <summary>
        /// This error code is returned when the mirror folder
        /// where the unprotected password copy should be stored
        /// cannot be created.
        /// </summary>
        PasswordFileLocationError,

        /// <summary>
        /// This error code is returned when access to the
        /// mirror file cannot be obtained.
        /// </summary>
        AccessDeniedToPasswordFile,

        /// <summary>
        /// This error code is returned when the mirror file
        /// cannot be unprotected, or is missing.
        /// </summary>
        PasswordFileCannotBeUnprotected,

        /// <summary>
        /// This error code is returned when the mirror file
        /// cannot be protected using the technology.
        /// </summary>
        PasswordFileCannotBeProtected,

        /// <summary>
        /// This error code is returned when the encryption/decryption
        /// operation failed.
        /// </summary>
        KeyEncryptionOperationFailed,

        /// <summary>
        /// An unknown database error occured
        /// </summary>
        UnknownDatabaseError,

        /// <summary>
        /// The requested database was not available on the SQL server.
        /// </summary>
        RequestedDatabaseCannotBeFound,

        /// <summary>
        /// The specified stored procedure is not available on the SQL server
        /// </summary>
        StoredProcedureNotFound,

        /// <summary>
        /// The password file is currently in use by another process
        /// </summary>
        PasswordFileInUse,

        /// <summary>
        /// Access to the password file is denied
        /// </summary>
        PasswordFileSecurity,

        /// <summary>
        /// Some unknown error occured
        /// </summary>
        UnknownError
    }
}
