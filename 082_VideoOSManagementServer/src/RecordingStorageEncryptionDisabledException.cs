using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Exception that is thrown, when failing to configure a password on a recording storage because encryption has not been configured yet.
	/// </summary>
	[System.Serializable]
	public class RecordingStorageEncryptionDisabledException : AdministrationSubsystemException
	{
		/// <summary>
		/// Indicating that an attempt was made to configure a password on a RecordingStorage without encryption
		/// </summary>
		public const int SqlErrorCode = 60098;

        /// <summary>
        /// Get the default ErrorCode value for the exception instance
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // 60098 means a password was sent to a storage that has no encryption configured.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingStorageEncryptionDisabledException"/> class.
        /// </summary>
        public RecordingStorageEncryptionDisabledException()
			: base(Properties.VmoResources.VMO60098)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageEncryptionDisabledException"/> class.
		/// </summary>
		/// <param name="ex">The database exception.</param>
		/// <param name="databaseError">The database error.</param>
		[SqlError(SqlErrorCode)]
		public RecordingStorageEncryptionDisabledException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
	}
}
