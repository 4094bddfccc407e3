namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception that is thrown when recording storage information cannot be retrieved
    /// </summary>
    [System.Serializable]
	public class RecordingStorageInformationException : AdministrationSubsystemException
	{
        /// <summary>
        /// Get the default ErrorCode value for the exception instance
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // This type has no SqlErrorCode constant or SqlError constructor, so database errors
            // never map to it; it is only thrown directly.
            get { return 61103; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingStorageInformationException"/> class.
        /// </summary>
		public RecordingStorageInformationException()
			: base(Properties.VmoResources.VMO61103)
		{
		}
    }
}
