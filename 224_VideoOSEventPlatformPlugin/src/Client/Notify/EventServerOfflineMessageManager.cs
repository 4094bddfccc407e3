/*
 * Keeps the list of event servers that are currently unreachable and publishes it to the Smart
 * Client as one high-priority error message. AlarmNotifyManager's per-server polling threads drive
 * it: EventServerIsOffline adds a server and EventServerIsOnline removes it. A message goes out
 * only when the list actually changes. Close empties the list, sends a last empty message and
 * turns every later call into a no-op, and all changes and sends happen under a lock on the list.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.PlatformPlugin.Client.Notify
{
    internal class EventServerOfflineMessageManager
    {
        /// <summary>
        /// Static, so it is created once per process and every instance sends with the same id.
        /// </summary>
        private static Guid MessageId = Guid.NewGuid();
        private List<Item> _offlineEventServers = new List<Item>();
        private bool _closed;

        public void Close()
        {
            lock (_offlineEventServers)
            {
                // A second Close sends nothing.
                if (_closed == false)
                {
                    _closed = true;
                    _offlineEventServers.Clear();
                    SendMessage();
                }
            }
        }

        public void EventServerIsOffline(Item eventServer)
        {
            lock (_offlineEventServers)
            {
                if (_closed == false)
                {
                    if (!_offlineEventServers.Contains(eventServer))
                    {
                        _offlineEventServers.Add(eventServer);
                        SendMessage();
                    }
                }
            }
        }

        public void EventServerIsOnline(Item eventServer)
        {
            lock (_offlineEventServers)
            {
                if (_closed == false)
                {
                    if (_offlineEventServers.Contains(eventServer))
                    {
                        _offlineEventServers.Remove(eventServer);
                        SendMessage();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the list, so it is only called while the lock on _offlineEventServers is held.
        /// </summary>
        private void SendMessage()
        {
            SmartClientMessageData smartClientMessageData = new SmartClientMessageData();
            smartClientMessageData.MessageId = MessageId;
            smartClientMessageData.Priority = SmartClientMessageDataPriority.High;
            smartClientMessageData.MessageType = SmartClientMessageDataType.Error;

            if (_offlineEventServers.Count == 0)
            {
                // An empty text is sent once no server remains offline, as after Close or when the
                // last server comes back.
                smartClientMessageData.Message = String.Empty;
            }
            else
            {
                string serverNames = string.Empty;
                // Names are joined with ", ", so servers A and B give "A, B", which fills the
                // resource format string.
                for (int i = 0; i < _offlineEventServers.Count; i++)
                {
                    serverNames += _offlineEventServers[i].Name;
                    if (i < _offlineEventServers.Count - 1)
                        serverNames += ", ";
                }

                smartClientMessageData.Message = String.Format(Resources.Strings.StringResources.ServerConnectionLost, serverNames);
            }

            Message message = new Message("SmartClient.SmartClientMessageCommand", smartClientMessageData);
            EnvironmentManager.Instance.SendMessage(message);
        }
    }
}
