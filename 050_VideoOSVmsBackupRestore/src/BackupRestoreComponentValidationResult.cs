namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// Component result for component processing.
    /// </summary>
    public abstract class ComponentResult
    {
        /// <summary>
        /// Success?
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// Error Description?
        /// </summary>
        public string EnglishErrorDescription { get; set; }

        /// <summary>
        /// Error parameters.
        /// </summary>
        public string[] ErrorParameters { get; private set; }

        /// <summary>
        /// The exception that happened.
        /// </summary>
        public System.Exception Exception { get;  set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="success">Is successfull?</param>
        /// <param name="englishErrorDescription">Error description.</param>
        /// <param name="errorParameters">Error parameters.</param>
        /// <param name="exception">The exception that happened.</param>
        protected ComponentResult(
            bool success,
            string englishErrorDescription,
            string[] errorParameters,
            System.Exception exception)
        {
            // Setters are public, so callers can change Success and the description after the
            // factory has built the result.
            this.Success = success;
            this.EnglishErrorDescription = englishErrorDescription;
            // The array is stored as given, not copied, so later changes by the caller show
            // through this property.
            this.ErrorParameters = errorParameters;
            this.Exception = exception;
        }
    }

    /// <summary>
    /// The result of a backup component processing.
    /// </summary>
    public class BackupComponentResult : ComponentResult
    {
        /// <summary>
        /// Which files that are handled.
        /// </summary>
        public System.Collections.Generic.IList<string> FilesHandled { get; private set; }

        /// <summary>
        /// Which backup error code was returned, if any.
        /// </summary>
        public BackupConfigManager.BackupConfigError ComponentError { get; set; }

        /// <summary>
        /// Create a result.
        /// </summary>
        /// <param name="success">Successfull?</param>
        /// <param name="filesHandled">What file names are handled?</param>
        /// <param name="englishErrorDescription">What error happened in English for error messages.</param>
        /// <param name="errorParameters">What parameters associated to the error.</param>
        /// <param name="exception">The exception that happened.</param>
        protected  BackupComponentResult(bool success, System.Collections.Generic.IEnumerable<string> filesHandled, BackupConfigManager.BackupConfigError componentError, string englishErrorDescription, string[] errorParameters, System.Exception exception) : 
            base(success, englishErrorDescription, errorParameters, exception)
        {
            // With a null list, FilesHandled stays null rather than empty. Error results always
            // take this path.
            if (filesHandled != null)
            {
                // Copies the sequence once, so a lazy enumerable is evaluated here and later
                // changes to the source are not seen.
                this.FilesHandled = new System.Collections.Generic.List<string>(filesHandled);
            }
            this.ComponentError = componentError;
        }

        /// <summary>
        /// Success with no error code. A null filesHandled leaves FilesHandled null, which makes
        /// BackupConfigManager.Backup fail when it appends the names.
        /// </summary>
        public static BackupComponentResult CreateSuccessResult(System.Collections.Generic.IEnumerable<string> filesHandled)
        {
            return new BackupComponentResult(true, filesHandled, BackupConfigManager.BackupConfigError.Undefined, null, null, null);
        }

        /// <summary>
        /// Failure result. FilesHandled is always null here, so callers must check Success before
        /// reading it.
        /// </summary>
        public static BackupComponentResult CreateErrorResult(
            BackupConfigManager.BackupConfigError componentError, 
            string englishErrorDescription, 
            string[] errorParameters,
            System.Exception exception)
        {
            // The exception is only carried along. Nothing here logs or rethrows it.
            return new BackupComponentResult(false, null, componentError, englishErrorDescription, errorParameters, exception);
        }
    }

    /// <summary>
    /// The result of a restore component processing.
    /// </summary>
    public class RestoreComponentResult : ComponentResult
    {
        /// <summary>
        /// Which backup error code was returned, if any.
        /// </summary>
        public VideoOS.Vms.BackupRestore.RestoreConfigError ComponentError { get; set; }

        /// <summary>
        /// Create a result.
        /// </summary>
        /// <param name="success">Successfull?</param>
        /// <param name="englishErrorDescription">What error happened in English for error messages.</param>
        /// <param name="errorParameters">What parameters associated to the error.</param>
        /// <param name="exception">The exception that happened.</param>
        protected RestoreComponentResult(
            bool success,
            VideoOS.Vms.BackupRestore.RestoreConfigError componentError,
            string englishErrorDescription,
            string[] errorParameters,
            System.Exception exception) :
            base(success, englishErrorDescription, errorParameters, exception)
        {
            // Undefined is used as the "no error" value by the success factory.
            this.ComponentError = componentError;
        }

        /// <summary>
        /// Success with RestoreConfigError.Undefined and no description, parameters or exception.
        /// </summary>
        public static RestoreComponentResult CreateSuccessResult()
        {
            return new RestoreComponentResult(true, RestoreConfigError.Undefined, null, null, null);
        }

        /// <summary>
        /// Failure result. The caller supplies the error code, which should be something other than
        /// Undefined so it can be told apart from success.
        /// </summary>
        public static RestoreComponentResult CreateErrorResult(
            VideoOS.Vms.BackupRestore.RestoreConfigError componentError,
            string englishErrorDescription,
            string[] errorParameters,
            System.Exception exception)
        {
            return new RestoreComponentResult(false, componentError, englishErrorDescription, errorParameters, exception);
        }
    }
}
