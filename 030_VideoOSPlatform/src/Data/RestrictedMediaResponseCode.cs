namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Response codes.
    /// It also signals what state the Restricted Media control should be put in.
    /// Some are just warnings and it is up to the UI how those should be handled.
    /// </summary>
    public enum RestrictedMediaResponseCode
    {
        /// <summary>
        /// We do not know what happened but something went wrong.
        /// </summary>
        UnknownError,
        /// <summary>
        /// Everything is ok.
        /// </summary>
        None,
        /// <summary>
        /// Attempt caused a warning. It is still ok to use the control.
        /// </summary>
        Warning,
        /// <summary>
        /// The current user is not authorized.
        /// </summary>
        Unauthorized,
        /// <summary>
        /// That device doesn't exist.
        /// </summary>
        DeviceNotFound,
        /// <summary>
        /// Hardware or driver doesn't support that functionality for "restricted media".
        /// </summary>
        RestrictedMediasNotSupported,
        /// <summary>
        /// Already in restricted live mode.
        /// </summary>
        AlreadyInRestrictedLiveMode,
        /// <summary>
        /// Not yet entered restricted live mode.
        /// </summary>
        NotInRestrictedLiveMode,
    }
}
