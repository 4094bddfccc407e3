using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Exception that is thrown, when the recording storage is configured with an encryption method that is not longer supported.
	/// </summary>
	[System.Serializable]
	public class RecordingStorageInvalidEncryptionMethodException : AdministrationSubsystemException
	{
		/// <summary>
		/// Indicating that an attempt was made to configure a RecordingStorage with an unsupported encryption method
		/// </summary>
		public const int SqlErrorCode = 60092;

        /// <summary>
        /// Get the default ErrorCode value for the exception instance
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Database error 60092 is mapped here when an encryption method is not supported.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingStorageInvalidEncryptionMethodException"/> class.
        /// </summary>
        public RecordingStorageInvalidEncryptionMethodException()
			: base(Properties.VmoResources.VMO60092)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageInvalidEncryptionMethodException"/> class.
		/// </summary>
		/// <param name="ex">The database exception.</param>
		/// <param name="databaseError">The database error.</param>
		[SqlError(SqlErrorCode)]
		public RecordingStorageInvalidEncryptionMethodException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
	}
}
