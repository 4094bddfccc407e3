/*
 * Holds alarm state and priority names as string constants: four states and three priorities.
 */
namespace VideoOS.EventServer.Alarms.Domain.RuleEngine
{
    public static class AlarmProperties
    {
        public const string StateNew = "New";
        /// <summary>
        /// Contains a space, so any string compared against it must match exactly.
        /// </summary>
        public const string StateInProgress = "In progress";
        public const string StateOnHold = "On hold";
        public const string StateClosed = "Closed";

        public const string PriorityHigh = "High";
        public const string PriorityMedium = "Medium";
        public const string PriorityLow = "Low";
    }
}
