using VideoOS.EventServer.Shared;

namespace VideoOS.Event.Server.Alarm.AlarmActionItems
{
    /// <summary>
    /// Perform an alarm update. Alarm update is an alarm definitions that is configured in the client with a id.
    /// </summary>
    public interface IAlarmActionItem
    {
        /// <summary>
        /// Execute the action described in the alarm action item
        /// </summary>
        void Execute();
    }
}
