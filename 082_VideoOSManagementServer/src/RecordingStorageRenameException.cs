using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Exception that is thrown when failing to rename a RecordingStorage as the name 
	/// already exist.
	/// </summary>
	[System.Serializable]
	public class RecordingStorageRenameException : AdministrationSubsystemException
	{
		/// <summary>
		/// Indicating that renaming a RecordingStorage failed due to the name already 
		/// existing.
		/// </summary>
		public const int SqlErrorCode = 60026;

        /// <summary>
        /// Get the default ErrorCode value for the exception instance
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Error 60026 is used for rename clashes, while 60025 is used for clashes on creation.
            get { return SqlErrorCode; }
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageRenameException"/> class.
		/// </summary>
		/// <param name="storageName">Name.</param>
		/// <param name="recordingServerName">The name of the RecordingServer.</param>
		public RecordingStorageRenameException(string storageName, string recordingServerName)
			: base(FormatMessage(storageName, recordingServerName))
		{
			// The parameter keys and names must stay the same as in
			// RecordingStorageCreationException, because clients may rely on them.
			MessageParameters.Add(0, new MessageParameter(0, "StorageName", storageName));
			MessageParameters.Add(1, new MessageParameter(1, "RecordingServerName", recordingServerName));
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageRenameException"/> class.
		/// </summary>
		/// <param name="ex">The database exception.</param>
		/// <param name="databaseError">The database error.</param>
		[SqlError(SqlErrorCode)]
		public RecordingStorageRenameException(DatabaseException ex, DatabaseError databaseError)
			: this(databaseError.ExtractString("name"), databaseError.ExtractString("recordingServerName"))
		{
		}


		private static string FormatMessage(string storageName, string recordingServerName)
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.VmoResources.VMO60026, storageName, recordingServerName);
		}
	}
}
