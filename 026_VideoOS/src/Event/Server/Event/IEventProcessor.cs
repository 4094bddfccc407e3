using VideoOS.Platform.Data;
using VideoOS.Platform;

namespace VideoOS.Event.Server.Event
{
    /// <summary>
    /// Event processor... Used to process a stream of baseEvents.
    /// </summary>
    public interface IEventProcessor
    {
        /// <summary>
        /// Process an event
        /// </summary>
        /// <param name="baseEvent">The event to process.</param>
        /// <param name="skipRuleEngine">if true skip running through the rule engine</param>
        /// <param name="xpcoRuleSupport">If the communication should include the special field for dealing with version changes</param>
        void ProcessEvent(BaseEvent baseEvent, bool skipRuleEngine, bool xpcoRuleSupport);
        /// <summary>
        /// Processes an DRARIVEL configuration change allowing Maps that reference and verison the event server items to be managed.
        /// </summary>
        /// <param name="fqid">The FQID of corresponding DRARIVEL item</param>
        /// <param name="newPosition">The new DRARIVEL element position</param>
        void DrarivelItemPositionChanged(FQID fqid, PositioningInformation newPosition);
        /// <summary>
        /// Processes an DRARIVEL configuration change allowing Maps that reference and verison the event server items to be managed.
        /// </summary>
        /// <param name="fqid">The FQID of corresponding DRARIVEL item</param>
        /// <param name="changeType">The type of changed (1 - Changed, 2=Added, 3=Removed)</param>
        void DrarivelItemChanged(FQID fqid, int changeType);
    }
}
