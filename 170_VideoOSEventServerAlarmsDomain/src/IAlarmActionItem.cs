namespace VideoOS.EventServer.Alarms.Domain
{
    /// <summary>
    /// Represents an alarm action to be executed.
    /// </summary>
    public interface IAlarmActionItem
    {
        /// <summary>
        /// Perform the action.
        /// </summary>
        void Execute();
    }
}
