using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Exception that is thrown, when failing to configure the encryption on a recording storage because the provided old password is not matching.
	/// </summary>
	[System.Serializable]
	public class RecordingStorageEncryptionConfigurationIncorrectPasswordException : AdministrationSubsystemException
	{
		/// <summary>
		/// Indicating that an attempt was made to configure a RecordingStorage with an incorrect old encryption password
		/// </summary>
		public const int SqlErrorCode = 60097;

        /// <summary>
        /// Get the default ErrorCode value for the exception instance
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // 60097 means the old password supplied did not match; 60096 is not mapped in these
            // files.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingStorageEncryptionConfigurationIncorrectPasswordException"/> class.
        /// </summary>
        public RecordingStorageEncryptionConfigurationIncorrectPasswordException()
			: base(Properties.VmoResources.VMO60097)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageEncryptionConfigurationIncorrectPasswordException"/> class.
		/// </summary>
		/// <param name="ex">The database exception.</param>
		/// <param name="databaseError">The database error.</param>
		[SqlError(SqlErrorCode)]
		public RecordingStorageEncryptionConfigurationIncorrectPasswordException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
	}
}
