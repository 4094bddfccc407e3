/*
 * Exposes alarm and event operations as a WCF SOAP service, run as one instance that handles calls
 * concurrently, so every injected dependency is shared across threads. Most operations increment a
 * request counter where one applies. They then do their work inside CallWithUserValidation, which
 * validates the caller's credentials, stores the caller's address on the user and hands the user
 * to a lambda. The lambda forwards the caller's resulting user ids, and usually the administrator
 * flag, to a repository, processor or fetch manager. Within each operation's try block, an
 * AlarmServiceFaultException becomes a FaultException<AlarmServiceFault> that keeps its
 * description and fault type, while any other exception is logged and reported as InternalError.
 * The Begin/End pairs hand the repository result back through ToAsync and cast it back in the End
 * method, and the line sessions follow a start, fetch, stop order keyed by the Guid that the start
 * call returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Diagnostics;
using VideoOS.EventServer.Alarms.Domain.Dto;
using VideoOS.EventServer.Alarms.Domain.FetchSession;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.SoapApi;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Communication;
using VideoOS.EventServer.Events.Domain.FetchSession;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.EventServer.Alarms.Infrastructure.WebService;
using VideoOS.Platform.Data;
using VideoOS.Central.Util;
using VideoOS.Common.UserAuthentication;
using static VideoOS.EventServer.Utils.TaskExtensions;
using Constants = VideoOS.Central.Util.Constants;

namespace VideoOS.Event.Server.WebService.Alarm
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// With InstanceContextMode.Single one object serves every client, and ConcurrencyMode.Multiple
    /// lets WCF run calls on it in parallel, so the readonly fields below are used from many
    /// threads at once and any state added to this class must tolerate concurrent access.
    /// UseSynchronizationContext = false keeps calls on the threads WCF dispatches them on instead
    /// of marshalling them onto a captured synchronization context.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    internal class AlarmCommandCredentials : SessionAwareWebServiceCommandBaseFramework, IAlarmCommandCredentials
    {
        /// <summary>
        /// Receives alarms submitted through Add, but only after the trigger permission check for
        /// the caller has passed.
        /// </summary>
        private readonly IAlarmProcessor _alarmProcessor;
        /// <summary>
        /// Produces the calling user for both CallWithUserValidation overloads; a null result there
        /// is treated as failed authentication.
        /// </summary>
        private readonly CredentialValidation _credentialValidation;
        /// <summary>
        /// Serves the single-event read in GetEvent and the multi-event read in BeginGetEvents.
        /// </summary>
        private readonly IBaseEventRepository _baseEventRepository;
        /// <summary>
        /// Answers the paged and searched event-line queries, and the count requested through
        /// BeginGetEventCount.
        /// </summary>
        private readonly IEventLineRepository _eventLineRepository;
        private readonly IAlarmMessageRepository _messageRepository;
        /// <summary>
        /// Source for GetAlarmHistory and GetAlarmUpdateHistory, which both read the complete
        /// history of one alarm.
        /// </summary>
        private readonly IAlarmHistoryRepository _alarmHistoryRepository;
        private readonly IAlarmStatisticsRepository _alarmStatisticsRepository;
        /// <summary>
        /// Main alarm store: single reads, header reads, paged queries, single and bulk updates,
        /// and the alarm load that close-reason validation needs.
        /// </summary>
        private readonly IAlarmRepository _alarmRepository;
        /// <summary>
        /// Stored from the constructor's alarmSecurityHandler parameter; Add asks it whether the
        /// caller may trigger the alarm before anything is processed.
        /// </summary>
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly IAlarmSnapshotsRepository _alarmSnapshotsRepository;
        private readonly IEventProcessor _eventProcessor;
        /// <summary>
        /// Used only inside callbacks handed to _alarmRepository.UpdateAlarm, which supply the
        /// local alarm id that each audit entry is written under.
        /// </summary>
        private readonly IAlarmAuditLogger _auditLogger;
        /// <summary>
        /// Session-based paging for alarm lines: StartSession returns the Guid that GetLines and
        /// StopSession take afterwards, and each of these calls also carries the caller's user ids.
        /// </summary>
        private readonly ILineFetchManager<VideoOS.EventServer.Alarms.Domain.AlarmFilter> _alarmLineFetchManager;
        /// <summary>
        /// Event-line counterpart of the alarm fetch manager, driven by the Event line methods in
        /// the same start, fetch, stop order.
        /// </summary>
        private readonly ILineFetchManager<VideoOS.EventServer.Events.Domain.Communication.EventFilter> _eventLineFetchManager;
        /// <summary>
        /// Expands an object id into its access control point units, so that the bulk alarm updates
        /// cover the object together with the units returned for it.
        /// </summary>
        private readonly IAccessControlRepository _accessControlRepository;
        /// <summary>
        /// Only AlarmRequestsPerSec is used from this object; event requests are counted on the
        /// static PerformanceCounters class instead.
        /// </summary>
        private readonly IAlarmsPerformanceCounters _alarmsPerformanceCounters;
        /// <summary>
        /// Resolves a state given as a Guid or as an integer into an AlarmState while
        /// UpdateAlarmValues checks its input.
        /// </summary>
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        /// <summary>
        /// Checks comments and close reasons in UpdateAlarmValues, and decides whether the
        /// requested state needs close-reason validation at all.
        /// </summary>
        private readonly IAlarmUpdateValidator _alarmUpdateValidator;
        /// <summary>
        /// Built once per type, so the rule lookup in UpdateAlarmValues compares each rule's Type
        /// string against fixed text with ordinal comparison instead of converting the constant on
        /// every call.
        /// </summary>
        private static readonly string AlarmRuleType_AlarmDefinitionAsString = Constants.AlarmRuleType_AlarmDefinition.ToString();

        /// <summary>
        /// Every dependency is mandatory: a null argument throws ArgumentNullException naming that
        /// parameter, so a misconfigured container fails when the service is built rather than on
        /// the first SOAP call. sessionCacheManager and logger are not checked here and go straight
        /// to the base constructor.
        /// </summary>
        public AlarmCommandCredentials(IAlarmProcessor alarmProcessor,
            IBaseEventRepository baseEventRepository,
            IEventLineRepository eventLineRepository,
            IAlarmMessageRepository messageRepository,
            IAlarmHistoryRepository alarmHistoryRepository,
            CredentialValidation credentialValidation,
            ISessionCacheManager sessionCacheManager,
            IAlarmStatisticsRepository alarmStatisticsRepository,
            IAlarmRepository alarmRepository,
            IAlarmAuthorization alarmSecurityHandler,
            IAlarmSnapshotsRepository alarmSnapshotsRepository,
            IEventProcessor eventProcessor,
            IAlarmAuditLogger auditLogger,
            ILineFetchManager<VideoOS.EventServer.Alarms.Domain.AlarmFilter> alarmLineFetchManager,
            ILineFetchManager<VideoOS.EventServer.Events.Domain.Communication.EventFilter> eventLineFetchManager,
            IAccessControlRepository accessControlRepository,
            IAlarmsPerformanceCounters alarmsPerformanceCounters,
            IAlarmSettingsRepository alarmSettingsRepository,
            IAlarmUpdateValidator alarmUpdateValidator,
            Microsoft.Extensions.Logging.ILogger logger) : base(sessionCacheManager, logger)
        {
            _alarmProcessor = alarmProcessor ?? throw new ArgumentNullException(nameof(alarmProcessor));
            _credentialValidation = credentialValidation ?? throw new ArgumentNullException(nameof(credentialValidation));
            _baseEventRepository = baseEventRepository ?? throw new ArgumentNullException(nameof(baseEventRepository));
            _eventLineRepository = eventLineRepository ?? throw new ArgumentNullException(nameof(eventLineRepository));
            _messageRepository = messageRepository ?? throw new ArgumentNullException(nameof(messageRepository));
            _alarmHistoryRepository = alarmHistoryRepository ?? throw new ArgumentNullException(nameof(alarmHistoryRepository));
            _alarmStatisticsRepository = alarmStatisticsRepository ?? throw new ArgumentNullException(nameof(alarmStatisticsRepository));
            _alarmRepository = alarmRepository ?? throw new ArgumentNullException(nameof(alarmRepository));
            // The parameter name differs from the field, so the ArgumentNullException reports
            // alarmSecurityHandler.
            _alarmAuthorization = alarmSecurityHandler ?? throw new ArgumentNullException(nameof(alarmSecurityHandler));
            _alarmSnapshotsRepository = alarmSnapshotsRepository ?? throw new ArgumentNullException(nameof(alarmSnapshotsRepository));
            _eventProcessor = eventProcessor ?? throw new ArgumentNullException(nameof(eventProcessor));
            _auditLogger = auditLogger ?? throw new ArgumentNullException(nameof(auditLogger));
            _alarmLineFetchManager = alarmLineFetchManager ?? throw new ArgumentNullException(nameof(alarmLineFetchManager));
            _eventLineFetchManager = eventLineFetchManager ?? throw new ArgumentNullException(nameof(eventLineFetchManager));
            _accessControlRepository = accessControlRepository ?? throw new ArgumentNullException(nameof(accessControlRepository));
            _alarmsPerformanceCounters = alarmsPerformanceCounters ?? throw new ArgumentNullException(nameof(alarmsPerformanceCounters));
            _alarmSettingsRepository = alarmSettingsRepository ?? throw new ArgumentNullException(nameof(alarmSettingsRepository));
            _alarmUpdateValidator = alarmUpdateValidator ?? throw new ArgumentNullException(nameof(alarmUpdateValidator));
        }

        #region Alarm

        /// <summary>
        /// Lets an authenticated caller raise an alarm. The trigger permission is checked for this
        /// caller alone, and only then is the alarm handed to the processor; nothing is returned to
        /// the client.
        /// </summary>
        public void Add(VideoOS.Platform.Data.Alarm alarm)
        {
            try
            {
                CallWithUserValidation(user =>
                {
                    // If this check throws, Process is never reached, so an alarm the caller may
                    // not trigger is not processed. The user is wrapped in a one-element array
                    // because the check takes a set of users.
                    _alarmAuthorization.ThrowIfCannotTrigger(new[] { user }, alarm);
                    _alarmProcessor.Process(alarm);
                });
            }
            catch (AlarmServiceFaultException e)
            {
                // Domain faults keep their own description and fault type. The description also
                // becomes the SOAP fault reason text, formatted with the invariant culture, and
                // the Sender fault code marks the request as the cause.
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                // Any other exception is logged with its message and the exception object, then
                // reported as InternalError with the full e.ToString() text as its description.
                // This catch must stay after the AlarmServiceFaultException one, because C#
                // rejects a general catch placed before a more specific one.
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Accepts a raw event from the client and hands it to the event processor once the
        /// credential check succeeds; nothing is returned to the caller.
        /// </summary>
        public void AddEvent(BaseEvent baseEvent)
        {
            try
            {
                CallWithUserValidation(user =>
                {
                    // The event is processed with XPCO rule support, as the token service does. The
                    // validated user is not passed in.
                    _eventProcessor.ProcessBaseEvent(baseEvent, true);
                });
            }
            catch (AlarmServiceFaultException e)
            {
                // Fault mapping identical to Add. Both catches rethrow, so after any failure the
                // client gets a fault and never a normal empty reply.
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }
        
        /// <summary>
        /// Always answers with an InternalError fault whose text is "Deprecated feature".
        /// Credentials are not validated and the alarm argument is never read.
        /// </summary>
        public void AddAsEvent(VideoOS.Platform.Data.Alarm alarm)
        {
            // Built the same way as in the catch blocks, so clients receive the same fault shape
            // as for any other failure.
            var fault = new AlarmServiceFault("Deprecated feature", AlarmFaultType.InternalError);
            var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
            throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
        }

        /// <summary>
        /// Loads one alarm by id, scoped to the caller's user ids and administrator flag, and turns
        /// a null result into a fault instead of returning null.
        /// </summary>
        public VideoOS.Platform.Data.Alarm Get(Guid id)
        {
            try
            {
                return CallWithUserValidation(user =>
                {
                    // GetAwaiter().GetResult() blocks this service thread until the query
                    // completes, and it rethrows the task's own exception rather than an
                    // AggregateException, so an AlarmServiceFaultException from the repository
                    // still reaches the first catch. user?.IsAdministrator == true equals
                    // user.IsAdministrator here, because CallWithUserValidation never passes a
                    // null user.
                    var result =
                        _alarmRepository.GetAlarmByIdAsync(id, GetResultingUserIds(user), user?.IsAdministrator == true, false).GetAwaiter().GetResult();
                    // Raised inside the lambda so that it travels through the first catch and
                    // reaches the client with DatabaseMissingData as its fault type and "Reading
                    // alarm failed" as its reason text.
                    if (result == null)
                    {
                        throw new AlarmServiceFaultException("Reading alarm failed",
                            AlarmFaultType.DatabaseMissingData);
                    }

                    return result;
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Fetches one event by id within the caller's scope. Unlike Get, a null from the
        /// repository is returned to the client unchanged.
        /// </summary>
        public BaseEvent GetEvent(Guid id)
        {
            try
            {
                // Incremented before the credential check, so requests that later fail
                // authentication are counted as well.
                VideoOS.Event.Server.Diagnostics.PerformanceCounters.EventRequestsPerSec.Increment();
                return CallWithUserValidation(user =>
                {
                    var result = _baseEventRepository.GetEvent(id, GetResultingUserIds(user), user.IsAdministrator, false);
                    return result;
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Returns only the event header of an alarm. The repository receives the caller's user ids
        /// but, unlike most reads here, no administrator flag.
        /// </summary>
        public EventHeader GetHeader(Guid id)
        {
            try
            {
                // Counted as an alarm request on the injected counters, while event reads use the
                // static event counter.
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();

                return CallWithUserValidation(user => { return _alarmRepository.GetHeader(id, GetResultingUserIds(user)); });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Returns the alarm's snapshots. Passing 0 and int.MaxValue asks the repository for the
        /// widest range its arguments allow, so no paging limit comes from this side.
        /// </summary>
        public SnapshotList GetSnapshots(Guid id)
        {
            try
            {
                return CallWithUserValidation(user =>
                {
                    var result = _alarmSnapshotsRepository.GetSnapshotsAsync(id, 0, int.MaxValue, GetResultingUserIds(user), user.IsAdministrator, false).GetAwaiter()
                        .GetResult();
                    return result;
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Adds one snapshot to the alarm with the given id within the caller's scope. The call
        /// blocks until the repository finishes, so a failure surfaces as a fault in this same
        /// reply.
        /// </summary>
        public void AttachSnapshot(Guid id, Snapshot snapshot)
        {
            try
            {
                CallWithUserValidation(user =>
                {
                    _alarmSnapshotsRepository.AttachSnapshotAsync(id, snapshot, GetResultingUserIds(user), user.IsAdministrator, false).GetAwaiter().GetResult();
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Moves one alarm to the well-known InProgress state, assigns it to the caller, and
        /// records an audit entry through the callback.
        /// </summary>
        public void Acknowledge(Guid id)
        {
            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();

                CallWithUserValidation(user =>
                {
                    // The same formatted id is passed as the assignee and as the user making the
                    // change, so an acknowledged alarm ends up assigned to whoever acknowledged
                    // it.
                    string formatedUserId = UserIdFormatter.FormatUserId(user);
                    // Computed once so that the audit callback and the repository's scope check
                    // use the same set of user ids.
                    var resultingUsers = GetResultingUserIds(user);
                    // The text is null and the priority is 0 here, and the time stamp is local
                    // DateTime.Now rather than UTC. The repository calls the lambda with the
                    // alarm's localId, and the acknowledgement is logged under that id.
                    _alarmRepository.UpdateAlarm(id, null, WellKnownAlarmStates.InProgress.Number, 0,
                        DateTime.Now, formatedUserId, formatedUserId,
                        localId => _auditLogger.LogAcknowledgeAlarm(resultingUsers, id, localId),
                        resultingUsers, user.IsAdministrator, false);
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Asks the repository to move alarms from New to InProgress across an object and its
        /// access control point units, assigning them to the caller. No audit callback is passed
        /// here.
        /// </summary>
        public void AcknowledgeMultipleAlarms(Guid objectId)
        {
            List<Guid> updateObjectIds;

            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();
                // Example: an object with two units yields a three-element list, with the object
                // id first and then the unit ids in the order returned. The unit lookup runs
                // before CallWithUserValidation.
                updateObjectIds = new List<Guid> { objectId };
                updateObjectIds.AddRange(_accessControlRepository.GetAccessControlPointUnitsAsync(objectId).ConfigureAwait(false).GetAwaiter().GetResult());

                CallWithUserValidation(user =>
                {
                    string formatedUserId = UserIdFormatter.FormatUserId(user);

                    // The states go in the oldState and newState positions used by
                    // UpdateMultipleAlarms, with New first and InProgress second. The close reason
                    // is null, and the caller's formatted id is both assignee and changer.
                    _alarmRepository.UpdateMultipleAlarmsState(updateObjectIds.ToArray(), WellKnownAlarmStates.New.Number,
                        WellKnownAlarmStates.InProgress.Number, null, DateTime.Now, formatedUserId, formatedUserId,
                        GetResultingUserIds(user), user.IsAdministrator, false);
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Updates an alarm from key/value pairs after a validation pass. The pass checks state
        /// values and comments, and decides whether a close reason is refused or must be checked
        /// for the resulting state.
        /// </summary>
        public void UpdateAlarmValues(Guid id, KeyValuePair<string, string>[] values)
        {
            // A null or empty array returns at once, before the credential check, without counting
            // the request or contacting any repository.
            if (values == null || values.Length == 0)
            {
                return; //nothing to update
            }

            try
            {
                // Validation runs ahead of CallWithUserValidation, so invalid input is rejected
                // even before credentials are checked. Its AlarmServiceFaultException is handled
                // by the first catch.
                ValidateInputValues();

                CallWithUserValidation(user =>
                {
                    string formatedUserId = UserIdFormatter.FormatUserId(user);
                    // The whole array is passed on; the validation pass only inspects the pairs
                    // and does not filter out any keys.
                    _alarmRepository.UpdateAlarm(id, values, formatedUserId, GetResultingUserIds(user),
                        user.IsAdministrator, false);
                });
            }
            catch (AlarmServiceFaultException e)
            {
                // Validation failures from ValidateInputValues arrive here as well, so their
                // InternalError type and "Invalid argument" text reach the client unchanged.
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }

            // Local function that reads the captured id and values. It throws on the first invalid
            // entry and otherwise returns without a result.
            void ValidateInputValues()
            {
                // Hold the last value seen for each key, so with duplicate keys the later pair
                // wins. For example, a valid State pair followed by a valid StateInt pair leaves
                // state set from the integer.
                AlarmState state = null;
                string closeReason = null;
                string comment = null;

                // Keys other than the four handled below are ignored by this loop.
                foreach (KeyValuePair<string, string> value in values)
                {
                    switch (value.Key)
                    {
                        case WellKnownAlarmPropertyKeys.State:
                            // The value must parse as a Guid and name a state known to the
                            // settings repository. The || short-circuits, so an unparsable value
                            // never reaches the lookup.
                            if (!Guid.TryParse(value.Value, out Guid stateId) ||
                                !_alarmSettingsRepository.TryLookupState(stateId, out state))
                            {
                                ThrowInvalidArgumentException(WellKnownAlarmPropertyKeys.State,
                                    "Invalid state value.");
                            }
                            
                            break;

                        case WellKnownAlarmPropertyKeys.StateInt:
                            // The integer form of the state is parsed with NumberStyles.Integer
                            // and the invariant culture. For example, " 3" or "-3" is accepted,
                            // while "3.0" or "1,000" is rejected before the lookup.
                            if (!Int32.TryParse(value.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int stateInt) ||
                                !_alarmSettingsRepository.TryLookupState(stateInt, out state))
                            {
                                ThrowInvalidArgumentException(WellKnownAlarmPropertyKeys.StateInt, "Invalid state value.");
                            }
                            
                            break;

                        case WellKnownAlarmPropertyKeys.ReasonCode:
                            // Only recorded here. Whether a close reason is allowed or must be
                            // checked is decided after the loop, once the requested state is
                            // known.
                            closeReason = value.Value;

                            break;

                        case WellKnownAlarmPropertyKeys.Comment:
                            // Comments are validated one by one as they are read, and the
                            // validator's error text becomes the fault message under the Comment
                            // key.
                            if (!_alarmUpdateValidator.ValidateReasonComment(value.Value, WellKnownAlarmPropertyKeys.Comment, out var validationError))
                            {
                                ThrowInvalidArgumentException(WellKnownAlarmPropertyKeys.Comment, validationError.Value);
                            }

                            comment = value.Value;

                            break;
                    }
                }

                // The validator receives both whether a state was supplied and the state itself.
                // When it says no close-reason check is needed, a non-empty close reason is
                // refused, and null or empty counts as no reason.
                if (!_alarmUpdateValidator.IsCloseReasonValidationNeeded(state != null, state))
                {
                    if (!String.IsNullOrEmpty(closeReason))
                    {
                        ThrowInvalidArgumentException(
                            WellKnownAlarmPropertyKeys.ReasonCode,
                            AlarmUpdateValidationErrors.ReasonForClosingFieldNotAllowed);
                    }
                }
                else
                {
                    // Loads the stored alarm with an empty user list and true for both flags,
                    // independent of the calling user; its rule list yields the definition id that
                    // the close-reason check needs.
                    var alarm = _alarmRepository.GetAlarmByIdAsync(id, Array.Empty<IUser>(), true, true)
                        .GetAwaiter().GetResult();

                    // Picks the first rule whose Type equals the alarm-definition text exactly,
                    // using ordinal and case-sensitive comparison. A null RuleList or no match
                    // leaves definitionId null, and the validator decides what that means.
                    var definitionId = alarm.RuleList
                        ?.FirstOrDefault(r => StringComparer.Ordinal.Equals(r.Type, AlarmRuleType_AlarmDefinitionAsString))
                        ?.ID;

                    // Returns a success flag and, on failure, a key/error pair. The key is
                    // translated to a well-known property key before the fault is thrown.
                    var (closeReasonAndCommentValid, validationError) =
                        _alarmUpdateValidator.ValidateCloseReasonAndComment(definitionId, closeReason, comment);

                    if (!closeReasonAndCommentValid)
                    {
                        ThrowValidationError(validationError.Value);
                    }
                }

                // Static, so it cannot capture locals. Translates the validator's field names into
                // the keys clients send; for example, an error keyed "reasonForClosing" is
                // reported under WellKnownAlarmPropertyKeys.ReasonCode, and unknown keys pass
                // through unchanged.
                static string ConvertToWellKnownPropertyKey(string key)
                {
                    switch (key)
                    {
                        case "definitionId":
                            return "id";
                            
                        case "reasonForClosing":
                            return WellKnownAlarmPropertyKeys.ReasonCode;
                            
                        case "comment":
                            return WellKnownAlarmPropertyKeys.Comment;
                            
                        default:
                            return key;
                    }
                }

                // Used only for errors from ValidateCloseReasonAndComment; the other checks
                // already name their key directly.
                void ThrowValidationError(KeyValuePair<string, string> error)
                {
                    ThrowInvalidArgumentException(ConvertToWellKnownPropertyKey(error.Key), error.Value);
                }

                // Each validation failure ends here as an AlarmServiceFaultException of type
                // InternalError with the text "Invalid argument: <key>. Error: <error>". Because
                // it is thrown inside the outer try, the first catch maps it, and the client
                // receives that text.
                void ThrowInvalidArgumentException(string key, string error)
                {
                    throw new AlarmServiceFaultException($"Invalid argument: {key}. Error: {error}",
                            AlarmFaultType.InternalError);
                }
            }
        }

        /// <summary>
        /// Sets text, state, priority, time and assignee on one alarm, records the caller as the
        /// one making the change, and writes an audit entry for each field that carries a value.
        /// </summary>
        public void UpdateAlarm(Guid id, string text, int state, int priority, DateTime time, string assignedTo)
        {
            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();

                CallWithUserValidation(user =>
                {
                    string formatedUserId = UserIdFormatter.FormatUserId(user);
                    var users = GetResultingUserIds(user);
                    _alarmRepository.UpdateAlarm(id, text, state, priority, time, assignedTo,
                        formatedUserId, localId =>
                        {
                            // The callback logs only fields that look set: a non-zero state or
                            // priority, and a non-blank assignee or text. For example, state 0,
                            // priority 2, assignedTo "" and text "checked" produce a priority
                            // entry and a comment entry only, both under the localId the
                            // repository passes in.
                            if (state != 0)
                                _auditLogger.LogEditAlarmState(users, id, localId, state);
                            if (priority != 0)
                                _auditLogger.LogEditAlarmPriority(users, id, localId, priority);
                            if (!String.IsNullOrWhiteSpace(assignedTo))
                                _auditLogger.LogEditAlarmAssignedTo(users, id, localId, assignedTo);
                            if (!String.IsNullOrWhiteSpace(text))
                                _auditLogger.LogEditAlarmComment(users, id, localId, text);
                        }, users, user.IsAdministrator, false);
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Applies a bulk state change across an object and its access control point units, moving
        /// alarms from oldState to newState. No audit callback is passed.
        /// </summary>
        public void UpdateMultipleAlarms(Guid objectId, int oldState, int newState, DateTime time, string assignedTo)
        {
            string closeReason = null;
            List<Guid> updateObjectIds;

            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();
                updateObjectIds = new List<Guid> { objectId };
                // Same expansion as in AcknowledgeMultipleAlarms: the object id first, then each
                // unit id returned for it.
                updateObjectIds.AddRange(_accessControlRepository.GetAccessControlPointUnitsAsync(objectId).ConfigureAwait(false).GetAwaiter().GetResult());

                CallWithUserValidation(user =>
                {
                    string formatedUserId = UserIdFormatter.FormatUserId(user);
                    // Unlike AcknowledgeMultipleAlarms, the states, time and assignee come from
                    // the caller. The formatted caller id is still recorded as the one making the
                    // change.
                    _alarmRepository.UpdateMultipleAlarmsState(updateObjectIds.ToArray(), oldState, newState,
                        closeReason, time, assignedTo, formatedUserId, GetResultingUserIds(user), user?.IsAdministrator == true, false);
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }
        #endregion

        #region Alarm line

        /// <summary>
        /// Opens an alarm fetch session for the filter and returns its Guid. The client passes that
        /// Guid to GetSessionAlarmLines and, when done, to StopAlarmLineSession.
        /// </summary>
        public Guid StartAlarmLineSession(VideoOS.EventServer.Alarms.Domain.AlarmFilter filter)
        {
            try
            {
                return CallWithUserValidation(user => _alarmLineFetchManager.StartSession(filter, GetResultingUserIds(user)));
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }
        
        /// <summary>
        /// Stopping is tolerant: a SessionNotFound fault is swallowed, so stopping a session that
        /// is already gone returns normally.
        /// </summary>
        public void StopAlarmLineSession(Guid sessionId)
        {
            try
            {
                CallWithUserValidation(user => _alarmLineFetchManager.StopSession(sessionId, GetResultingUserIds(user)));
            }
            catch (AlarmServiceFaultException e)
            {
                // Only SessionNotFound is dropped. Every other domain fault is passed to the
                // client as usual, and non-domain exceptions still go to the general catch below.
                if (e.ErrorReason != AlarmFaultType.SessionNotFound)
                {
                    var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                    var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                    throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
                }
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Pulls up to maxCount pending lines for the session opened by StartAlarmLineSession.
        /// </summary>
        public VideoOS.EventServer.Alarms.Domain.AlarmUpdateData GetSessionAlarmLines(int maxCount, Guid sessionId)
        {
            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();

                return CallWithUserValidation(user =>
                {
                    // The as cast yields null when GetLines returns anything other than
                    // AlarmFetchUpdateData. The null-conditional then returns null to the client
                    // instead of throwing.
                    var updateData = _alarmLineFetchManager.GetLines(sessionId, maxCount, GetResultingUserIds(user)) as AlarmFetchUpdateData;
                    return updateData?.Data;
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Paged query with no session: from and maxCount are passed straight through, along with
        /// the filter and the caller's scope.
        /// </summary>
        public VideoOS.EventServer.Alarms.Domain.AlarmLine[] GetAlarmLines(int from, int maxCount, VideoOS.EventServer.Alarms.Domain.AlarmFilter filter)
        {
            try
            {
                return CallWithUserValidation(user => _alarmRepository.GetAlarmsAsync(from, maxCount, filter, GetResultingUserIds(user), user?.IsAdministrator == true, false).GetAwaiter().GetResult());
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Searches alarms together with their related hardware by the given criteria. The
        /// repository always receives 0 as its first argument, so only maxCount is under the
        /// client's control.
        /// </summary>
        public VideoOS.EventServer.Alarms.Domain.AlarmLine[] GetAlarmsWithRelatedHardware(int maxCount, VideoOS.EventServer.Alarms.Domain.AlarmSearchCriteria[] filter)
        {
            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();
                return CallWithUserValidation(user => _alarmRepository.GetAlarmsWithRelatedHardware(0, maxCount, filter, GetResultingUserIds(user), user?.IsAdministrator == true, false));
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }
        #endregion

        #region Event line

        /// <summary>
        /// Opens an event fetch session, the event-side counterpart of StartAlarmLineSession, and
        /// returns the Guid used by the other two session calls.
        /// </summary>
        public Guid StartEventLineSession(VideoOS.EventServer.Events.Domain.Communication.EventFilter filter)
        {
            try
            {
                return CallWithUserValidation(user =>
                {
                    user.Location = GetIPAddress();
                    var result = _eventLineFetchManager.StartSession(filter, GetResultingUserIds(user));
                    return result;
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Unlike StopAlarmLineSession, there is no special case here: a SessionNotFound fault, if
        /// the fetch manager raises one, reaches the client like any other domain fault.
        /// </summary>
        public void StopEventLineSession(Guid sessionId)
        {
            try
            {
                CallWithUserValidation(user =>
                {
                    user.Location = GetIPAddress();
                    _eventLineFetchManager.StopSession(sessionId, GetResultingUserIds(user));
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }
                
        /// <summary>
        /// Returns up to maxCount lines for an event session, or null when the fetch manager's
        /// result is not an EventFetchUpdateData.
        /// </summary>
        public VideoOS.EventServer.Events.Domain.FetchSession.EventUpdateData GetSessionEventLines(int maxCount, Guid sessionId)
        {
            try
            {
                VideoOS.Event.Server.Diagnostics.PerformanceCounters.EventRequestsPerSec.Increment();

                return CallWithUserValidation(user =>
                {
                    user.Location = GetIPAddress();
                    var updateData = _eventLineFetchManager.GetLines(sessionId, maxCount, GetResultingUserIds(user)) as EventFetchUpdateData;
                    return updateData?.Data;
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Paged event query with no session, counted on the static event counter before the
        /// credential check.
        /// </summary>
        public VideoOS.EventServer.Events.Domain.EventLine[] GetEventLines(int from, int maxCount, VideoOS.EventServer.Events.Domain.Communication.EventFilter filter)
        {
            try
            {
                VideoOS.Event.Server.Diagnostics.PerformanceCounters.EventRequestsPerSec.Increment();

                return CallWithUserValidation(user =>
                {
                    user.Location = GetIPAddress();
                    return _eventLineRepository.GetEventLines(from, maxCount, filter, GetResultingUserIds(user), user?.IsAdministrator == true, false);
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }
        #endregion

        #region Statistics

        public List<VideoOS.EventServer.Alarms.Domain.Statistic> GetStatistics()
        {
            try
            {
                // Calling ToList inside the lambda reads every statistic before leaving the try,
                // so an error raised while enumerating still gets the fault mapping.
                return CallWithUserValidation(user => _alarmStatisticsRepository.GetStatistics(GetResultingUserIds(user), user?.IsAdministrator == true, false)
                    .ToList());
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }
        #endregion

        #region Alarm history
        /// <summary>
        /// List all updates for the alarm indicated by the id.
        /// </summary>
        /// <param name="id">Selected alarm</param>
        /// <returns>The updates since an alarm trigger</returns>
        public VideoOS.EventServer.Alarms.Domain.AlarmHistory[] GetAlarmHistory(Guid id)
        {
            try
            {
                // The history is fetched inside the validated call and copied to an array outside
                // it; both steps still sit inside the try.
                var result = CallWithUserValidation(user => _alarmHistoryRepository.GetAllHistoryAsync(id, GetResultingUserIds(user),
                    user?.IsAdministrator == true, false).GetAwaiter().GetResult());

                return result.ToArray();
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Flattens the alarm's history into individual update records for the caller.
        /// </summary>
        public VideoOS.EventServer.Alarms.Domain.Dto.AlarmUpdate[] GetAlarmUpdateHistory(Guid id)
        {
            try
            {
                var result = CallWithUserValidation(user => _alarmHistoryRepository.GetAllHistoryAsync(id, GetResultingUserIds(user),
                    user?.IsAdministrator == true, false).GetAwaiter().GetResult().ToArray());

                // Each history entry expands through ToAlarmUpdates into zero or more updates,
                // kept in history order. For example, two entries yielding three updates and one
                // update give a four-element array.
                return result.SelectMany(x => VideoOS.EventServer.Alarms.Infrastructure.WebService.AlarmHistoryExtension.ToAlarmUpdates(x)).ToArray();
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }
        #endregion

        #region Alarm messages

        public List<string> GetAlarmMessages()
        {
            try
            {
                // The message texts for the caller's user ids are read completely into a list
                // inside the validated call, so enumeration errors are mapped like any other
                // failure.
                return CallWithUserValidation(user => _messageRepository.GetAllMessagesAsync(GetResultingUserIds(user))
                    .GetAwaiter()
                    .GetResult()
                    .ToList());
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// First half of a WCF asynchronous operation pair: the search runs here, and ToAsync wraps
        /// its result together with the callback and state that WCF later passes back to
        /// EndGetEventLines2.
        /// </summary>
        public IAsyncResult BeginGetEventLines2(VideoOS.Event.Server.WebService.Alarm.GetEventLines2Params parameters, AsyncCallback callback, object asyncState)
        {
            try
            {
                VideoOS.Event.Server.Diagnostics.PerformanceCounters.EventRequestsPerSec.Increment();

                return CallWithUserValidation(user =>
                {
                    user.Location = GetIPAddress();
                    var result =
                        _eventLineRepository.GetEventLines(
                            new SearchFilter(parameters.SearchId, parameters.SearchGroup.ToDomain(), parameters.SearchOrders.ToDomain(), parameters.Page, parameters.PageSize, parameters.TruePaging), GetResultingUserIds(user), user?.IsAdministrator == true, false);

                    // The wrapped result must be the Task type that EndGetEventLines2 casts to;
                    // changing the repository's return type without changing the End method makes
                    // that cast throw.
                    return result.ToAsync(callback, asyncState);
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Runs outside any fault mapping: an InvalidCastException from the cast, or the
        /// AggregateException that Task.Result raises for a failed task, reaches WCF as it is.
        /// </summary>
        public GetEventLines2Resp EndGetEventLines2(IAsyncResult result)
        {
            var task = (Task<Tuple<VideoOS.EventServer.Events.Domain.EventLine[], Guid, bool>>)result;
            // Item1 holds the lines, Item2 the search id and Item3 the true-paging flag. Only the
            // first read of Result can block; the later reads return the completed value.
            return new GetEventLines2Resp
            {
                Result = task.Result.Item1,
                SearchId = task.Result.Item2,
                TruePaging = task.Result.Item3,
            };
        }

        /// <summary>
        /// Counts the events matching the search group. A null parameters object is refused with an
        /// InvalidArgument fault before the counter is incremented.
        /// </summary>
        public IAsyncResult BeginGetEventCount(GetEventCountParams parameters, AsyncCallback callback, object asyncState)
        {
            try
            {
                if (parameters == null)
                {
                    // Thrown inside the try, so the client receives an InvalidArgument fault with
                    // "Invalid parameters" as its reason.
                    throw new AlarmServiceFaultException("Invalid parameters", AlarmFaultType.InvalidArgument);
                }

                VideoOS.Event.Server.Diagnostics.PerformanceCounters.EventRequestsPerSec.Increment();

                return CallWithUserValidation(user =>
                {
                    user.Location = GetIPAddress();
                    var result =
                        _eventLineRepository.GetEventCount(parameters.SearchGroup, GetResultingUserIds(user), user.IsAdministrator, false);

                    return result.ToAsync(callback, asyncState);
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Casts back to Task&lt;int&gt;, the form that BeginGetEventCount's result must have, and
        /// wraps the count in the response.
        /// </summary>
        public GetEventCountResp EndGetEventCount(IAsyncResult result)
        {
            var task = (Task<int>)result;
            return new GetEventCountResp { Count = task.Result };
        }

        /// <summary>
        /// Fetches several events by their ids in one request; null parameters get the same
        /// InvalidArgument fault as in BeginGetEventCount.
        /// </summary>
        public IAsyncResult BeginGetEvents(GetEventsParams parameters, AsyncCallback callback, object asyncState)
        {
            try
            {
                if (parameters == null)
                {
                    throw new AlarmServiceFaultException("Invalid parameters", AlarmFaultType.InvalidArgument);
                }

                VideoOS.Event.Server.Diagnostics.PerformanceCounters.EventRequestsPerSec.Increment();

                return CallWithUserValidation(user =>
                {
                    user.Location = GetIPAddress();
                    // The task is not awaited here; it is passed to ToAsync with the callback and
                    // state, and EndGetEvents later reads its result.
                    var result = _baseEventRepository.GetEventsAsync(parameters.EventIds, GetResultingUserIds(user), user.IsAdministrator, false);
                    return result.ToAsync(callback, asyncState);
                });
            }
            catch (AlarmServiceFaultException e)
            {
                var fault = new AlarmServiceFault(e.ErrorDescription, e.ErrorReason);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                var fault = new AlarmServiceFault("Unhandled exception: " + e.ToString(), AlarmFaultType.InternalError);
                var faultDetail = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(fault, new FaultReason(faultDetail), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Expects the BaseEvent[] task from BeginGetEvents; reading Result blocks until that task
        /// completes.
        /// </summary>
        public GetEventsResp EndGetEvents(IAsyncResult result)
        {
            var task = (Task<BaseEvent[]>)result;
            return new GetEventsResp { Events = task.Result };
        }
        #endregion

        #region private methods

        /// <summary>
        /// Copies the alarm's header, start and end times, count, description, location, vendor,
        /// extension data and object, reference, rule and snapshot lists onto a new AnalyticsEvent.
        /// It sets no other members.
        /// </summary>
        static AnalyticsEvent CreateEventFromAlarm(VideoOS.Platform.Data.Alarm alarm)
        {
            var evt = new AnalyticsEvent();
            evt.EventHeader = alarm.EventHeader;
            evt.Count = alarm.Count;
            evt.Description = alarm.Description;
            evt.EndTime = alarm.EndTime;
            evt.ExtensionData = alarm.ExtensionData;
            evt.Location = alarm.Location;
            evt.ObjectList = alarm.ObjectList;
            evt.ReferenceList = alarm.ReferenceList;
            evt.RuleList = alarm.RuleList;
            evt.SnapshotList = alarm.SnapshotList;
            evt.StartTime = alarm.StartTime;
            evt.Vendor = alarm.Vendor;
            return evt;
        }

        /// <summary>
        /// Runs the action only for a validated caller. When Validate returns null, the result is
        /// an InvalidArgument fault with "Invalid authentication"; otherwise the caller's address
        /// is stored in user.Location before the action receives the user.
        /// </summary>
        private void CallWithUserValidation(Action<IUser> action)
        {
            var user = _credentialValidation.Validate();
            if (user != null)
            {
                user.Location = GetIPAddress();
                action.Invoke(user);
            }
            else
                throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidArgument);
        }

        /// <summary>
        /// Value-returning twin of the method above with the same rule, so every lambda passed to
        /// either overload can rely on a non-null user whose Location is already set.
        /// </summary>
        private T CallWithUserValidation<T>(Func<IUser, T> function)
        {
            var user = _credentialValidation.Validate();
            if (user == null)
            {
                throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidArgument);
            }
            // Set before the function runs, so the lambda and anything it passes this user to see
            // the caller's address.
            user.Location = GetIPAddress();

            return function.Invoke(user);
        }
        #endregion
    }
}
