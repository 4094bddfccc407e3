using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Exception that is thrown, when failing to configure the encryption on a recording storage as there is already an encryption password change pending.
	/// </summary>
	[System.Serializable]
	public class RecordingStorageEncryptionConfigurationPendingException : AdministrationSubsystemException
	{
		/// <summary>
		/// Indicating that an attempt was made to configure a RecordingStorage with a pending encryption password change
		/// </summary>
		public const int SqlErrorCode = 60095;

        /// <summary>
        /// Get the default ErrorCode value for the exception instance
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // 60095 signals that an earlier password change has not completed yet.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingStorageEncryptionConfigurationPendingException"/> class.
        /// </summary>
        public RecordingStorageEncryptionConfigurationPendingException()
			: base(Properties.VmoResources.VMO60095)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageEncryptionConfigurationPendingException"/> class.
		/// </summary>
		/// <param name="ex">The database exception.</param>
		/// <param name="databaseError">The database error.</param>
		[SqlError(SqlErrorCode)]
		public RecordingStorageEncryptionConfigurationPendingException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
	}
}
