namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Result for the validation of whether it is possible to backup or restore a component.
    /// </summary>
    public abstract class ValidationResult
    {
        /// <summary>
        /// True if validation was successful.
        /// </summary>
        public bool Success { get; set; }

        /// <summary>
        /// If Success is false this is a detailed description of the error in English that is used for logging.
        /// </summary>
        public string EnglishErrorDescription { get; set; }

        /// <summary>
        /// Parameters in EnglishErrorDescription that should be logged.
        /// </summary>
        public string[] ErrorParameters { get; private set; }

        /// <summary>
        /// Protected constructor to be used from derived classes.
        /// </summary>
        /// <param name="success">True if validation is successful.</param>
        /// <param name="englishErrorDescription">Description of the error in English that is used for logging.</param>
        /// <param name="errorParameters">Parameters in EnglishErrorDescription that should be logged.</param>
        protected ValidationResult(bool success, string englishErrorDescription, string[] errorParameters)
        {
            // Success is settable, so a derived result can be flipped after construction without
            // its error fields changing.
            Success = success;
            EnglishErrorDescription = englishErrorDescription;
            // The array is stored as given, not copied, so the caller still shares it.
            ErrorParameters = errorParameters;
        }
    }

    /// <summary>
    /// Special ValidationResult for the Backup action.
    /// </summary>
    public class BackupValidationResult : ValidationResult
    {
        /// <summary>
        /// If Success is false this is a detailed description of the error that occurred.
        /// </summary>
        public VideoOS.Common.Integration.Command.BackupConfigError ValidationError { get; set; }

        /// <summary>
        /// The constructor is private, so the two factory methods are the only way to get a
        /// BackupValidationResult and keep Success and ValidationError consistent.
        /// </summary>
        private BackupValidationResult(bool success, VideoOS.Common.Integration.Command.BackupConfigError validationError, string englishErrorDescription, string[] errorParameters)
            : base(success, englishErrorDescription, errorParameters)
        {
            ValidationError = validationError;
        }

        /// <summary>
        /// Creates a <c>BackupValidationResult</c> to indicate a successful validation operation.
        /// </summary>
        /// <returns>The newly created result.</returns>
        public static BackupValidationResult CreateSuccessResult()
        {
            // Success always pairs with the Undefined error and null description and parameters.
            return new BackupValidationResult(true, VideoOS.Common.Integration.Command.BackupConfigError.Undefined, null, null);
        }

        /// <summary>
        /// Creates a <c>BackupValidationResult</c> to indicate an unsuccessful validation operation.
        /// </summary>
        /// <param name="validationError">The BackupConfigError used for error identification.</param>
        /// <param name="englishErrorDescription">The error description in English used for logging.</param>
        /// <param name="errorParameters">The parameters in the error description used for logging.</param>
        /// <returns>The newly created result.</returns>
        public static BackupValidationResult CreateErrorResult(VideoOS.Common.Integration.Command.BackupConfigError validationError, string englishErrorDescription, string[] errorParameters)
        {
            // The manager casts any failed validation to BackupValidationResult to read this
            // error, so backup components must return this type.
            return new BackupValidationResult(false, validationError, englishErrorDescription, errorParameters);
        }
    }

    /// <summary>
    /// Special ValidationResult for the Restore action.
    /// </summary>
    public class RestoreValidationResult : ValidationResult
    {
        /// <summary>
        /// If Success is false this is a detailed description of the error that occurred.
        /// </summary>
        public RestoreConfigError ValidationError { get; set; }

        /// <summary>
        /// The constructor is private so that only the factory methods can pair Success with a
        /// ValidationError.
        /// </summary>
        private RestoreValidationResult(bool success, RestoreConfigError validationError, string englishErrorDescription, string[] errorParameters)
            : base(success, englishErrorDescription, errorParameters)
        {
            ValidationError = validationError;
        }

        /// <summary>
        /// Creates a <c>RestoreValidationResult</c> to indicate a successful validation operation.
        /// </summary>
        /// <returns>The newly created result.</returns>
        public static RestoreValidationResult CreateSuccessResult()
        {
            // Success always pairs with the Undefined error and null description and parameters.
            return new RestoreValidationResult(true, RestoreConfigError.Undefined, null, null);
        }

        /// <summary>
        /// Creates a <c>RestoreValidationResult</c> to indicate an unsuccessful validation operation.
        /// </summary>
        /// <param name="validationError">The RestoreConfigError used for error identification.</param>
        /// <param name="englishErrorDescription">The error description in English used for logging.</param>
        /// <param name="errorParameters">The parameters in the error description used for logging.</param>
        /// <returns>The newly created result.</returns>
        public static RestoreValidationResult CreateErrorResult(RestoreConfigError validationError, string englishErrorDescription, string[] errorParameters)
        {
            // Failure keeps the given error id together with its logging text and parameters.
            return new RestoreValidationResult(false, validationError, englishErrorDescription, errorParameters);
        }
    }
}
