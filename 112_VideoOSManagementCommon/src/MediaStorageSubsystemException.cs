namespace VideoOS.Management.Common
{
    /// <summary>
    /// Base class for exceptions generated on the MediaStorageSubsystem.
    /// </summary>
    public class MediaStorageSubsystemException : RecorderSubsystemException
    {
        /// <summary>
        /// Gets the default error code for this type of exception. Derived classes must override this to specify the exact error code as specified in the LocaleBundle.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // -1 matches VmoServiceException.InvalidErrorCode. ErrorCode falls back to this
                // only while no nonzero code has been set.
                return -1;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaStorageSubsystemException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public MediaStorageSubsystemException(string message)
            : base(message)
        {
        }
    }
}
