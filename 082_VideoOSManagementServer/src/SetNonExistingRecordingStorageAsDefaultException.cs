using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception that is thrown when failing to set a RecordingStorge as the default RecordingStorage as the StorageName can not be found.
    /// </summary>
    [System.Serializable]
    public class SetNonExistingRecordingStorageAsDefaultException : AdministrationSubsystemException
    {
        /// <summary>
        /// Indicating that trying to set a new default RecordingStorage failed
        /// </summary>
        public const int SqlErrorCode = 60100;

        /// <summary>
        /// Get the default ErrorCode value for the exception instance
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Also thrown directly by SetRecordingStorageAsDefault when no owning recording server
            // is found.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetNonExistingRecordingStorageAsDefaultException"/> class.
        /// </summary>
		public SetNonExistingRecordingStorageAsDefaultException()
			: base(Properties.VmoResources.VMO60100)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SetNonExistingRecordingStorageAsDefaultException"/> class.
        /// </summary>
        /// <param name="ex">The database exception.</param>
        /// <param name="databaseError">The database error.</param>
        [SqlError(SqlErrorCode)]
        public SetNonExistingRecordingStorageAsDefaultException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
    }
}
