/*
 * Turns event selections from the list into platform messages. SelectionChanged replaces any
 * queued selection message with one that holds each selected event and its time. SendMessage
 * dispatches such a message by its type. It can post a playback Goto to the event's time and then
 * posts an object-selected message carrying the full BaseEvents, looked up through the cache
 * controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class EventMessageSender : MessageSender
    {
        private EventCacheController _cache;

        public EventMessageSender(EventCacheController cache, string alarmManagementMessageRetrieverId, 
                                  bool updateScPlaybackTime) : base(alarmManagementMessageRetrieverId, updateScPlaybackTime)
        {
            _cache = cache;
        }

        /// <summary>
        /// Same string is used to clear, queue and match selection messages, so they must stay
        /// equal.
        /// </summary>
        private string _selectionChangeMessage = "EventSelectionChanged";
        public void SelectionChanged(ICollection items)
        {
            // Earlier queued selection messages are cleared first, leaving only the newest
            // selection pending.
            ClearMessages(_selectionChangeMessage);

            List<SenderData> list = new List<SenderData>();
            // Each item is cast to ObservableEvent, so items of another type throw
            // InvalidCastException.
            foreach (ObservableEvent data in items)
            {
                list.Add(new EventSelectionSenderData(data, data.Time));
            }

            SenderMessage message = new SenderMessage(list, _selectionChangeMessage);

            AddMessages(message);
        }
        
        public override void SendMessage(SenderMessage message)
        {
            if( message.MessageType.Equals(_selectionChangeMessage))
            {
                SendSelectionChangedMessage(message.Data);
            }
        }

        private void SendSelectionChangedMessage(List<SenderData> messages)
        {
            EnvironmentManager eManager = EnvironmentManager.Instance;

            // With playback sync on outside setup mode, one selection posts a Goto, and any other
            // count empties the list; e.g. three selected events post no Goto and an empty
            // object-selected list. With sync off, all selections pass through.
            if (_updateScPlaybackTime && eManager.Mode != Mode.ClientSetup)
            {
                // only update Smart Client Player if there is only one active alarms
                if (messages.Count == 1 && messages[0] != null)
                {
                    // Update Smart Client Player time selection
                    var eventList = new PlaybackCommandData 
                    {
                        Command = "Goto",
                        DateTime = (messages[0] as EventSelectionSenderData).Time                                
                    };
                    Message goTo = new Message("SmartClient.PlaybackCommand", eventList);
                    eManager.PostMessage(goTo);
                }
                else
                {
                    messages = new List<SenderData>();
                }
            }

            var list = new List<BaseEvent>();
            // Events whose server is unknown come back null from GetEvent and are left out.
            foreach (EventSelectionSenderData data in messages)
            {
                BaseEvent baseEvent = _cache.GetEvent(data.Item);
                if(baseEvent != null)
                {
                    list.Add(baseEvent);
                }
            }
            // The retriever id suffix scopes the message to the matching alarm-management
            // receiver.
            Message msg = new Message("EventList.ObjectSelected.Information" + _alarmManagementMessageRetrieverId, list);

            // Registers the message id only once, however many selections are sent.
            if (!eManager.MessageIdList.Contains(msg.MessageId))
                eManager.MessageIdList.Add(msg.MessageId);

            eManager.PostMessage(msg);
        }

        /// <summary>
        /// Pairs a selected event with the time captured when the selection was queued.
        /// </summary>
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
                get { return _item; }
            }

            public DateTime Time
            {
                get { return _time; }
            }
        }
    }
}
