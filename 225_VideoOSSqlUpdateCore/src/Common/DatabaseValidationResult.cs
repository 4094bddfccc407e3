/*
 * The status values are distinct powers of two, so several can be combined with bitwise OR. A
 * result pairs such a status with an error message.
 */
using System;

namespace VideoOS.SqlUpdate.Core.Common
{
    /// <summary>
    /// With Flags, Create | EmptyDatabase gives 4 | 8 = 12, holding both outcomes in one value.
    /// </summary>
    [Flags]
    public enum DatabaseValidationStatus
    {
        Success = 1,
        Delete = 2,
        Create = 4,
        EmptyDatabase = 8,
        Upgrade = 16,
        VersionTooLow = 32,
        DatabaseTypeDowngradeNotSupported = 64,
        DatabaseCreationNotSupported = 128,
        DatabaseVersionDowngradeNotSupported = 256,
    }

    public class DatabaseValidationResult
    {
        public DatabaseValidationStatus Status { get; }
        public string ErrorMessage { get; }

        public DatabaseValidationResult(DatabaseValidationStatus status, string errorMessage)
        {
            Status = status;
            ErrorMessage = errorMessage;
        }
    }
}
