namespace VideoOS.Event.PlatformPlugin.Shared
{
	/// <summary>
	/// Talks to the alarm service with a login token read from the cache on each call, so a
	/// refreshed token is picked up without rebuilding the proxy.
	/// </summary>
	public class AlarmClientToken : IAlarmClient
	{
		#region private fields
		private global::VideoOS.Platform.Proxy.Alarm.AlarmCommandTokenClient _client = null;
        private global::VideoOS.Platform.ServerId _serverId = null;
        private global::VideoOS.Platform.Login.LoginSettings _loginSettings = null;
        /// <summary>
        /// Roughly 500 MB; used for every size and quota limit below so that large alarm and event
        /// lists are not rejected by the default WCF limits.
        /// </summary>
        private readonly int MESSAGE_BUFFER_SIZE = 500000000;
		#endregion
		/// <summary>
		/// Constructs a service proxy for the Alarm Service.
		/// </summary>
		/// <param name="serverId">ServerId used to look up the login token for this service</param>
		/// <param name="eventServerAddr">the base address of the event server</param>
		public AlarmClientToken(global::VideoOS.Platform.ServerId serverId, string eventServerAddr)
		{
            // Combining with a relative path replaces the last segment of the base address unless
            // it ends in a slash, so the base address should end with one.
            string url = new global::System.Uri(new global::System.Uri(eventServerAddr), "Central/AlarmServiceToken").AbsoluteUri;
            _serverId = serverId;

			global::System.ServiceModel.BasicHttpBinding binding = new System.ServiceModel.BasicHttpBinding();
            binding.MaxReceivedMessageSize = MESSAGE_BUFFER_SIZE;
            // With BasicHttpBinding in buffered mode this must equal MaxReceivedMessageSize,
            // otherwise constructing the channel throws.
            binding.MaxBufferSize = MESSAGE_BUFFER_SIZE; 
            binding.MaxBufferPoolSize = MESSAGE_BUFFER_SIZE;
            binding.ReaderQuotas.MaxArrayLength = MESSAGE_BUFFER_SIZE;
            binding.ReaderQuotas.MaxBytesPerRead = MESSAGE_BUFFER_SIZE;
            binding.ReaderQuotas.MaxNameTableCharCount = MESSAGE_BUFFER_SIZE;
            // Depth is a nesting count, not bytes; the buffer constant only serves here as a value
            // large enough never to be reached.
            binding.ReaderQuotas.MaxDepth = MESSAGE_BUFFER_SIZE;
            binding.ReaderQuotas.MaxStringContentLength = MESSAGE_BUFFER_SIZE;

            global::System.ServiceModel.EndpointAddress endpointAddress = new System.ServiceModel.EndpointAddress(url);
			// The proxy is created once here and reused; after a fault it stays faulted, because
			// nothing in this class recreates it.
			_client = new VideoOS.Platform.Proxy.Alarm.AlarmCommandTokenClient(binding, endpointAddress);
		}
		/// <summary>
		/// get the alarm object from the given id
		/// </summary>
		/// <param name="id">the alarm id</param>
		public VideoOS.Platform.Data.Alarm Get(global::System.Guid id)
		{
            // No null check here, unlike the update methods, so a missing cache entry surfaces as
            // a NullReferenceException.
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            return _client.Get(loginSettings.Token, id);
        }
        /// <summary>
        /// get the event object from the given id
        /// </summary>
        /// <param name="id">the event id</param>
        public VideoOS.Platform.Data.BaseEvent GetEvent(global::System.Guid id)
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            return _client.GetEvent(loginSettings.Token, id);
        }
        /// <summary>
        /// This methods updates the alarm values for a updated alarm within the eventserver database.
        /// </summary>
        /// <param name="id">the alarm id</param>
        /// <param name="updates">the values to update</param>
        public void UpdateAlarmValues(global::System.Guid id, global::System.Collections.Generic.KeyValuePair<string,string>[] updates)
        {
            // The update methods fall back to the last token that was seen when the cache returns
            // null, and send nothing when no token has ever been seen.
            if (_client != null)
            {
                global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
                if (loginSettings != null)
                {
                    // Remembering the settings lets later updates still go out if the cache entry
                    // is cleared in the meantime.
                    _loginSettings = loginSettings;
                }
                if (_loginSettings != null)
                {
                    _client.UpdateAlarmValues(_loginSettings.Token, id, updates);
                }
            }
        }

        /// <summary>
        /// This methods updates the alarm values for a updated alarm within the eventserver database.
        /// </summary>
        /// <param name="id">the updated alarm object</param>
        /// <param name="text">the comment</param>
        /// <param name="state">new state</param>
        /// <param name="priority">new priority</param>
        /// <param name="time">time</param>
        /// <param name="assignedTo">new owner</param>
		public void UpdateAlarm(global::System.Guid id, string text, int state, int priority, global::System.DateTime time, string assignedTo)
		{
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            if (loginSettings != null)
            {
                _loginSettings = loginSettings;
            }

            if (_loginSettings != null)
            {
                _client.UpdateAlarm(_loginSettings.Token, id, text, state, priority, time, assignedTo);
            }
        }

        /// <summary>
        /// This methods updates the alarms of one source within the eventserver database.
        /// </summary>
        /// <param name="objectId">the source object</param>
        /// <param name="oldState">the selected state</param>
        /// <param name="newState">the new state</param>
        /// <param name="time">the time timestamp</param>
        /// <param name="assignedTo">new owner</param>
        public void UpdateMultipleAlarms(global::System.Guid objectId, int oldState, int newState, global::System.DateTime time, string assignedTo)
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            if (loginSettings != null)
            {
                _loginSettings = loginSettings;
            }

            if (_loginSettings != null)
            {
                // Only alarms of this source currently in oldState are moved to newState; the
                // filtering itself happens on the server.
                _client.UpdateMultipleAlarms(_loginSettings.Token, objectId, oldState, newState, time, assignedTo);
            }
        }

        /// <summary>
        /// This methods sets the alarm state to acknowledged and updates the alarm within the eventserver database.
        /// </summary>
        /// <param name="id">the acknowledged alarm object</param>
        public void Acknowledge(global::System.Guid id)
		{
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            if (loginSettings != null)
            {
                _loginSettings = loginSettings;
            }

            if (_loginSettings != null)
            {
                // Like the other updates, this silently does nothing when no login settings are
                // available, rather than throwing.
                _client.Acknowledge(_loginSettings.Token, id);
            }
        }

        /// <summary>
        /// Acknowledge multiple alarms for one source
        /// </summary>
        /// <param name="objectId">the source object</param>
        public void AcknowledgeMultipleAlarms(global::System.Guid objectId)
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            // Unlike the single-alarm Acknowledge, there is no fallback or null check, so a
            // missing cache entry throws here.
            _client.AcknowledgeMultipleAlarms(loginSettings.Token, objectId);
        }

        /// <summary>
        /// Starts a active session for the alarm database in the event server.
        /// </summary>
        /// <param name="filter">the object filter for filtering the updates</param>
        /// <returns>the session id</returns>
        public global::System.Guid StartAlarmLineSession(VideoOS.Platform.Proxy.Alarm.AlarmFilter filter)
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            // The returned session id must later be passed to StopAlarmLineSession, or the session
            // stays open on the server.
            return _client.StartAlarmLineSession(loginSettings.Token, filter);
        }

        /// <summary>
        /// Stops a opened alarm session in the event server.
        /// </summary>
        /// <param name="sessionId">the session id to close</param>
        public void StopAlarmLineSession(global::System.Guid sessionId)
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            _client.StopAlarmLineSession(loginSettings.Token, sessionId);
        }

        /// <summary>
        /// Reads the AlarmLines for the session.
        /// </summary>
        /// <param name="maxCount">max number of AlarmLines to read</param>
        /// <param name="sessionId">the session id</param>
        /// <returns></returns>
        public VideoOS.Platform.Proxy.Alarm.AlarmUpdateData GetSessionAlarmLines(int maxCount, global::System.Guid sessionId)
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            // Reads the changes queued for the session since the last read, at most maxCount per
            // call.
            return _client.GetSessionAlarmLines(loginSettings.Token, maxCount, sessionId);
        }

        /// <summary>
        /// Retrieve AlarmLines
        /// </summary>
        /// <param name="from">Start index</param>
        /// <param name="maxCount">Max number of items</param>
        /// <param name="filter">Filter criteria</param>
        /// <returns>List of AlarmLines</returns>
        public VideoOS.Platform.Proxy.Alarm.AlarmLine[] GetAlarmLines(int from, int maxCount, VideoOS.Platform.Proxy.Alarm.AlarmFilter filter)
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            // Paging by start index: the next page begins at from plus the number of lines
            // returned.
            return _client.GetAlarmLines(loginSettings.Token, from, maxCount, filter);
        }

        /// <summary>
        /// Starts a active session for the event log in the event server.
        /// </summary>
        /// <param name="filter">the object filter for filtering the updates</param>
        /// <returns>the session id</returns>
        public global::System.Guid StartEventLineSession(VideoOS.Platform.Proxy.Alarm.EventFilter filter)
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            return _client.StartEventLineSession(loginSettings.Token, filter);
        }

        /// <summary>
        /// Stops a opened event session in the event server.
        /// </summary>
        /// <param name="sessionId">the session id to close</param>
        public void StopEventLineSession(global::System.Guid sessionId)
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            _client.StopEventLineSession(loginSettings.Token, sessionId);
        }

        /// <summary>
        /// Reads the EventLines for the session.
        /// </summary>
        /// <param name="maxCount">max number of EventLines to read</param>
        /// <param name="sessionId">the session id</param>
        /// <returns>List of EventLines</returns>
        public VideoOS.Platform.Proxy.Alarm.EventUpdateData GetSessionEventLines(int maxCount, global::System.Guid sessionId)
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            return _client.GetSessionEventLines(loginSettings.Token, maxCount, sessionId);
        }

        /// <summary>
        /// Retrieve EventLines
        /// </summary>
        /// <param name="from">Start index</param>
        /// <param name="maxCount">Max number of items</param>
        /// <param name="filter">Filter criteria</param>
        /// <returns>List of EventLines</returns>
        public VideoOS.Platform.Proxy.Alarm.EventLine[] GetEventLines(int from, int maxCount, VideoOS.Platform.Proxy.Alarm.EventFilter filter)
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            return _client.GetEventLines(loginSettings.Token, from, maxCount, filter);
        }

        /// <summary>
        /// Get the statistics values for the alarms.
        /// </summary>
        /// <returns>the alarm statistic values</returns>
        public VideoOS.Platform.Proxy.Alarm.Statistic[] GetStatistics()
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            return _client.GetStatistics(loginSettings.Token);
        }

        /// <summary>
        /// Gets the state changes (Alarm History)
        /// </summary>
        /// <param name="id">the alarm id</param>
        /// <returns>the alarm history</returns>
        public VideoOS.Platform.Proxy.Alarm.AlarmHistory[] GetAlarmHistory(global::System.Guid id)
		{
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            return _client.GetAlarmHistory(loginSettings.Token, id);
		}

        /// <summary>
        /// Gets the state changes (Alarm History)
        /// </summary>
        /// <param name="id">the alarm id</param>
        /// <returns>the alarm update history</returns>
        public VideoOS.Platform.Proxy.Alarm.AlarmUpdate[] GetAlarmUpdateHistory(global::System.Guid id)
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            return _client.GetAlarmUpdateHistory(loginSettings.Token, id);
        }

        /// <summary>
        /// Gets the alarm message statistics for the eventserver
        /// </summary>
        public string[] GetAlarmMessages()
        {
            global::VideoOS.Platform.Login.LoginSettings loginSettings = global::VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverId);
            return _client.GetAlarmMessages(loginSettings.Token);
        }

        /// <summary>
        /// Opens the service client, while handling the exceptions in error case.
        /// </summary>
        public void OpenClient()
        {
            try
            {
                // ClientBase.Open blocks until the channel is opened or an exception is thrown.
                _client.Open();
                if (_client.State == global::System.ServiceModel.CommunicationState.Opening)
                {
                    global::System.ServiceModel.CommunicationState current = _client.State;
                }
            }
            catch (global::System.Threading.ThreadAbortException)
            {
            }
            catch (global::System.Exception)
            {
                // Rethrowing with a bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// State of communication client.
        /// </summary>
        public global::System.ServiceModel.CommunicationState State
        {
            get
            {
                // Callers can check for Faulted here before making calls.
                return _client.State;
            }
        }
	}
}
