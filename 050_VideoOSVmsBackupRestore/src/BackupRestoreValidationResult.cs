namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// Validation result for component processing.
    /// </summary>
    public abstract class ValidationResult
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
        /// Constructor.
        /// </summary>
        /// <param name="success">Is successfull?</param>
        /// <param name="englishErrorDescription">Error description.</param>
        /// <param name="errorParameters">Error parameters.</param>
        protected ValidationResult(
            bool success,
            string englishErrorDescription,
            string[] errorParameters)
        {
            // Success is settable after construction, so it can disagree with ValidationError if
            // changed by a caller.
            this.Success = success;
            this.EnglishErrorDescription = englishErrorDescription;
            // Stored by reference. Null on success.
            this.ErrorParameters = errorParameters;
        }
    }

    /// <summary>
    /// The result of a backup validation processing.
    /// </summary>
    public class BackupValidationResult : ValidationResult
    {
        /// <summary>
        /// Which backup error code was returned, if any.
        /// </summary>
        public BackupConfigManager.BackupConfigError ValidationError { get; set; }

        /// <summary>
        /// Private constructor.
        /// </summary>
        /// <param name="success">Success.</param>
        /// <param name="validationError">Validation error.</param>
        /// <param name="englishErrorDescription">Error description.</param>
        /// <param name="errorParameters">Error parameters.</param>
        private BackupValidationResult(bool success, BackupConfigManager.BackupConfigError validationError, string englishErrorDescription, string[] errorParameters) : base(success, englishErrorDescription, errorParameters)
        {
            // Undefined means no error. Only the factories below can create instances, which keeps
            // success paired with Undefined.
            ValidationError = validationError;
        }

        /// <summary>
        /// Used by components that pass ValidateForBackup. BackupConfigManager.Backup only reads
        /// Success, ValidationError, EnglishErrorDescription and ErrorParameters.
        /// </summary>
        public static BackupValidationResult CreateSuccessResult()
        {
            return new BackupValidationResult(true, BackupConfigManager.BackupConfigError.Undefined, null, null);
        }

        /// <summary>
        /// A failure here makes Backup stop before any component is backed up, and the error code
        /// is passed through unchanged.
        /// </summary>
        public static BackupValidationResult CreateErrorResult(BackupConfigManager.BackupConfigError validationError, string englishErrorDescription, string[] errorParameters)
        {
            return new BackupValidationResult(false, validationError, englishErrorDescription, errorParameters);
        }
    }

    /// <summary>
    /// The result of a restore validation processing.
    /// </summary>
    public class RestoreValidationResult : ValidationResult
    {
        /// <summary>
        /// Which restore error code was returned, if any.
        /// </summary>
        public RestoreConfigError ValidationError { get; set; }

        /// <summary>
        /// Private constructor.
        /// </summary>
        /// <param name="success">Success.</param>
        /// <param name="validationError">Validation error.</param>
        /// <param name="englishErrorDescription">Error description.</param>
        /// <param name="errorParameters">Error parameters.</param>
        private RestoreValidationResult(bool success, RestoreConfigError validationError, string englishErrorDescription, string[] errorParameters) : base(success, englishErrorDescription, errorParameters)
        {
            // Undefined pairs with success, as in BackupValidationResult.
            ValidationError = validationError;
        }

        /// <summary>
        /// Success with no error code and no description.
        /// </summary>
        public static RestoreValidationResult CreateSuccessResult()
        {
            return new RestoreValidationResult(true, RestoreConfigError.Undefined, null, null);
        }

        /// <summary>
        /// Failure result carrying a restore error code and optional message parameters.
        /// </summary>
        public static RestoreValidationResult CreateErrorResult(RestoreConfigError validationError, string englishErrorDescription, string[] errorParameters)
        {
            return new RestoreValidationResult(false, validationError, englishErrorDescription, errorParameters);
        }
    }
}
