namespace VideoOS.Event.Server.Map 
{
    /// <summary>
    /// Class with security details for security providers.
    /// </summary>
    public static class MapStatusSecurity 
    {
        /// <summary>
        /// Alarm read rights
        /// </summary>
        public const string AlarmReadRights = "AlarmReadRights";
    }
}
