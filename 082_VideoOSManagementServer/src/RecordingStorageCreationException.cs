using System.Globalization;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Exception that is thrown when failing to create a RecordingStorage as the name 
	/// already exist.
	/// </summary>
	[System.Serializable]
	public class RecordingStorageCreationException : AdministrationSubsystemException
	{
		/// <summary>
		/// Indicating that creating a RecordingStorage failed due to the name already 
		/// existing.
		/// </summary>
		public const int SqlErrorCode = 60025;

        /// <summary>
        /// Get the default ErrorCode value for the exception instance
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // The same number is both the database error mapped via SqlError and the error code
            // reported to clients.
            get { return SqlErrorCode; }
        }

        /// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageCreationException"/> class.
		/// </summary>
		/// <param name="storageName">Name.</param>
		/// <param name="recordingServerName">The name of the RecordingServer.</param>
		public RecordingStorageCreationException(string storageName, string recordingServerName)
			: base(FormatMessage(storageName, recordingServerName))
		{
			// The parameters are keyed by position, matching the placeholders {0} and {1} in the
			// VMO60025 resource.
			MessageParameters.Add(0, new MessageParameter(0, "StorageName", storageName));
			MessageParameters.Add(1, new MessageParameter(1, "RecordingServerName", recordingServerName));
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="RecordingStorageCreationException"/> class.
		/// </summary>
		/// <param name="ex">The database exception.</param>
		/// <param name="databaseError">The database error.</param>
		[SqlError(SqlErrorCode)]
		public RecordingStorageCreationException(DatabaseException ex, DatabaseError databaseError)
			: this(databaseError.ExtractString("name"), databaseError.ExtractString("recordingServerName"))
		{
		}


		private static string FormatMessage(string storageName, string recordingServerName)
		{
			// InvariantCulture keeps the formatting independent of the server's locale.
			return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60025, storageName, recordingServerName);
		}
	}
}
