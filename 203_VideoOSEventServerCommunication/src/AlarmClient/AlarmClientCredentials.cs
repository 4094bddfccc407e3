/*
 * Sends alarm and event operations to the event server's alarm command service over a basic HTTP
 * binding, authenticated with the Windows network credential cached for the server. The
 * constructor works out the endpoint URI and builds the proxy at once through CreateClient, which
 * RecreateClient also calls. CloseClient shuts the proxy down and clears _client, after which
 * State reports Closed. Synchronous operations run their proxy call inside the base class's Retry.
 * The Begin/End pairs give Retry a channel getter plus begin and end delegates, and the matching
 * End method unwraps the resulting Task.
 */
namespace VideoOS.EventServer.Communication.AlarmClient
{
    using VideoOS.Platform;
    using VideoOS.Platform.Data;
    using VideoOS.Platform.Login;
    using VideoOS.Platform.Proxy.Alarm;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Threading.Tasks;
    using System.Xml.Serialization;

    public class AlarmClientCredentials : AlarmClient
    {
        /// <summary>
        /// The current proxy, replaced by CreateClient and set to null by CloseClient; the lambdas
        /// below read this field when they run, not when they are built, so they see whichever
        /// proxy is current at that moment.
        /// </summary>
        private AlarmCommandClient _client;

        public AlarmClientCredentials(ServerId serverId, string eventServerAddress, int eventServerVersion)
            : base(serverId, eventServerAddress, eventServerVersion, new Uri(new Uri(eventServerAddress), @"Central/AlarmService").AbsoluteUri)
        {
            // Builds the proxy immediately, so a server with no cached login settings fails
            // construction with LoginSettingsNotFoundException.
            CreateClient();
        }

        protected override void RecreateClient()
        {
            CreateClient();
        }

        private void CreateClient()
        {
            var binding = BindingFactory.CreateBasicHttpBindingCredentials();

            // The service is expected to present the SPN CentralServerAlarmCommand during Windows
            // authentication on the credentials binding.
            _client = new AlarmCommandClient(binding, new EndpointAddress(new Uri(_uri), EndpointIdentity.CreateSpnIdentity(@"CentralServerAlarmCommand")));

            AddClientSessionIdHeaderBehavior(_client);

            // Looked up on every build, so a recreated proxy takes whatever network credential the
            // cache holds at that time.
            var loginSettings = LoginSettingsCache.GetLoginSettings(ServerId);
            if (loginSettings == null)
            {
                throw new LoginSettingsNotFoundException(ServerId);
            }
            // Must be set while the proxy is still unopened, because WCF rejects changes to client
            // credentials once the channel factory is open.
            _client.ClientCredentials.Windows.ClientCredential = loginSettings.NetworkCredential;
        }

        protected override void CloseClient()
        {
            // The old proxy is handed to the base class's ShutdownClient first; clearing _client
            // afterwards makes State report Closed and turns the null-guarded operations below
            // into no-ops.
            ShutdownClient(_client);
            _client = null;
        }

        public override CommunicationState State
        {
            get
            {
                // A null proxy means CloseClient ran; otherwise the WCF proxy's own state, such as
                // Opened or Faulted, is passed through.
                if (_client == null)
                    return CommunicationState.Closed;
                return _client.State;
            }
        }

        public override Alarm GetAlarm(Guid id)
        {
            return Retry(() => {
                // After CloseClient the lambda yields null instead of calling a proxy that no
                // longer exists.
                if (_client == null)
                    return null;
                return _client.Get(id);
            });
        }

        public override BaseEvent GetEvent(Guid id)
        {
            return Retry(() =>
            {
                if (_client == null)
                    return null;
                return _client.GetEvent(id);
            });
        }

        public override void UpdateAlarmValues(Guid id, KeyValuePair<string, string>[] updates)
        {
            Retry(() =>
            {
                // Skipped without error when the proxy has been closed.
                if (_client == null)
                    return;
                _client.UpdateAlarmValues(id, updates);
            });
        }

        public override void UpdateAlarm(Guid id, string text, int state, int priority, DateTime time, string assignedTo)
        {
            Retry(() =>
            {
                if (_client == null)
                    return;
                _client.UpdateAlarm(id, text, state, priority, time, assignedTo);
            });
        }

        public override void UpdateMultipleAlarms(Guid objectId, int oldState, int newState, DateTime time, string assignedTo)
        {
            Retry(() => _client.UpdateMultipleAlarms(objectId, oldState, newState, time, assignedTo));
        }

        public override void Acknowledge(Guid id)
        {
            Retry(() => _client.Acknowledge(id));
        }

        public override void AcknowledgeMultipleAlarms(Guid objectId)
        {
            Retry(() => _client.AcknowledgeMultipleAlarms(objectId));
        }

        public override Guid StartAlarmLineSession(AlarmFilter filter)
        {
            return Retry<Guid>(() => _client.StartAlarmLineSession(filter));
        }

        public override void StopAlarmLineSession(Guid sessionId)
        {
            Retry(() => _client.StopAlarmLineSession(sessionId));
        }

        public override AlarmUpdateData GetSessionAlarmLines(int maxCount, Guid sessionId)
        {
            return Retry(() => _client.GetSessionAlarmLines(maxCount, sessionId));
        }

        public override AlarmLine[] GetAlarmLines(int from, int maxCount, AlarmFilter filter)
        {
            return Retry(() => _client.GetAlarmLines(from, maxCount, filter));
        }

        public override Guid StartEventLineSession(EventFilter filter)
        {
            return Retry(() => _client.StartEventLineSession(filter));
        }

        public override void StopEventLineSession(Guid sessionId)
        {
            Retry(() => _client.StopEventLineSession(sessionId));
        }

        public override EventUpdateData GetSessionEventLines(int maxCount, Guid sessionId)
        {
            return Retry(() => _client.GetSessionEventLines(maxCount, sessionId));
        }

        public override EventLine[] GetEventLines(int from, int maxCount, EventFilter filter)
        {
            return Retry(() => _client.GetEventLines(from, maxCount, filter));
        }

        public override AlarmLine[] GetAlarmsWithRelatedHardware(int maxCount, AlarmSearchCriteria[] filter)
        {
            return Retry(() => _client.GetAlarmsWithRelatedHardware(maxCount, filter));
        }

        public override Statistic[] GetStatistics()
        {
            return Retry(() => _client.GetStatistics());
        }

        public override AlarmHistory[] GetAlarmHistory(Guid id)
        {
            return Retry(() => _client.GetAlarmHistory(id));
        }

        public override AlarmUpdate[] GetAlarmUpdateHistory(Guid id)
        {
            return Retry(() => _client.GetAlarmUpdateHistory(id));
        }

        public override string[] GetAlarmMessages()
        {
            return Retry(() => _client.GetAlarmMessages());
        }

        public override IAsyncResult BeginGetEventLines2(GetEventLines2Params parameters, AsyncCallback callback, object asyncState)
        {
            // Retry gets a getter for _client rather than the proxy itself, so the proxy is read
            // only when Retry calls it. The proxy's own async state is null; the caller's callback
            // and asyncState go to Retry instead, and EndGetEventLines2 accepts only a
            // Task<GetEventLines2Resp> as the returned IAsyncResult.
            return Retry(() => _client,
                         (client, cb) => client.BeginGetEventLines2(parameters, cb, null),
                         (client, asyncRes) => client.EndGetEventLines2(asyncRes),
                         callback,
                         asyncState);
        }

        public override GetEventLines2Resp EndGetEventLines2(IAsyncResult result)
        {
            // Any other IAsyncResult, or null, fails the as-cast and is rejected with
            // ArgumentException.
            var task = result as Task<GetEventLines2Resp>;
            if (task == null)
            {
                throw new ArgumentException("Result must be returned by BeginGetEventLines2");
            }
            try
            {
                // Blocks until the task finishes; a failure arrives wrapped in AggregateException,
                // and rethrowing its InnerException gives the caller the original exception
                // instead of the wrapper.
                return task.Result;
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
        }

        public override IAsyncResult BeginGetEventCount(GetEventCountParams parameters, AsyncCallback callback,
                                                          object asyncState)
        {
            // Same pattern as BeginGetEventLines2: the proxy comes from a getter and the caller's
            // callback and state are routed through Retry.
            return Retry(() => _client,
                         (client, cb) => client.BeginGetEventCount(parameters, cb, null),
                         (client, asyncRes) => client.EndGetEventCount(asyncRes),
                         callback,
                         asyncState);
        }

        public override GetEventCountResp EndGetEventCount(IAsyncResult result)
        {
            // Accepts only the Task<GetEventCountResp> produced through BeginGetEventCount.
            var task = result as Task<GetEventCountResp>;
            if (task == null)
            {
                throw new ArgumentException("Result must be returned by BeginGetEventCount");
            }
            try
            {
                // Blocks until done and unwraps AggregateException, so the caller sees the inner
                // exception.
                return task.Result;
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
        }

        public override IAsyncResult BeginGetEvents(GetEventsParams parameters, AsyncCallback callback,
                                                      object asyncState)
        {
            // The proxy comes from a getter, and the caller's callback and state are routed
            // through Retry.
            return Retry(() => _client,
                         (client, cb) => client.BeginGetEvents(parameters, cb, null),
                         (client, asyncRes) => client.EndGetEvents(asyncRes),
                         callback,
                         asyncState);
        }

        public override GetEventsResp EndGetEvents(IAsyncResult result)
        {
            // Accepts only the Task<GetEventsResp> produced through BeginGetEvents.
            var task = result as Task<GetEventsResp>;
            if (task == null)
            {
                throw new ArgumentException("Result must be returned by BeginGetEvents");
            }
            try
            {
                // Blocks until done and unwraps AggregateException, so the caller sees the inner
                // exception.
                return task.Result;
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
        }
    }
}
