namespace VideoOS.Platform.Log
{
    /// <summary>
    /// Log's permission state (<see cref="Entry.PermissionState"/>) values.
    /// </summary>
    public static class PermissionState
    {
        /// <summary>
        /// Permission is granted.
        /// </summary>
        public const string Granted = "Granted";
        /// <summary>
        /// Permission is denied.
        /// </summary>
        public const string Denied = "Denied";
        /// <summary>
        /// Default state.
        /// </summary>
        public const string Default = "Default";
    }
}
