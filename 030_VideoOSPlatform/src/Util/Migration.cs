using System;
using System.Collections.Generic;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Handling of legacy data
    /// </summary>
    public static class Migration
    {
        /// <summary>
        /// Set to false if no reception of new event messages
        /// </summary>
        public static bool NewEventMigrate = true;

        /// <summary>
        /// A non-null value means the EventCommand receiver is registered, which stops Initialize
        /// from registering twice.
        /// </summary>
        private static object _msgObj = null;

        /// <summary>
        /// Call in Initialize method - to start legacy data handling
        /// </summary>
        public static void Initialize()
        {
            // Initialize returns quietly when the environment is not ready yet, and can be called
            // again later.
            if (EnvironmentManager.Instance == null)
                return;

            // NewEventMigrate is only read here, so it must be set before the first Initialize
            // call to have any effect.
            if (NewEventMigrate && _msgObj == null)
            {
                _msgObj = EnvironmentManager.Instance.RegisterReceiver(BaseEventHandler, new MessageIdFilter("Server.EventCommand"));
            }

            // The NewEventsIndication splitter is registered even when NewEventMigrate is false.
            InitCheckForMigration();
        }

        /// <summary>
        /// Handle Event message - to enable legacy data handling to dispatch EventHeader bases events.
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="dest">destination - not used</param>
        /// <param name="source">source - not used</param>
        /// <returns>null</returns>
        private static object BaseEventHandler(Message message, FQID dest, FQID source)
        {
            try
            {
                if (message.Data is EventData)
                {
                    // The original dest and source are kept, and only the message id changes.
                    Message newMsg = new Message("Server.NewEventCommand", message.RelatedFQID, message.Data, message.Reason);
                    EnvironmentManager.Instance.SendMessage(newMsg, dest, source);
                }
                else if (message.Data is AnalyticsEvent)
                {
                    // Support Analytics Events as legacy Alarms for old import rules.
                    var ae = message.Data as AnalyticsEvent;
                    // This copies the fields one by one; a new field added to AnalyticsEvent is
                    // dropped unless it is added here too.
                    var alarm = new Alarm
                    {
                        EventHeader = ae.EventHeader,
                        Count = ae.Count,
                        Description = ae.Description,
                        EndTime = ae.EndTime,
                        ExtensionData = ae.ExtensionData,
                        Location = ae.Location,
                        ObjectList = ae.ObjectList,
                        ReferenceList = ae.ReferenceList,
                        RuleList = ae.RuleList,
                        SnapshotList = ae.SnapshotList,
                        StartTime = ae.StartTime,
                        Vendor = ae.Vendor
                    };
                    var newMsg = new Message("Server.NewAlarmAsEventCommand", message.RelatedFQID, alarm, message.Reason);
                    EnvironmentManager.Instance.SendMessage(newMsg, dest, source);

                }
                else
                    EnvironmentManager.Instance.Log(false, "EventCommand handling", "Unknown class in the Data field", message);
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("BaseEventHandler", ex);
            }

            // Returning null means no reply to the sender.
            return null;
        }

        // List object for reference counter to release handler
        private static object _newEventRef = null;

        /// <summary>
        /// For legacy data handling - repackage indication broadcast messages of event collections
        /// into multi broadcast from exploded collections.
        /// </summary>
        internal static void InitCheckForMigration()
        {
            if (_newEventRef == null)
            {
                // With AvoidAsync, each batch is split up in the order it arrived.
                _newEventRef = EnvironmentManager.Instance.RegisterReceiver(NewEventsHandler, new MessageIdFilter("Server.NewEventsIndication"),
                    EnvironmentManager.MessageReceiverHint.AvoidAsync);
            }
        }

        /// <summary>
        /// Explode the NewEventsIndication to NewEventIndications and rebroadcast them.
        /// </summary>
        /// <param name="message">Message containing IEnumerable&lt;object&gt; as payload</param>
        /// <param name="dest">dest not used</param>
        /// <param name="source">source not used</param>
        /// <returns>null</returns>
        private static object NewEventsHandler(Message message, FQID dest, FQID source)
        {
            try
            {
                // Any payload that is not an IEnumerable<object> is ignored without a log entry.
                var list = message.Data as IEnumerable<Object>;
                if (list != null)
                    foreach (var evt in list)
                    {
                        // Each element is posted, not sent, with no destination or source. If an
                        // element fails, the rest of the batch is dropped.
                        EnvironmentManager.Instance.PostMessage(new Message("Server.NewEventIndication") { Data = evt });
                    }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("NewEventsHandler: Event not forwarded to NewEventIndication receivers", ex);
            }
            return null;
        }
    }
}
