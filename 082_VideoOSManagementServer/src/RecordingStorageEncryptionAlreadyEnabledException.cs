using System;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Originally exception that is thrown, when failing to configure we could not use encryption password on a recording storage which is already configured.
    /// But today it will used to reject when trying to apply the first password (no update to existing data) with a encrypion selection of "None"
	/// </summary>
	[Serializable]
	public class RecordingStorageEncryptionAlreadyEnabledException : AdministrationSubsystemException
	{
		/// <summary>
		/// Indicating that the encryption configuration of a RecordingStorage was rejected
		/// </summary>
		public const int SqlErrorCode = 60094;

        /// <summary>
        /// Get the default ErrorCode value for the exception instance
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Despite the type name, 60094 also rejects a first password when encryption is set to
            // None.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingStorageEncryptionAlreadyEnabledException"/> class.
        /// </summary>
        public RecordingStorageEncryptionAlreadyEnabledException()
			: base(Properties.VmoResources.VMO60094)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageEncryptionAlreadyEnabledException"/> class.
		/// </summary>
		/// <param name="ex">The database exception.</param>
		/// <param name="databaseError">The database error.</param>
        [SqlError(SqlErrorCode)]
		public RecordingStorageEncryptionAlreadyEnabledException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
	}
}
