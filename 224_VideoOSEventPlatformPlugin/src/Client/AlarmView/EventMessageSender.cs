using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;


namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    /// <summary>
    /// Class for sending messages from view
    /// </summary>
    public class EventMessageSender : MessageSender
    {
        private EventCacheController _cache;
        private string _selectionChangeMessage = "EventSelectionChanged";

        /// <summary>
        /// Constructor sets cache and pushes messages if playbackTime should be updated
        /// </summary>
        /// <param name="cache"></param>
        public EventMessageSender(EventCacheController cache, string alarmManagementMessageRetrieverId, bool updateScPlaybackTime)
            : base(alarmManagementMessageRetrieverId, updateScPlaybackTime)
        {
            _cache = cache;
        }


        public class EventSelectionSenderData : SenderData
        {
            private ObservableEvent _item;
            private DateTime _time;

            public EventSelectionSenderData(ObservableEvent item, DateTime time)
            {
                _item = item;
                _time = time;
            }

            public ObservableEvent Item
            {
                get
                {
                    return _item;
                }
            }

            public DateTime Time
            {
                get
                {
                    return _time;
                }
            }
        }

        /// <summary>
        /// Updates the selection list
        /// </summary>
        /// <param name="items"></param>
        public void SelectionChanged(ICollection items)
        {
            // Any queued selection message is dropped first, so only the latest selection is sent.
            ClearMessages(_selectionChangeMessage);

            List<SenderData> senderDataList = new List<SenderData>();

            // Each item's time is copied now, so the playback jump uses the time as it was at
            // selection.
            foreach (ObservableEvent item in items)
            {
                senderDataList.Add(new EventSelectionSenderData(item, item.Time));
            }
            SenderMessage message = new SenderMessage(senderDataList, _selectionChangeMessage);
            AddMessages(message);
        }

        /// <summary>
        /// Sends the messages of one kind
        /// </summary>
        /// <param name="message">SenderMessage to send</param>
        public override void SendMessage(SenderMessage message)
        {
            if (message.MessageType.Equals(_selectionChangeMessage))
            {
                SendSelectionChangedMessage(message.Data);
            }
        }

        /// <summary>
        /// Sends the messages for list selections
        /// </summary>
        /// <param name="messages"> List of selection data to send</param>
        private void SendSelectionChangedMessage(List<SenderData> messages)
        {
            // Playback is handled before the alarm list because it may empty the list that is
            // posted next.
            EnvironmentManager env = EnvironmentManager.Instance;
            // First handle playback time 
            if (_updateScPlaybackTime && env.Mode != Mode.ClientSetup)
            {
                // If there are one message. 
                if (messages.Count == 1 && messages[0] != null)
                {
                    // Only a single selection moves playback; "Goto" jumps to that event's time,
                    // captured when the selection was queued.
                    PlaybackCommandData playbackData = new PlaybackCommandData
                    {
                        Command = "Goto",
                        DateTime = (messages[0] as EventSelectionSenderData).Time
                    };
                    Message playbackMessage = new Message(MessageId.SmartClient.PlaybackCommand, playbackData);
                    env.PostMessage(playbackMessage);
                }
                else
                {
                    // If not create an new empty 
                    messages = new List<SenderData>();
                }
            }

            // Handle direct messages to alarm managers
            // - Create a message with a list of BaseEvent
            {
                List<BaseEvent> alarmList = new List<BaseEvent>();
                foreach (EventSelectionSenderData data in messages)
                {
                    // Selected items missing from the cache are skipped, so the posted list can be
                    // shorter than the selection.
                    BaseEvent alarm = _cache.GetEvent(data.Item);
                    if (alarm != null)
                    {
                        alarmList.Add(alarm);
                    }
                }

                // Appending the retriever id to the message id means only the alarm panels
                // listening on that id receive this selection.
                Message message = new Message("EventList.ObjectSelected.Information" + _alarmManagementMessageRetrieverId, alarmList);
                // The id is registered once before the first post, so repeated selections do not
                // add duplicate entries to the shared list.
                if (!env.MessageIdList.Contains(message.MessageId))
                {
                    env.MessageIdList.Add(message.MessageId);
                }
                env.PostMessage(message);
            }
        }

    }
}
