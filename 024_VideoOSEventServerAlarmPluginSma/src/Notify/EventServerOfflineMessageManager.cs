/*
 * Tracks which event servers are offline and shows one Smart Client warning naming them. Each
 * change sends the whole current list again under one fixed MessageId. The text is empty once no
 * server is offline. Every public method locks the list. After Close, no further messages are
 * sent.
 */
using System.Collections.Generic;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    internal class EventServerOfflineMessageManager
    {
        /// <summary>
        /// Static, so every instance and every send uses the same message id.
        /// </summary>
        private static System.Guid MessageId = new System.Guid("8D4C757E-019B-4F45-9AA0-C80F06312E48");
        private List<Item> _offlineEventServers= new List<Item>();
        /// <summary>
        /// Once set by Close it is never reset.
        /// </summary>
        private bool _closed = false;

        /// <summary>
        /// If the close function is called, no more alert messages will be sent
        /// </summary>
        public void Close()
        {
            lock (_offlineEventServers)
            {
                if (!_closed)
                {
                    _closed = true;
                    _offlineEventServers.Clear();
                    // The list was just cleared, so this last message carries empty text.
                    SendMessage();
                }
            }
        }

        public void EventServerIsOffline(Item eventServer)
        {
            lock (_offlineEventServers)
            {
                if (!_closed)
                {
                    // Duplicates are ignored, so repeated offline reports for one server do not
                    // resend.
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
                if (!_closed)
                {
                    // Sends even when the server was not in the list, in which case Remove just
                    // returns false.
                    _offlineEventServers.Remove(eventServer);
                    SendMessage();
                }
            }
        }

        private void SendMessage()
        {
            SmartClientMessageData message = new SmartClientMessageData();
            message.MessageId = MessageId;
            message.Priority = SmartClientMessageDataPriority.High;
            message.MessageType = SmartClientMessageDataType.Warning;
            if (_offlineEventServers.Count == 0)
            {
                message.Message = string.Empty;
            }
            else
            {
                // Joins the names with ", "; for servers A, B and C this gives "A, B, C", which is
                // then inserted into the ServerConnectionLost format string.
                string servernames = string.Empty;
                for (int ix = 0; ix < _offlineEventServers.Count; ix++)
                {
                    servernames += _offlineEventServers[ix].Name;
                    if (ix < _offlineEventServers.Count - 1)
                        servernames += ", ";
                }
                message.Message = string.Format(StringResources.ServerConnectionLost, servernames);
            }
            Message msg = new Message("SmartClient.SmartClientMessageCommand", message);
            // The command name routes the payload to the Smart Client's message display.
            EnvironmentManager.Instance.SendMessage(msg);
        }
    }
}
