/*
 * Sends alarm and event operations to the event server's token-based alarm service. The login
 * token cached for the server goes in as the first argument of every proxy call instead of as
 * credentials on the channel. CreateClient, run by the constructor and by RecreateClient, builds
 * the proxy on a token HTTP binding. CloseClient shuts it down and clears _client, after which
 * State reports Closed. Each operation wraps its proxy call in the base class's Retry and fetches
 * the token inside the wrapped delegate, and the Begin/End pairs give Retry a channel getter plus
 * begin and end delegates.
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

    public class AlarmClientToken : AlarmClient
    {
        /// <summary>
        /// The current proxy, replaced by CreateClient and nulled by CloseClient; the lambdas read
        /// it when they run, so they use whichever proxy is current.
        /// </summary>
        private AlarmCommandClientToken _client;

        public AlarmClientToken(ServerId serverId, string eventServerAddress, int eventServerVersion)
            : base(serverId, eventServerAddress, eventServerVersion, new Uri(new Uri(eventServerAddress), @"Central/AlarmServiceToken").AbsoluteUri)
        {
            // Construction does not read the login cache, so a missing entry only shows up when an
            // operation calls GetToken.
            CreateClient();
        }

        protected override void RecreateClient()
        {
            CreateClient();
        }

        private void CreateClient()
        {
            var binding = BindingFactory.CreateBasicHttpBindingToken();

            // No service identity and no channel credentials are set, because authentication
            // travels in each request's token argument.
            _client = new AlarmCommandClientToken(binding, new EndpointAddress(new Uri(_uri)));

            AddClientSessionIdHeaderBehavior(_client);
        }

        protected override void CloseClient()
        {
            // After the base class's ShutdownClient handles the old proxy, clearing _client makes
            // State report Closed.
            ShutdownClient(_client);
            _client = null;
        }

        public override CommunicationState State
        {
            get
            {
                // A null proxy means CloseClient ran; otherwise the WCF proxy's own state is
                // passed through.
                if (_client == null)
                    return CommunicationState.Closed;
                return _client.State;
            }
        }

        /// <summary>
        /// Reads the cache on every call instead of storing the token, so each request uses
        /// whatever token the cache holds at that moment. With no settings for ServerId it throws
        /// LoginSettingsNotFoundException, which is raised inside the Retry delegate that called
        /// it.
        /// </summary>
        private string GetToken()
        {
            var loginSettings = LoginSettingsCache.GetLoginSettings(ServerId);
            if (loginSettings == null)
            {
                throw new LoginSettingsNotFoundException(ServerId);
            }
            return loginSettings.Token;
        }

        public override Alarm GetAlarm(Guid id)
        {
            // GetToken runs inside the lambda, so every invocation of the delegate reads the token
            // again.
            return Retry(() => _client.Get(GetToken(), id));
        }

        public override BaseEvent GetEvent(Guid id)
        {
            return Retry(() => _client.GetEvent(GetToken(), id));
        }

        public override void UpdateAlarmValues(Guid id, KeyValuePair<string, string>[] updates)
        {
            Retry(() =>
            {
                // Skipped without error when the proxy has been closed; GetToken is then never
                // called.
                if (_client == null)
                    return;
                _client.UpdateAlarmValues(GetToken(), id, updates);
            });
        }

        public override void UpdateAlarm(Guid id, string text, int state, int priority, DateTime time, string assignedTo)
        {
            Retry(() => _client.UpdateAlarm(GetToken(), id, text, state, priority, time, assignedTo));
        }

        public override void UpdateMultipleAlarms(Guid objectId, int oldState, int newState, DateTime time, string assignedTo)
        {
            Retry(() => _client.UpdateMultipleAlarms(GetToken(), objectId, oldState, newState, time, assignedTo));
        }

        public override void Acknowledge(Guid id)
        {
            Retry(() => _client.Acknowledge(GetToken(), id));
        }

        public override void AcknowledgeMultipleAlarms(Guid objectId)
        {
            Retry(() => _client.AcknowledgeMultipleAlarms(GetToken(), objectId));
        }

        public override Guid StartAlarmLineSession(AlarmFilter filter)
        {
            return Retry(() => _client.StartAlarmLineSession(GetToken(), filter));
        }

        public override void StopAlarmLineSession(Guid sessionId)
        {
            Retry(() => _client.StopAlarmLineSession(GetToken(), sessionId));
        }

        public override AlarmUpdateData GetSessionAlarmLines(int maxCount, Guid sessionId)
        {
            return Retry(() => _client.GetSessionAlarmLines(GetToken(), maxCount, sessionId));
        }

        public override AlarmLine[] GetAlarmLines(int from, int maxCount, AlarmFilter filter)
        {
            return Retry(() => _client.GetAlarmLines(GetToken(), from, maxCount, filter));
        }

        public override Guid StartEventLineSession(EventFilter filter)
        {
            return Retry(() => _client.StartEventLineSession(GetToken(), filter));
        }

        public override void StopEventLineSession(Guid sessionId)
        {
            Retry(() => _client.StopEventLineSession(GetToken(), sessionId));
        }

        public override EventUpdateData GetSessionEventLines(int maxCount, Guid sessionId)
        {
            return Retry(() => _client.GetSessionEventLines(GetToken(), maxCount, sessionId));
        }

        public override EventLine[] GetEventLines(int from, int maxCount, EventFilter filter)
        {
            return Retry(() => _client.GetEventLines(GetToken(), from, maxCount, filter));
        }

        public override AlarmLine[] GetAlarmsWithRelatedHardware(int maxCount, AlarmSearchCriteria[] filter)
        {
            return Retry(() => _client.GetAlarmsWithRelatedHardware(GetToken(), maxCount, filter));
        }

        public override Statistic[] GetStatistics()
        {
            return Retry(() => _client.GetStatistics(GetToken()));
        }

        public override AlarmHistory[] GetAlarmHistory(Guid id)
        {
            return Retry(() => _client.GetAlarmHistory(GetToken(), id));
        }

        public override AlarmUpdate[] GetAlarmUpdateHistory(Guid id)
        {
            return Retry(() => _client.GetAlarmUpdateHistory(GetToken(), id));
        }

        public override string[] GetAlarmMessages()
        {
            return Retry(() => _client.GetAlarmMessages(GetToken()));
        }

        public override IAsyncResult BeginGetEventLines2(GetEventLines2Params parameters, AsyncCallback callback, object asyncState)
        {
            // The proxy comes from a getter and is read when Retry invokes it. The token is
            // fetched when the begin delegate runs, and the caller's callback and asyncState go to
            // Retry rather than the proxy.
            return Retry(() => _client,
                         (client, cb) => client.BeginGetEventLines2(GetToken(), parameters, cb, null),
                         (client, asyncRes) => client.EndGetEventLines2(asyncRes),
                         callback,
                         asyncState);
        }

        public override GetEventLines2Resp EndGetEventLines2(IAsyncResult result)
        {
            // Only a Task<GetEventLines2Resp> is accepted; any other IAsyncResult, or null, fails
            // the cast and raises ArgumentException.
            var task = result as Task<GetEventLines2Resp>;
            if (task == null)
            {
                throw new ArgumentException("Result must be returned by BeginGetEventLines2");
            }
            try
            {
                // Blocks until the task completes, then rethrows the InnerException of any
                // AggregateException, so callers see the original exception rather than the
                // wrapper.
                return task.Result;
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
        }

        public override IAsyncResult BeginGetEventCount(GetEventCountParams parameters, AsyncCallback callback, object asyncState)
        {
            // Same pattern as BeginGetEventLines2, with the token read when the begin delegate
            // runs.
            return Retry(() => _client,
                         (client, cb) => client.BeginGetEventCount(GetToken(), parameters, cb, null),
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
                return task.Result;
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
        }

        public override IAsyncResult BeginGetEvents(GetEventsParams parameters, AsyncCallback callback, object asyncState)
        {
            // The proxy getter, the token read at begin time and the routing of callback and state
            // follow BeginGetEventLines2.
            return Retry(() => _client,
                         (client, cb) => client.BeginGetEvents(GetToken(), parameters, cb, null),
                         (client, asyncRes) => client.EndGetEvents(asyncRes),
                         callback,
                         asyncState);
        }

        public override GetEventsResp EndGetEvents(IAsyncResult result)
        {
            // Accepts only the Task<GetEventsResp> produced through BeginGetEvents; a wrapped
            // failure is unwrapped below.
            var task = result as Task<GetEventsResp>;
            if (task == null)
            {
                throw new ArgumentException("Result must be returned by BeginGetEvents");
            }
            try
            {
                return task.Result;
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
        }
    }
}
