using VideoOS.Platform;
using System;
using System.ServiceModel;
using System.Collections.Generic;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Event.PlatformPlugin.Shared.AlarmClient;

namespace VideoOS.Event.PlatformPlugin.Shared
{
    /// <summary>
    /// Access to the Alarm Server Interface using the Windows credentials of the logged in user.
    /// </summary>
    public class AlarmClientCredentials : IAlarmClient
    {
        /// <summary>
        /// A single WCF proxy, created in the constructor. Every call below goes through it.
        /// </summary>
        AlarmCommandClient _client;
        /// <summary>
        /// 500,000,000 bytes (about 477 MB) caps the message size, the buffer pool and every reader
        /// quota. This keeps large alarm or event lists from hitting the much smaller WCF defaults.
        /// </summary>
        private readonly int MESSAGE_BUFFER_SIZE = 500000000;

        /// <summary>
        /// Create a client for the Alarm Server Interface at the given Event Server address.
        /// </summary>
        public AlarmClientCredentials(ServerId serverId, string eventServerAddr)
        {
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE;
            binding.MaxBufferPoolSize = MESSAGE_BUFFER_SIZE;

            // Authenticates with NTLM at the HTTP level only. WCF accepts http addresses in this
            // mode, not https.
            binding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Ntlm;

            binding.ReaderQuotas.MaxArrayLength = MESSAGE_BUFFER_SIZE;
            binding.ReaderQuotas.MaxBytesPerRead = MESSAGE_BUFFER_SIZE;
            binding.ReaderQuotas.MaxNameTableCharCount = MESSAGE_BUFFER_SIZE;
            // MaxDepth counts nesting levels, not bytes, so the shared constant here lifts the
            // depth limit in practice.
            binding.ReaderQuotas.MaxDepth = MESSAGE_BUFFER_SIZE;
            binding.ReaderQuotas.MaxStringContentLength = MESSAGE_BUFFER_SIZE;

            string urlstr = new Uri(new Uri(eventServerAddr), @"Central/AlarmService").AbsoluteUri;
            // The client expects the service to authenticate with this SPN, so it must match the
            // service side.
            _client = new AlarmCommandClient(binding, new EndpointAddress(new Uri(urlstr), EndpointIdentity.CreateSpnIdentity("CentralServerAlarmCommand")));
            // Calls run with the network credential of the user logged in to the platform.
            _client.ClientCredentials.Windows.ClientCredential = EnvironmentManager.Instance.LoginNetworkCredential;
        }

        /// <summary>
        /// Retrieve an alarm.
        /// </summary>
        /// <param name="id">The ID of the alarm.</param>
        /// <returns>The retrieved alarm on success or null on failure.</returns>
        public Alarm Get(Guid id)
        {
            if (_client != null)
            {
                return _client.Get(id);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Retrieve an event.
        /// </summary>
        /// <param name="id">The ID of the event.</param>
        /// <returns>The retrieved event on success or null on failure.</returns>
        public BaseEvent GetEvent(Guid id)
        {
            if (_client != null)
            {
                return _client.GetEvent(id);
            }
            else { return null; }
        }

        /// <summary>
        /// Update specified column values for a specific Alarm.
        /// </summary>
        /// <param name="id">ID of the Alarm to update.</param>
        /// <param name="updates">Pairs of column name and new value.</param>
        public void UpdateAlarmValues(Guid id, KeyValuePair<string, string>[] updates)
        {
            if (_client != null)
            {
                _client.UpdateAlarmValues(id, updates);
            }
        }

        /// <summary>
        /// Update typed column values for a specific Alarm.
        /// </summary>
        /// <param name="id">The ID of the Alarm to update.</param>
        /// <param name="text">Value to replace the Alarm message with.</param>
        /// <param name="state">Value to replace the Alarm state with.</param>
        /// <param name="priority">Value to replace the Alarm priority with.</param>
        /// <param name="time">Value to replace the Alarm creation time with.</param>
        /// <param name="assignedTo">Value to replace the Alarm assigned to with.</param>
        public void UpdateAlarm(Guid id, String text, int state, int priority, DateTime time, String assignedTo)
        {
            if (_client != null)
            {
                _client.UpdateAlarm(id, text, state, priority, time, assignedTo);
            }
        }

        /// <summary>
        /// Update typed column values for multiple alarms specified by the matching alarm state and/or source ID.
        /// </summary>
        /// <param name="objectId">The ID of the object that affected the alarm. Not used for AlarmStateFilter.</param>
        /// <param name="oldState">The old Alarm state that should be matched.</param>
        /// <param name="newState">Value to replace the Alarm state with.</param>
        /// <param name="time">Value to replace the Alarm creation time with.</param>
        /// <param name="assignedTo">Value to replace the Alarm assigned to with.</param>
        public void UpdateMultipleAlarms(Guid objectId, int oldState, int newState, DateTime time, String assignedTo)
        {
            _client.UpdateMultipleAlarms(objectId, oldState, newState, time, assignedTo);
        }

        /// <summary>
        /// Acknowledges the specified Alarm.
        /// </summary>
        /// <param name="id">The ID of the Alarm to acknowledge.</param>
        public void Acknowledge(Guid id)
        {
            _client.Acknowledge(id);
        }

        /// <summary>
        /// Acknowledges alarms matching the sourceId of the Alarm. Optionally, the alert state may also be required to match.
        /// </summary>
        /// <param name="objectId">The ID of the object that affected the alarm.</param>
        public void AcknowledgeMultipleAlarms(Guid objectId)
        {
            _client.AcknowledgeMultipleAlarms(objectId);
        }

        /// <summary>
        /// Create a new Alarm Session for a specific filter.
        /// </summary>
        /// <param name="filter">The filter to be used for the Alarm Session.</param>
        /// <returns>The ID of the created session.</returns>
        public Guid StartAlarmLineSession(AlarmFilter filter)
        {
            // Sessions created here hold server-side data until StopAlarmLineSession is called
            // with the returned id.
            return _client.StartAlarmLineSession(filter);
        }

        /// <summary>
        /// Stops a specific Alarm Session, releasing all server side data.
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        public void StopAlarmLineSession(Guid sessionId)
        {
            _client.StopAlarmLineSession(sessionId);
        }

        /// <summary>
        /// Retrieves a part of the Alarm Session data. New Alarm Sessions require an initial call with maxCount 0 to retrieve the total number of lines in the result.
        /// </summary>
        /// <param name="maxCount">The maximum number of elements to return.</param>
        /// <param name="sessionId">The ID of the session to retrieve lines from.</param>
        /// <returns>The update messages.</returns>
        public AlarmUpdateData GetSessionAlarmLines(int maxCount, Guid sessionId)
        {
            return _client.GetSessionAlarmLines(maxCount, sessionId);
        }

        /// <summary>
        /// Retrieves a part of the Alarm Session data.
        /// </summary>
        /// <param name="from">Index of first line in result from the server based on the filter.</param>
        /// <param name="maxCount">The maximum number of elements to return.</param>
        /// <param name="filter">The filter to apply.</param>
        /// <returns>A part of the Alarm Session data.</returns>
        public AlarmLine[] GetAlarmLines(int from, int maxCount, AlarmFilter filter)
        {
            return _client.GetAlarmLines(from, maxCount, filter);
        }

        /// <summary>
        /// Create a new Event Session with a specific filter.
        /// </summary>
        /// <param name="filter">The filter to be used for the Event Session.</param>
        /// <returns>The ID of the created session.</returns>
        public Guid StartEventLineSession(EventFilter filter)
        {
            // Sessions created here hold server-side data until StopEventLineSession is called
            // with the returned id.
            return _client.StartEventLineSession(filter);
        }

        /// <summary>
        /// Stops a specific Event Session, releasing all server side data.
        /// </summary>
        /// <param name="sessionId">The ID of the session.</param>
        public void StopEventLineSession(Guid sessionId)
        {
            _client.StopEventLineSession(sessionId);
        }

        /// <summary>
        /// Retrieves a part of the Event Session data. New Event Sessions require an initial call with maxCount 0 to retrieve the total number of lines in the result.
        /// </summary>
        /// <param name="maxCount">The maximum number of elements to return.</param>
        /// <param name="sessionId">The ID of the session to retrieve lines from.</param>
        /// <returns>The update messages.</returns>
        public EventUpdateData GetSessionEventLines(int maxCount, Guid sessionId)
        {
            return _client.GetSessionEventLines(maxCount, sessionId);
        }

        /// <summary>
        /// Retrieves a part of the Event Session data.
        /// </summary>
        /// <param name="from">Index of first line in result from the server based on the filter.</param>
        /// <param name="maxCount">The maximum number of elements to return.</param>
        /// <param name="filter">The filter to apply.</param>
        /// <returns>A part of the Event Session data.</returns>
        public EventLine[] GetEventLines(int from, int maxCount, EventFilter filter)
        {
            return _client.GetEventLines(from, maxCount, filter);
        }

        /// <summary>
        /// Retrieve a list of statistics from the server.
        /// </summary>
        /// <returns>The list of statistics.</returns>
        public Statistic[] GetStatistics()
        {
            return _client.GetStatistics();
        }

        /// <summary>
        /// Retrieves a specific alarm's history.
        /// </summary>
        /// <param name="id">The ID of the requested alarm.</param>
        /// <returns>The requested history.</returns>
        public AlarmHistory[] GetAlarmHistory(Guid id)
        {
            return _client.GetAlarmHistory(id);
        }

        /// <summary>
        /// Retrieve update history for an alarm.
        /// </summary>
        /// <param name="id">The ID of the alarm.</param>
        /// <returns>A list of updates.</returns>
        public AlarmUpdate[] GetAlarmUpdateHistory(Guid id)
        {
            return _client.GetAlarmUpdateHistory(id);
        }

        /// <summary>
        /// Returns a de-duplicated list of Alarm messages that can be used as filter filter.
        /// </summary>
        /// <returns>The list of Alarm messages.</returns>
        public string[] GetAlarmMessages()
        {
            return _client.GetAlarmMessages();
        }

        /// <summary>
        /// Open the client.
        /// </summary>
        public void OpenClient()
        {
            try
            {
                _client.Open();
            }
            catch (System.Threading.ThreadAbortException)
            {
                // this is a normal behavior.
            }
            catch (Exception)
            {
                // Other errors propagate unchanged to the caller.
                throw;
            }
        }

        /// <summary>
        /// Retrieve the state of the client.
        /// </summary>
        public System.ServiceModel.CommunicationState State { get { return _client.State; } }
    }
}
