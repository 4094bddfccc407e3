using System;

namespace VideoOS.DatabaseUtility.MediaStorage
{
    /// <summary>
    /// An error of the media storage reader, with what went wrong (the offline client maps each to its own message).
    /// </summary>
    public class MediaStorageUtilityException : UtilityException
    {
        public enum ErrorCode
        {
            DatabaseNotOpen,
            DatabaseStateException,
            FailedOpeningDabase,
            MissingTable,
            ReadConfigurationError,
            RepairFailed,
            BankNotEncrypted,
            UnsupportedEncryption
        }

        public MediaStorageUtilityException(ErrorCode error, string errorMessage) : base(errorMessage)
        {
            Error = error;
        }

        public ErrorCode Error { get; }
    }
}
