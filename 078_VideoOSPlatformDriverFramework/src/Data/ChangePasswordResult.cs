namespace VideoOS.Platform.DriverFramework.Data
{
    /// <summary>
    /// Result of a Driver.ChangePassword operation.
    /// <para>
    /// When the change operation is successfully <c>Success</c> is to be returned.
    /// </para>
    /// <para>
    /// If any issue with the provided New Password is identified, such as the password is too short, too long, contains invalid characters,
    /// the proper error value should be returned.
    /// </para>
    /// <para>
    /// If the operation is not supported on the device, <c>OperationUnsupported</c> should be returned.
    /// </para>
    /// </summary>
    public enum ChangePasswordResult
    {
        /// <summary>
        /// New password replaced old password successfully.
        /// </summary>
        Success = 1,
        /// <summary>
        /// New password is too short.
        /// </summary>
        PasswordTooShortError = 10,
        /// <summary>
        /// New password is too long.
        /// </summary>
        PasswordTooLongError = 20,
        /// <summary>
        /// New password contains invalid characters.
        /// </summary>
        PasswordInvalidCharacterError = 30,
        /// <summary>
        /// Operation is not supported.
        /// </summary>
        OperationUnsupported = 40,
        /// <summary>
        /// Result of unknown error.
        /// </summary>
        UnknownError = 50,
        /// <summary>
        /// Result of network error.
        /// </summary>
        NetworkError = 60
    }
}
