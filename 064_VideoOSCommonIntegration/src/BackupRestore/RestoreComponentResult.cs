using System;

namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Result from an individual component during restore.
    /// </summary>
    public class RestoreComponentResult : ComponentResult
    {
        /// <summary>
        /// Id of the error that occurred in the component during restore.
        /// </summary>
        public RestoreConfigError ComponentError { get; set; }

        /// <summary>
        /// Protected contructor as only derived classes should be able to create RestoreComponentResult objects. 
        /// </summary>
        /// <param name="success"></param>
        /// <param name="componentError"></param>
        /// <param name="englishErrorDescription"></param>
        /// <param name="errorParameters"></param>
        /// <param name="exception"></param>
        protected RestoreComponentResult(bool success,
                                        RestoreConfigError componentError,
                                        string englishErrorDescription,
                                        string[] errorParameters,
                                        Exception exception)
            : base(success, englishErrorDescription, errorParameters, exception)
        {
            // Success results leave this as Undefined; only error results carry a real error id.
            ComponentError = componentError;
        }

        /// <summary>
        /// Creates a <c>RestoreComponentResult</c> to indicate a successful restore operation for the component.
        /// </summary>
        /// <returns>The newly created error result.</returns>
        public static RestoreComponentResult CreateSuccessResult()
        {
            // Success carries no description, parameters or exception, so all three are null.
            return new RestoreComponentResult(true, RestoreConfigError.Undefined, null, null, null);
        }

        /// <summary>
        /// Creates a <c>RestoreComponentResult</c> to indicate an unsuccessful restore operation for the component.
        /// </summary>
        /// <param name="componentError">The id of the component error that occurred.</param>
        /// <param name="englishErrorDescription">The error description in English used for logging.</param>
        /// <param name="errorParameters">The parameters in the error description used for logging.</param>
        /// <param name="exception">The exception that occurred, if any.</param>
        /// <returns>The newly created error result.</returns>
        public static RestoreComponentResult CreateErrorResult(RestoreConfigError componentError, string englishErrorDescription, string[] errorParameters, Exception exception)
        {
            // The exception may be null when the failure came from a check rather than a thrown
            // error.
            return new RestoreComponentResult(false, componentError, englishErrorDescription, errorParameters, exception);
        }
    }
}
