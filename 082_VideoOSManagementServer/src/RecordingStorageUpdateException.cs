using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Exception that is thrown, when failing to update a RecordingStorage.
	/// </summary>
	[System.Serializable]
	public class RecordingStorageUpdateException : AdministrationSubsystemException
	{
		/// <summary>
		/// Indicating that an attempt was made to update a non-existing RecordingStorage
		/// </summary>
		public const int SqlErrorCode = 60027;

        /// <summary>
        /// Get the default ErrorCode value for the exception instance
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // 60027 is also thrown directly by ValidateEncryptionPassword when the storage has no
            // owning server.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingStorageUpdateException"/> class.
        /// </summary>
        public RecordingStorageUpdateException()
			: base(Properties.VmoResources.VMO60027)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageUpdateException"/> class.
		/// </summary>
		/// <param name="ex">The database exception.</param>
		/// <param name="databaseError">The database error.</param>
		[SqlError(SqlErrorCode)]
		public RecordingStorageUpdateException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
	}
}
