namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Defines whether or if the warning should be shown. 
    /// </summary>
    public enum ShowRestartWarningMode
    {
        /// <summary>
        /// Don't show a warning
        /// </summary>
        NoWarning,
        /// <summary>
        /// Show warning about the server having been restarted after some inactivity 
        /// </summary>
        RestartedAfterUserInActivity,

        /// <summary>
        /// Show warning about the server having been restarted due to a time profile
        /// </summary>
        RestartedByTimeProfile
    }
}
