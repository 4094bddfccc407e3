using System;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageManualRecordingStateChanged is sent by the servicechannel when a Recorder.ManualRecordingState has changed.
    /// </summary>
    public class MessageManualRecordingStateChanged : Message
    {
        /// <summary>
        /// The type of message.
        /// Can be used when dispatching or logging incoming events/messages.
        /// </summary>
        public const string TypeName = "ManualRecordingStateChanged";
        
        
        /// <summary>
        /// Internal constructor used for construction in the servicechannel.
        /// </summary>
        /// <param name="id">The id of the message.</param>
        /// <param name="created">The Created time structured as Utc time of an external message.</param>
        internal MessageManualRecordingStateChanged(
            int id,
            DateTime created)
            : base(
                id,
                TypeName,
                created,
                new MessageDataManualRecordingStateChanged(TypeName))
        { }

        /// <summary>
        /// Public constructor used for external messages for clients that subscribe to events in the servicechannel.
        /// </summary>
        public MessageManualRecordingStateChanged()
            : this(-1, DateTime.UtcNow)
        { }

        /// <summary>
        /// The message data.
        /// </summary>
        public new MessageDataManualRecordingStateChanged Data
        {
            get
            {
                // The cast holds because both constructors pass a
                // MessageDataManualRecordingStateChanged.
                return (MessageDataManualRecordingStateChanged)(base.Data);
            }
        }
    }
}
