using EventServerDbUpdate.ScriptHelpers;
using EventServerDbUpdate.SqlHelpers;

namespace EventServerDbUpdate.UpdateActions
{
    /// <summary>
    /// Common contract for an update step; progress is reported through UpdateNotification.
    /// </summary>
    public interface IUpdateAction
    {
        /// <summary>
        /// Notification event for update events
        /// </summary>
        event UpdateEventHandler UpdateNotification;

        /// <summary>
        /// Update method
        /// </summary>
        void Update();

        /// <summary>
        /// Name of the specific update action
        /// </summary>
        string Name { get; }
    }
}
