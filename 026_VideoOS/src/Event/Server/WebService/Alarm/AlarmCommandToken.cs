using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using Microsoft.Extensions.Logging;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.Diagnostics;
using VideoOS.EventS.erver.WebService.Alarm;
using VideoOS.Platform.Data;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.SoapApi;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Communication;
using VideoOS.EventServer.Events.Domain.FetchSession;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Dto;
using static VideoOS.EventServer.Utils.TaskExtensions;

namespace VideoOS.Event.Server.WebService.Alarm
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    using Alarm = VideoOS.Platform.Data.Alarm;

    /// <summary>
    /// To handle alarms
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Multiple,
        UseSynchronizationContext = false
        )]
    public class AlarmCommandToken : SessionAwareWebServiceCommandBaseFramework, IAlarmCommandToken
    {
        /// <summary>
        /// This one instance serves all calls at once (single instance, multiple concurrency), so
        /// every field is shared across threads and no per-call state may be stored in a field.
        /// </summary>
        private readonly IBaseEventRepository _baseEventRepository;
        private readonly IEventLineRepository _eventLineRepository;
        private readonly VmoTokenValidation _tokenValidation;
        private readonly IEventProcessor _eventProcessor;
        private readonly ILineFetchManager<VideoOS.EventServer.Events.Domain.Communication.EventFilter> _eventLineFetchManager;
        private readonly AlarmFeatureCommandTokenClient _alarmFeatureCommandTokenClient;

        /// <summary>
        /// Make an AlarmCommandToken
        /// </summary>
        public AlarmCommandToken(Uri alarmUri, IBaseEventRepository baseEventRepository, IEventLineRepository eventLineRepository,
            VmoTokenValidation tokenValidation, ISessionCacheManager sessionCacheManager, IEventProcessor eventProcessor,
            ILineFetchManager<VideoOS.EventServer.Events.Domain.Communication.EventFilter> eventLineFetchManager, ILogger logger)
            : base(sessionCacheManager, logger)
        {
            _baseEventRepository = baseEventRepository ?? throw new ArgumentNullException(nameof(baseEventRepository));
            _eventLineRepository = eventLineRepository ?? throw new ArgumentNullException(nameof(eventLineRepository));
            _tokenValidation = tokenValidation ?? throw new ArgumentNullException(nameof(tokenValidation));
            _eventProcessor = eventProcessor ?? throw new ArgumentNullException(nameof(eventProcessor));
            // Unlike the other dependencies this one is not checked for null, so a missing manager
            // only shows up when an event line session call is made.
            _eventLineFetchManager = eventLineFetchManager;
            var alarmServiceUri = new Uri(alarmUri, "Central/AlarmServiceToken");
            // The binding's security follows the scheme of the central alarm URI, so an https
            // address gets a binding created with true and any other scheme with false.
            var basicHttpBinding = Configuration.BindingFactory.CreateBasicHttpBindingToken((alarmServiceUri.Scheme == Uri.UriSchemeHttps));
            // One client is created for the lifetime of this instance and is shared by every
            // concurrent call that is forwarded.
            _alarmFeatureCommandTokenClient = new AlarmFeatureCommandTokenClient(basicHttpBinding, new EndpointAddress(alarmServiceUri));
        }

        #region IAlarmCommandToken implementation
        /// <summary>
        /// Add an alarm.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="alarm">Alarm to add.</param>
        public void Add(string token, Alarm alarm)
        {
            // Alarm calls are forwarded as they are; the token is not validated here, so
            // authentication and rights are left to the central alarm service and its faults pass
            // through unchanged.
            _alarmFeatureCommandTokenClient.Add(token, alarm);
        }

        /// <summary>
        /// Add a base event from dynamic plugin.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="baseEvent">Event to add.</param>
        public void AddEvent(string token, BaseEvent baseEvent)
        {
            // Events are handled locally: validate the token, then process. An
            // AlarmServiceFaultException keeps its description and reason in the fault; anything
            // else is logged and reported as Internal.
            try
            {
                // Validate returns null for a token it does not accept; that case becomes an
                // "Invalid authentication" fault.
                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    // The caller's address is stored on the validated user before the event is
                    // processed.
                    user.Location = GetIPAddress();
                    _eventProcessor.ProcessBaseEvent(baseEvent, true);
                }
                else
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.UnreachableAlarmService);
            }
            catch (AlarmServiceFaultException e)
            {
                // The fault reason text is built with the invariant culture so the message does
                // not depend on the server's locale.
                AlarmServiceFault f = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                // The catch for Exception must stay after the catch for
                // AlarmServiceFaultException; C# rejects a general catch placed before a more
                // specific one.
                Log.Error(this, $"Unhandled exception in web service with message: {e.Message}", e);
                // The description includes the full exception text, stack trace included, because
                // it is built from e and not e.Message.
                AlarmServiceFault f = new AlarmServiceFault("Unhandled exception: " + e, AlarmFaultType.Internal);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Add an alarm dressed as an event. Should be used when an alarm can not yet be dressed as an alarm.
        /// </summary>
        /// <param name="token">Authentication on token format.</param>
        /// <param name="alarm">Alarm to add.</param>
        [Obsolete("Not used any more")]
#pragma warning disable 618
        public void AddAsEvent(string token, Alarm alarm)
#pragma warning restore 618
        {
            _alarmFeatureCommandTokenClient.AddAsEvent(token, alarm);
        }

        /// <summary>
        /// Get an existing alarm.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="id">Id of alarm.</param>
        /// <returns>The alarm.</returns>
        public Alarm Get(string token, Guid id)
        {
            return _alarmFeatureCommandTokenClient.Get(token, id);
        }

        /// <summary>
        /// Get an event based on event id.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="id">The id of the event.</param>
        /// <returns>The event.</returns>
        public BaseEvent GetEvent(string token, Guid id)
        {
            try
            {
                // The counter is incremented before the token is validated, so rejected requests
                // are counted too.
                PerformanceCounters.EventRequestsPerSec.Increment();
                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    // The event is read through the user's resulting ids and administrator flag,
                    // so a user without rights to it gets what the repository returns for that
                    // case, not a fault from here.
                    return _baseEventRepository.GetEvent(id, GetResultingUserIds(user), user.IsAdministrator, false);
                }
                else
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.UnreachableAlarmService);
            }
            catch (AlarmServiceFaultException e)
            {
                AlarmServiceFault f = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {e.Message}", e);
                AlarmServiceFault f = new AlarmServiceFault("Unhandled exception: " + e, AlarmFaultType.Internal);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Get an alarm header.
        /// </summary>
        /// <param name="token">Token</param>
        /// <param name="id">Id of alarm.</param>
        /// <returns>Alarm header.</returns>
        public EventHeader GetHeader(string token, Guid id)
        {
            return _alarmFeatureCommandTokenClient.GetHeader(token, id);
        }

        /// <summary>
        /// Get all snapshots attached to an alarm.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="id">Id of alarm to get shapshots for.</param>
        /// <returns>All snapshots attached to the alarm with the specified id.</returns>
        public SnapshotList GetSnapshots(string token, Guid id)
        {
            return _alarmFeatureCommandTokenClient.GetSnapshots(token, id);
        }

        /// <summary>
        /// Attach a snapshot to an alarm.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="snapshot">Snapshot to attach.</param>
        public void AttachSnapshot(string token, Guid id, Snapshot snapshot)
        {
            // Forwarded with the alarm id and snapshot; no local check of either value is made.
            _alarmFeatureCommandTokenClient.AttachSnapshot(token, id, snapshot);
        }

        /// <summary>
        /// Acknowledge an alarm.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="id">Alarm id to acknowledge.</param>
        public void Acknowledge(string token, Guid id)
        {
            _alarmFeatureCommandTokenClient.Acknowledge(token, id);
        }

        /// <summary>
        /// Acknowledge multiple alarms.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="objectId">ObjecId of alarms to acknowledge.</param>
        public void AcknowledgeMultipleAlarms(string token, Guid objectId)
        {
            // Forwarded with the object id; which alarms it selects is decided by the central
            // alarm service.
            _alarmFeatureCommandTokenClient.AcknowledgeMultipleAlarms(token, objectId);
        }

        /// <summary>
        /// Update certain values for an alarm.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="id">Id of alarm.</param>
        /// <param name="updates">Updates to values.</param>
        public void UpdateAlarmValues(string token, Guid id, KeyValuePair<string, string>[] updates)
        {
            _alarmFeatureCommandTokenClient.UpdateAlarmValues(token, id, updates);
        }

        /// <summary>
        /// Set alarm text, state, and priority.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="id">Id of alarm.</param>
        /// <param name="text">Text to set.</param>
        /// <param name="state">State to set.</param>
        /// <param name="priority">Priority to set.</param>
        /// <param name="time">Time to set.</param>
        /// <param name="assignedTo">Assigned to</param>
        public void UpdateAlarm(string token, Guid id, string text, int state, int priority, DateTime time, string assignedTo)
        {
            _alarmFeatureCommandTokenClient.UpdateAlarm(token, id, text, state, priority, time, assignedTo);
        }

        /// <summary>
        /// Set the alarm state for multiple alarms.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="objectId">ObjecId of the alarms to update.</param>
        /// <param name="oldState">Only update alarms with this oldState.</param>
        /// <param name="newState">The new AlarmState value.</param>
        public void UpdateMultipleAlarms(string token, Guid objectId, int oldState, int newState, DateTime time, string assignedTo)
        {
            // Forwarded as is; state values are plain integers and are not checked here.
            _alarmFeatureCommandTokenClient.UpdateMultipleAlarms(token, objectId, oldState, newState, time, assignedTo);
        }

        /// <summary>
        /// Starts an alarm line session.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="filter">Filter.</param>
        /// <returns>Session id.</returns>
        public Guid StartAlarmLineSession(string token, VideoOS.EventServer.Alarms.Domain.AlarmFilter filter)
        {
            // The alarm line session lives in the central alarm service; its id must be used with
            // the forwarding stop and fetch calls, not the event line ones.
            return _alarmFeatureCommandTokenClient.StartAlarmLineSession(token, filter);
        }

        /// <summary>
        /// Stops an alarm line session.
        /// </summary>
        /// <param name="token">Authentication on token format.</param>
        /// <param name="sessionId">Session id.</param>
        public void StopAlarmLineSession(string token, Guid sessionId)
        {
            _alarmFeatureCommandTokenClient.StopAlarmLineSession(token, sessionId);
        }

        /// <summary>
        /// Gets alarm updates for existing session.
        /// </summary>
        /// <param name="token">Authentication on token format.</param>
        /// <param name="maxCount">Max count.</param>
        /// <param name="sessionId">Session id.</param>
        /// <returns>Alarm updates.</returns>
        public VideoOS.EventServer.Alarms.Domain.AlarmUpdateData GetSessionAlarmLines(string token, int maxCount, Guid sessionId)
        {
            return _alarmFeatureCommandTokenClient.GetSessionAlarmLines(token, maxCount, sessionId);
        }

        /// <summary>
        /// Gets alarm lines.
        /// </summary>
        /// <param name="token">Authentication on token format.</param>
        /// <param name="from">From line number.</param>
        /// <param name="maxCount">Max number of lines to return.</param>
        /// <param name="filter">Filter for alarm lines.</param>
        /// <returns>Alarm lines.</returns>
        public VideoOS.EventServer.Alarms.Domain.AlarmLine[] GetAlarmLines(string token, int from, int maxCount, VideoOS.EventServer.Alarms.Domain.AlarmFilter filter)
        {
            return _alarmFeatureCommandTokenClient.GetAlarmLines(token, from, maxCount, filter);
        }

        /// <summary>
        /// Get alarms with related hardware Ids.
        /// </summary>
        /// <param name="token">Authentication token.</param>
        /// <param name="maxCount">Max count.</param>
        /// <param name="filter">Filter.</param>
        /// <returns>Alarm with related hardware Ids.</returns>
        public VideoOS.EventServer.Alarms.Domain.AlarmLine[] GetAlarmsWithRelatedHardware(string token, int maxCount, VideoOS.EventServer.Alarms.Domain.AlarmSearchCriteria[] filter)
        {
            return _alarmFeatureCommandTokenClient.GetAlarmsWithRelatedHardware(token, maxCount, filter);
        }

        /// <summary>
        /// Starts an event line session.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="filter">Filter.</param>
        /// <returns>Session id.</returns>
        public Guid StartEventLineSession(string token, VideoOS.EventServer.Events.Domain.Communication.EventFilter filter)
        {
            try
            {
                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    // The session is started with the user's resulting ids; the stop and fetch
                    // calls for it pass the ids of the validating user again.
                    return _eventLineFetchManager.StartSession(filter, GetResultingUserIds(user));
                }
                else
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.UnreachableAlarmService);
            }
            catch (AlarmServiceFaultException e)
            {
                AlarmServiceFault f = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {e.Message}", e);
                AlarmServiceFault f = new AlarmServiceFault("Unhandled exception: " + e, AlarmFaultType.Internal);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Stops an event line session.
        /// </summary>
        /// <param name="token">Authentication on token format.</param>
        /// <param name="sessionId">Session id.</param>
        public void StopEventLineSession(string token, Guid sessionId)
        {
            try
            {
                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    // The session id and the user's resulting ids are both passed, so the fetch
                    // manager can match the session to the caller.
                    _eventLineFetchManager.StopSession(sessionId, GetResultingUserIds(user));
                }
                else
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.UnreachableAlarmService);
            }
            catch (AlarmServiceFaultException e)
            {
                AlarmServiceFault f = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {e.Message}", e);
                AlarmServiceFault f = new AlarmServiceFault("Unhandled exception: " + e, AlarmFaultType.Internal);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Gets event updates for existing session.
        /// </summary>
        /// <param name="token">Authentication on token format.</param>
        /// <param name="maxCount">Max count.</param>
        /// <param name="sessionId">Session id.</param>
        /// <returns>Event updates.</returns>
        public VideoOS.EventServer.Events.Domain.FetchSession.EventUpdateData GetSessionEventLines(string token, int maxCount, Guid sessionId)
        {
            try
            {
                // Counted before validation, like the other event reads; starting and stopping
                // sessions are not counted.
                PerformanceCounters.EventRequestsPerSec.Increment();
                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    // If GetLines returns something other than EventFetchUpdateData, the as-cast
                    // gives null and the client receives null instead of a fault.
                    return (_eventLineFetchManager.GetLines(sessionId, maxCount, GetResultingUserIds(user)) as EventFetchUpdateData)?.Data;
                }
                else
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.UnreachableAlarmService);
            }
            catch (AlarmServiceFaultException e)
            {
                AlarmServiceFault f = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {e.Message}", e);
                AlarmServiceFault f = new AlarmServiceFault("Unhandled exception: " + e, AlarmFaultType.Internal);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Gets event lines.
        /// </summary>
        /// <param name="token">Authentication on token format.</param>
        /// <param name="from">From line number.</param>
        /// <param name="maxCount">Max number of lines to return.</param>
        /// <param name="filter">Filter for event lines.</param>
        /// <returns>Event lines.</returns>
        public VideoOS.EventServer.Events.Domain.EventLine[] GetEventLines(string token, int from, int maxCount, VideoOS.EventServer.Events.Domain.Communication.EventFilter filter)
        {
            try
            {
                PerformanceCounters.EventRequestsPerSec.Increment();
                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    // The user is known to be non-null in this branch, so the administrator flag
                    // comes straight from the user.
                    return _eventLineRepository.GetEventLines(from, maxCount, filter, GetResultingUserIds(user), user?.IsAdministrator ?? false, false);
                }
                else
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.UnreachableAlarmService);
            }
            catch (AlarmServiceFaultException e)
            {
                AlarmServiceFault f = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {e.Message}", e);
                AlarmServiceFault f = new AlarmServiceFault("Unhandled exception: " + e, AlarmFaultType.Internal);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Get all active alarm server statistics.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <returns>The result as Statistic[].</returns>
        public VideoOS.EventServer.Alarms.Domain.Statistic[] GetStatistics(string token)
        {
            return _alarmFeatureCommandTokenClient.GetStatistics(token);
        }

        /// <summary>
        /// Get history for a specific alarm
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="id">The alarm id to return history for.</param>
        /// <returns>The result as AlarmHistory[].</returns> 
        public VideoOS.EventServer.Alarms.Domain.AlarmHistory[] GetAlarmHistory(string token, Guid id)
        {
            return _alarmFeatureCommandTokenClient.GetAlarmHistory(token, id);
        }

        /// <summary>
        /// Get update history for a specific alarm
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <param name="id">The alarm id to return update history for.</param>
        /// <returns>The result as AlarmUpdate[].</returns>
        public VideoOS.EventServer.Alarms.Domain.Dto.AlarmUpdate[] GetAlarmUpdateHistory(string token, Guid id)
        {
            return _alarmFeatureCommandTokenClient.GetAlarmUpdateHistory(token, id);
        }

        /// <summary>
        /// Get alarm messages to use when creating notification profiles.
        /// </summary>
        /// <param name="token">Authentication on basic format.</param>
        /// <returns>A string[].</returns>
        public string[] GetAlarmMessages(string token)
        {
            return _alarmFeatureCommandTokenClient.GetAlarmMessages(token);
        }

        /// <summary>
        /// BeginGetEventLines2
        /// </summary>
        /// <param name="token">Token</param>
        /// <param name="parameters">GetEventLines2Params</param>
        /// <param name="callback">AsyncCallback</param>
        /// <param name="asyncState">Async State</param>
        public IAsyncResult BeginGetEventLines2(string token, GetEventLines2Params parameters, AsyncCallback callback, object asyncState)
        {
            try
            {
                // Counted when the request starts, not when the asynchronous query finishes.
                PerformanceCounters.EventRequestsPerSec.Increment();
                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    // A null parameters object throws NullReferenceException here, which the
                    // general catch reports as an Internal fault, not as "Invalid parameters".
                    var searchFilter = new SearchFilter(parameters.SearchId, parameters.SearchGroup.ToDomain(), parameters.SearchOrders.ToDomain(), parameters.Page, parameters.PageSize, parameters.TruePaging);
                    // Only errors raised while building the task are turned into faults by the
                    // catch blocks below; errors inside the running query reach the caller through
                    // EndGetEventLines2.
                    return _eventLineRepository
                        .GetEventLines(searchFilter, GetResultingUserIds(user), user?.IsAdministrator ?? false, false)
                        .ToAsync(callback, asyncState);
                }
                else
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.UnreachableAlarmService);
            }
            catch (AlarmServiceFaultException e)
            {
                AlarmServiceFault f = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {e.Message}", e);
                AlarmServiceFault f = new AlarmServiceFault("Unhandled exception: " + e, AlarmFaultType.Internal);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// EndGetEventLines2
        /// </summary>
        /// <param name="result">IAsyncResult</param>
        public GetEventLines2Resp EndGetEventLines2(IAsyncResult result)
        {
            // The cast only holds if the matching Begin call returned the Task<Tuple<EventLine[],
            // Guid, bool>> produced by ToAsync; any other IAsyncResult throws InvalidCastException
            // here.
            var etask = (System.Threading.Tasks.Task<Tuple<VideoOS.EventServer.Events.Domain.EventLine[], Guid, bool>>)result;
            // Result blocks until the task finishes, and a failed task surfaces as an
            // AggregateException here, outside the fault conversion done in the Begin method.
            return new GetEventLines2Resp()
            {
                Result = etask.Result.Item1,
                SearchId = etask.Result.Item2,
                TruePaging = etask.Result.Item3
            };
        }

        /// <summary>
        /// BeginGetEventCount
        /// </summary>
        /// <param name="token">Token</param>
        /// <param name="parameters">GetEventCountParams</param>
        /// <param name="callback">AsyncCallback</param>
        /// <param name="asyncState">Async State</param>
        public IAsyncResult BeginGetEventCount(string token, GetEventCountParams parameters, AsyncCallback callback, object asyncState)
        {
            try
            {
                // Checked before the counter and before token validation, so a request with no
                // parameters is neither counted nor authenticated.
                if (parameters == null)
                    throw new AlarmServiceFaultException("Invalid parameters", AlarmFaultType.UnreachableAlarmService);
                PerformanceCounters.EventRequestsPerSec.Increment();
                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    // The count uses only the search group from the parameters, filtered by the
                    // user's ids and administrator flag.
                    return _eventLineRepository
                        .GetEventCount(parameters.SearchGroup, GetResultingUserIds(user), user.IsAdministrator, false)
                        .ToAsync(callback, asyncState);
                }
                else
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.UnreachableAlarmService);
            }
            catch (AlarmServiceFaultException e)
            {
                AlarmServiceFault f = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {e.Message}", e);
                AlarmServiceFault f = new AlarmServiceFault("Unhandled exception: " + e, AlarmFaultType.Internal);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Completes BeginGetEventCount; the IAsyncResult must be the Task&lt;int&gt; that
        /// BeginGetEventCount returned.
        /// </summary>
        public GetEventCountResp EndGetEventCount(IAsyncResult result)
        {
            // Result blocks until the count is ready; a failed count surfaces here as an
            // AggregateException and is not turned into an AlarmServiceFault.
            var etask = (System.Threading.Tasks.Task<int>)result;
            return new GetEventCountResp()
            {
                Count = etask.Result
            };
        }

        /// <summary>
        /// BeginGetEvents
        /// </summary>
        /// <param name="token">Token</param>
        /// <param name="parameters">GetEventsParams</param>
        /// <param name="callback">AsyncCallback</param>
        /// <param name="asyncState">Async State</param>
        public IAsyncResult BeginGetEvents(string token, GetEventsParams parameters, AsyncCallback callback, object asyncState)
        {
            try
            {
                // Checked before the counter and before token validation, so a request with no
                // parameters is neither counted nor authenticated.
                if (parameters == null)
                    throw new AlarmServiceFaultException("Invalid parameters", AlarmFaultType.UnreachableAlarmService);
                PerformanceCounters.EventRequestsPerSec.Increment();
                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    // The events are looked up by the given ids, limited by the user's ids and
                    // administrator flag.
                    return _baseEventRepository
                        .GetEventsAsync(parameters.EventIds, GetResultingUserIds(user), user.IsAdministrator, false)
                        .ToAsync(callback, asyncState);
                }
                else
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.UnreachableAlarmService);
            }
            catch (AlarmServiceFaultException e)
            {
                AlarmServiceFault f = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {e.Message}", e);
                AlarmServiceFault f = new AlarmServiceFault("Unhandled exception: " + e, AlarmFaultType.Internal);
                FaultReasonText frt = new FaultReasonText(f.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(f, new FaultReason(frt), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// EndGetEvents
        /// </summary>
        /// <param name="result">IAsyncResult</param>
        public GetEventsResp EndGetEvents(IAsyncResult result)
        {
            // The IAsyncResult must be the Task<BaseEvent[]> from BeginGetEvents; Result blocks
            // and rethrows a task failure wrapped in AggregateException.
            var etask = (System.Threading.Tasks.Task<BaseEvent[]>)result;
            return new GetEventsResp()
            {
                Events = etask.Result
            };
        }

        #endregion IAlarmCommandToken implementation
    }
}
