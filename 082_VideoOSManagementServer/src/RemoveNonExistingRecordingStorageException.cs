using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Exception that is thrown when failing to remove a RecordingStorage 
	/// as the RecordingStorage does no longer exist.
	/// </summary>
	[System.Serializable]
	public class RemoveNonExistingRecordingStorageException : AdministrationSubsystemException
	{
		/// <summary>
		/// Indicating that trying to removed a RecordingStorage that does no longer 
		/// exist failed.
		/// </summary>
		public const int SqlErrorCode = 60028;

        /// <summary>
        /// Get the default ErrorCode value for the exception instance
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Database error 60028 maps to this type through the SqlError attribute, so that
            // number must not be reused for another exception.
            get { return SqlErrorCode; }
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="RemoveNonExistingRecordingStorageException"/> class.
		/// </summary>
		public RemoveNonExistingRecordingStorageException()
			: base(Properties.VmoResources.VMO60028)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="RemoveNonExistingRecordingStorageException"/> class.
		/// </summary>
		/// <param name="ex">The database exception.</param>
		/// <param name="databaseError">The database error.</param>
		[SqlError(SqlErrorCode)]
		public RemoveNonExistingRecordingStorageException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
	}
}
