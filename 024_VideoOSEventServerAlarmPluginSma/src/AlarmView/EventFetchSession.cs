using System;
using System.Collections.Generic;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// The event fetch session implements a corresponding server fetch view session.
    /// </summary>
    public class EventFetchSession : FetchSession<ObservableEvent, EventFilter>
    {
        private EventTypeManager _eventTypeManager;
        /// <summary>
        /// Stays Guid.Empty until Init gets an id from the server.
        /// </summary>
        private Guid _serverSessionId = Guid.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventFetchSession"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="alarmCommandClientManager">The alarm command client manager.</param>
        /// <param name="serverItem">The server item.</param>
        /// <param name="eventTypeManager">The event type manager.</param>
        /// <param name="serverVersion">The server version.</param>
        public EventFetchSession(EventFetchSessionData data, AlarmCommandClientManager alarmCommandClientManager, Item serverItem, EventTypeManager eventTypeManager, Version serverVersion)
            : base(data, alarmCommandClientManager, serverItem, serverVersion)
        {
            _eventTypeManager = eventTypeManager;
        }

        /// <summary>
        /// Starts a new event line session on the server with the filter of the session data.
        /// </summary>
        /// <returns>Return True if success.</returns>
        public override bool Init()
        {
            AlarmClient client = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);
            try
            {
                // Any failure to start the session is reported as false, and the session id is
                // left unchanged.
                _serverSessionId = client.StartEventLineSession(Data.Filter);                
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the inserted and deleted event lines of the server session.
        /// </summary>
        /// <param name="maxCount">The maximum number of lines that the client is ready to process.</param>
        /// <returns>Return a FetchUpdateData object.</returns>
        public override FetchUpdateData<ObservableEvent> GetUpdates(int maxCount)
        {
            AlarmClient client = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);
            // Unlike Init and Close, this call does not catch exceptions, so server errors reach
            // the caller.
            EventUpdateData eventUpdateData = client.GetSessionEventLines(maxCount, _serverSessionId);
            List<ObservableEvent> insertedObservableAlarms = new List<ObservableEvent>();
            foreach (EventLine eventLine in eventUpdateData.Inserted)
            { // Create a list of ObservableEvent objects for the client
                // Each inserted line is wrapped with this server and version so the client can
                // tell where it came from.
                insertedObservableAlarms.Add(new ObservableEvent(eventLine, _eventTypeManager, _serverItem, _serverVersion));
            }

            // Deleted lines are passed on as the server sent them, tagged with this server's id.
            return new EventFetchUpdateData(eventUpdateData.Deleted, insertedObservableAlarms, _serverItem.FQID.ServerId);
        }

        /// <summary>
        /// Close() will stop the session activity on the server, and no further references and responses are needed.
        /// </summary>
        public override void Close()
        {
            AlarmClient client = _alarmCommandClientManager.GetAlarmCommandClient(_serverItem.FQID.ServerId);
            try
            {
                // Errors are ignored because the session is being abandoned and there is no result
                // to check.
                client.StopEventLineSession(_serverSessionId);
                // No result from the server.
            }
            catch (Exception)
            {
            }
        }
    }
}
