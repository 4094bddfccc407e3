using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Exception that is thrown when failing to remove a RecordingStorage 
	/// as the it is configured to be the default RecordingStorage.
	/// </summary>
	[System.Serializable]
	public class RemoveDefaultRecordingStorageException : AdministrationSubsystemException
	{
		/// <summary>
		/// Indicating that trying to remove the default RecordingStorage 
		/// failed.
		/// </summary>
		public const int SqlErrorCode = 60029;

        /// <summary>
        /// Get the default ErrorCode value for the exception instance
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // 60029 is raised when the storage to be removed is the configured default.
            get { return SqlErrorCode; }
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="RemoveDefaultRecordingStorageException"/> class.
		/// </summary>
		public RemoveDefaultRecordingStorageException()
			: base(Properties.VmoResources.VMO60029)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveDefaultRecordingStorageException"/> class.
		/// </summary>
		/// <param name="ex">The database exception.</param>
		/// <param name="databaseError">The database error.</param>
		[SqlError(SqlErrorCode)]
		public RemoveDefaultRecordingStorageException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
	}
}
