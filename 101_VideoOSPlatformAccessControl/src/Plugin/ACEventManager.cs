using System;
using System.Collections.Generic;


namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Abstract base class to manage events in the external access control system
    /// </summary>
    public abstract class ACEventManager
    {
        /// <summary>
        /// Event used for notifying the access control system about events occurred in the external access control system
        /// These events may be raised multiple of times
        /// </summary>
        public event EventHandler<ACEventsOccurredEventArgs> EventsOccurred = (param0, param1) => { };

        /// <summary>
        /// Raises the ACEventsOccurred event
        /// </summary>
        protected void FireEventsOccurred(IEnumerable<ACEvent> acEvents)
        {
            // The empty default handler means raising is always allowed. The args copy acEvents
            // once here, before any handler runs, so a lazy sequence is enumerated in this call
            // and any exception it throws surfaces here, not in the handlers.
            EventsOccurred(this, new ACEventsOccurredEventArgs(acEvents));
        }
    }

    /// <summary>
    /// Event args used by ACEventManager.EventsOccurred event.
    /// </summary>
    public sealed class ACEventsOccurredEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="acEvents">ACEvent value class containing information about the event that has occurred</param>
        public ACEventsOccurredEventArgs(IEnumerable<ACEvent> acEvents)
        {
            //Ensure not to write the ACEvents enumerable multiple of times
            ACEvents = new List<ACEvent>(acEvents ?? new List<ACEvent>()).AsReadOnly();
        }

        /// <summary>
        /// ACEvent value classes containing information about the event that has occurred
        /// </summary>
        public IEnumerable<ACEvent> ACEvents { get; private set; }
    }

    /// <summary>
    /// Value type containing information about a event
    /// </summary>
    public sealed class ACEvent
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Only alphanumeric characters allowed</param>
        /// <param name="eventTypeId">only alphanumeric characters, "{" and "}", allowed. Must match a eventType Id defined in the configuration</param>
        /// <param name="sourceOperationableInstanceId">Must match a operationable instance Id defined in the configuration</param>
        /// <param name="relatedCredentialHolderIds">Must match credential holder Ids retrievable from the access control system</param>
        /// <param name="relatedElementIds">Must match elment Ids defined in the configuration</param>
        /// <param name="properties">
        /// defines an optional collection of properties (key-value) that is related to the event.
        /// </param>
        public ACEvent(string id,
            string eventTypeId,
            string sourceOperationableInstanceId,
            DateTime timeStamp,
            string message,
            string reason,
            IEnumerable<string> relatedCredentialHolderIds,
            IEnumerable<string> relatedElementIds,
            IEnumerable<ACProperty> properties)
        {
            // Ids and texts are stored exactly as given. The character rules and the matching
            // against configuration described above are not checked by this constructor, and null
            // strings are accepted.
            Id = id;
            EventTypeId = eventTypeId;
            SourceOperationableInstanceId = sourceOperationableInstanceId;
            TimeStamp = timeStamp;
            Message = message;
            Reason = reason;

            //Ensure not to write the IEnumerable multiple of times
            RelatedCredentialHolderIds =
                new List<string>(relatedCredentialHolderIds ?? new List<string>()).AsReadOnly();
            // Each collection is copied into a read-only list, and a null argument becomes an
            // empty list. Consumers can enumerate without null checks, and later changes to the
            // caller's collection do not show up in this event.
            RelatedElementIds = new List<string>(relatedElementIds ?? new List<string>()).AsReadOnly();
            Properties = new List<ACProperty>(properties ?? new List<ACProperty>()).AsReadOnly();
        }

        /// <summary>
        /// Only alphanumeric characters allowed
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// only alphanumeric characters, "{" and "}", allowed. Must match a eventType Id defined in the configuration
        /// </summary>
        public string EventTypeId { get; private set; }

        /// <summary>
        /// Must match a operationable instance Id defined in the configuration
        /// </summary>
        public string SourceOperationableInstanceId { get; private set; }

        /// <summary>
        /// The timestamp is stored as given, with no conversion of its DateTimeKind.
        /// </summary>
        public DateTime TimeStamp { get; private set; }

        public string Message { get; private set; }

        public string Reason { get; private set; }

        /// <summary>
        /// Must match credential holder Ids retrievable from the access control system
        /// </summary>
        public IEnumerable<string> RelatedCredentialHolderIds { get; private set; }

        /// <summary>
        /// Must match elment Ids defined in the configuration
        /// </summary>
        public IEnumerable<string> RelatedElementIds { get; private set; }

        /// <summary>
        /// defines an optional collection of properties (key-value) that is related to the event.
        /// </summary>
        public IEnumerable<ACProperty> Properties { get; private set; }

        /// <summary>
        /// Prints ACEvent properties representing this event.
        /// </summary>
        /// <returns>A string representation of this event.</returns>
        public override string ToString()
        {
            // Reason and Properties are not part of this text. string.Join gives an empty string
            // for an empty id list, and "a, b" for the ids "a" and "b".
            return string.Format("Id: {0}, EventTypeId: {1}, SourceOperationableInstanceId: {2}, TimeStamp: {3}, Message: {4}, RelatedCredentialHolderIds: {5}, RelatedElementIds: {6}",
                Id, EventTypeId, SourceOperationableInstanceId, TimeStamp, Message, string.Join(", ", RelatedCredentialHolderIds), string.Join(", ", RelatedElementIds));
        }
    }
}
