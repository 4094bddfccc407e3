using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Exception that is thrown, when failing to configure the encryption on a recording storage.
	/// </summary>
	[System.Serializable]
	public class RecordingStorageConfigureEncryptionException : AdministrationSubsystemException
	{
		/// <summary>
		/// Indicating that configuring the encryption on a RecordingStorage failed
		/// </summary>
		public const int SqlErrorCode = 60093;

        /// <summary>
        /// Get the default ErrorCode value for the exception instance
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // 60093 is the general failure for encryption configuration; the more specific cases
            // use 60094 to 60098.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingStorageConfigureEncryptionException"/> class.
        /// </summary>
        public RecordingStorageConfigureEncryptionException()
			: base(Properties.VmoResources.VMO60093)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageConfigureEncryptionException"/> class.
		/// </summary>
		/// <param name="ex">The database exception.</param>
		/// <param name="databaseError">The database error.</param>
		[SqlError(SqlErrorCode)]
		public RecordingStorageConfigureEncryptionException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
	}
}
