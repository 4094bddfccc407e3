using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Result from an individual component during backup.
    /// </summary>
    public class BackupComponentResult : ComponentResult
    {
        /// <summary>
        /// The list of files that should be returned from the backup command.
        /// </summary>
        public IList<string> FilesHandled { get; private set; }

        /// <summary>
        /// The component specific error code. Is set to <c>Undefined</c> if Success is true.
        /// </summary>
        public VideoOS.Common.Integration.Command.BackupConfigError ComponentError { get; set; }

        /// <summary>
        /// Protected contructor as only derived classes should be able to create BackupComponentResult objects. 
        /// </summary>
        /// <param name="success"></param>
        /// <param name="filesHandled"></param>
        /// <param name="componentError"></param>
        /// <param name="englishErrorDescription"></param>
        /// <param name="errorParameters"></param>
        /// <param name="exception"></param>
        protected BackupComponentResult(bool success,
                                        IEnumerable<string> filesHandled,
                                        VideoOS.Common.Integration.Command.BackupConfigError componentError,
                                        string englishErrorDescription,
                                        string[] errorParameters,
                                        Exception exception)
            : base(success, englishErrorDescription, errorParameters, exception)
        {
            // When filesHandled is null, FilesHandled stays null, so error results carry no file
            // list and callers must not enumerate it without a check.
            if(filesHandled != null)
            {
                // The input is copied into a new list, so later changes to the caller's sequence
                // do not alter this result.
                FilesHandled = new List<string>(filesHandled);
            }
            ComponentError = componentError;
        }

        /// <summary>
        /// Creates a <c>BackupComponentResult</c> to indicate a successful backup operation for the component.
        /// </summary>
        /// <param name="filesHandled"></param>
        /// <returns>The newly created error result.</returns>
        public static BackupComponentResult CreateSuccessResult(IEnumerable<string> filesHandled)
        {
            // A success result always carries Undefined as its error code, which lets callers tell
            // it apart from a real component error.
            return new BackupComponentResult(true, filesHandled, VideoOS.Common.Integration.Command.BackupConfigError.Undefined, null, null, null);
        }

        /// <summary>
        /// Creates a <c>BackupComponentResult</c> to indicate an unsuccessful backup operation for the component.
        /// </summary>
        /// <param name="componentError">The id of the component error that occurred.</param>
        /// <param name="englishErrorDescription">The error description in English used for logging.</param>
        /// <param name="errorParameters">The parameters in the error description used for logging.</param>
        /// <param name="exception">The exception that occurred, if any.</param>
        /// <returns>The newly created error result.</returns>
        public static BackupComponentResult CreateErrorResult(VideoOS.Common.Integration.Command.BackupConfigError componentError, string englishErrorDescription, string[] errorParameters, Exception exception)
        {
            // Error results pass no files, so FilesHandled is null on every result this method
            // creates.
            return new BackupComponentResult(false, null, componentError, englishErrorDescription, errorParameters, exception);
        }
    }
}
