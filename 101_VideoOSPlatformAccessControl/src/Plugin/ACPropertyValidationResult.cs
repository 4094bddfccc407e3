using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Plugin
{
	/// <summary>
    /// Value class containing validation information about a the properties set to an ACSystem and its subclasses
    /// </summary>
	public sealed class ACPropertyValidationResult
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ACPropertyValidationResult()
        {
            // A successful result uses empty strings instead of null, so callers can read the key
            // and text without null checks.
            ValidatedOk = true;
            FirstErrorPropertyKey = string.Empty;
            ErrorText = string.Empty;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="firstErrorPropertyKey">The property Key of the property that failed validation</param>
        /// <param name="errorText">Error text giving information about the reason for failing</param>
        public ACPropertyValidationResult(string firstErrorPropertyKey, string errorText)
        {
            // ValidatedOk is false only through this constructor. Only the first failing key is
            // carried, so one result reports one property.
            ValidatedOk = false;
            FirstErrorPropertyKey = firstErrorPropertyKey;
            ErrorText = errorText;
        }

        /// <summary>
        /// Specifies if the validation was successful or not
        /// </summary>
        [DataMember]
        public bool ValidatedOk { get; private set; }

        /// <summary>
        /// The property Key of the property that failed validation
        /// </summary>
        [DataMember]
        public string FirstErrorPropertyKey { get; private set; }

        /// <summary>
        /// Error text giving information about the reason for failing
        /// </summary>
        [DataMember]
        public string ErrorText { get; private set; }

    }
}
