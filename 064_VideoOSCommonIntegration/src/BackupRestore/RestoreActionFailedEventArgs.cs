namespace VideoOS.Common.Integration.BackupRestore
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Argument for restore script failed event.
    /// </summary>
    public class RestoreActionFailedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public RestoreConfigActionStatus ActionStatus { get; private set; }

        /// <summary>
        /// Gets the error code.
        /// </summary>
        /// <value>
        /// The error code.
        /// </value>
        public RestoreConfigError ErrorCode { get; private set; }

        /// <summary>
        /// Gets the English error description.
        /// </summary>
        /// <value>
        /// The English error description.
        /// </value>
        public string EnglishErrorDescription { get; private set; }

        /// <summary>
        /// Gets the error parameters.
        /// </summary>
        /// <value>
        /// The error parameters.
        /// </value>
        public IList<string> ErrorParameters { get; private set; }

        /// <summary>
        /// Gets the action exception.
        /// </summary>
        /// <value>
        /// The action exception.
        /// </value>
        public Exception ActionException { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RestoreActionFailedEventArgs"/> class.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="errorCode">The error code.</param>
        /// <param name="englishErrorDescription">The English error description.</param>
        /// <param name="errorParameters">The error parameters.</param>
        /// <param name="actionException">The action exception.</param>
        public RestoreActionFailedEventArgs(RestoreConfigActionStatus status, RestoreConfigError errorCode, string englishErrorDescription, IList<string> errorParameters, Exception actionException)
        {
            // Values are stored as given, with no null checks, so ErrorParameters and
            // ActionException can be null and handlers must test them. The parameter list is kept
            // by reference, not copied, so later changes by the caller show through this property.
            // The English description is separate from ErrorCode so that a handler can localize
            // from the code and parameters and still log the English text.
            ActionStatus = status;
            ErrorCode = errorCode;
            EnglishErrorDescription = englishErrorDescription;
            ErrorParameters = errorParameters;
            ActionException = actionException;
        }
    }
}
