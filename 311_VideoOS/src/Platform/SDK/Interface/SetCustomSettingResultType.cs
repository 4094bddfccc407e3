namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Represents the result of an attempt to modify or save custom setting data
    /// </summary>
    public enum SetCustomSettingResultType
    {
        /// <summary>
        /// An error occured when the status was being modified
        /// </summary>
        UnspecifiedError = 0,
        /// <summary>
        /// No error occured when the status was being modified
        /// </summary>
        Success = 1,
        /// <summary>
        /// The ID of the contents that tried to be modyfi was not equal to the ID in the request
        /// </summary>
        ModifiedError = 2,
    }
}
