/*
 * Key storage failure reasons, grouped by source: the database key, the password file, key
 * encryption, the database and its stored procedures, and unknown errors. Values are implicit from
 * zero, so inserting a member mid-list shifts every later value.
 */
namespace VideoOS.Utilities.Database.KeyManagement
{
    public enum KeyStorageErrorCode
    {
        KeyIsMissingFromDatabaseOnRead,
        KeyIsMissingFromDatabaseOnUpdating,
        PasswordFileLocationError,
        AccessDeniedToPasswordFile,
        PasswordFileCannotBeUnprotected,
        PasswordFileCannotBeProtected,
        KeyEncryptionOperationFailed,
        UnknownDatabaseError,
        RequestedDatabaseCannotBeFound,
        StoredProcedureNotFound,
        PasswordFileInUse,
        PasswordFileSecurity,
        UnknownError
    }
}
