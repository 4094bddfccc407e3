namespace VideoOS.Event.Server.Utils
{
    /// <summary>
    /// Alarm properties that are not part of the API.
    /// </summary>
    public static class AlarmProperties
    {
        /// <summary>
        /// Exact string values; anything comparing against them must match case and spacing, as in
        /// "In progress".
        /// </summary>
        public const string StateNew = "New";
        public const string StateInProgress = "In progress";
        public const string StateOnHold = "On hold";
        public const string StateClosed = "Closed";

        public const string PriorityHigh = "High";
        public const string PriorityMedium = "Medium";
        public const string PriorityLow = "Low";
    }
}
