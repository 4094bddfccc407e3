/*
 * Exposes alarm operations as a SOAP service, where each public call checks a session token,
 * stamps the caller's IP address on the resolved user and then hands the work to a repository,
 * processor or fetch manager. The user ids from GetResultingUserIds and the administrator flag go
 * to the data layer with every query or update, so results and changes are scoped to the caller.
 * Errors are turned into FaultException<AlarmServiceFault> with a "Sender" code: an
 * AlarmServiceFaultException keeps its own description and reason, and any other exception is
 * logged and reported as Failure with the full exception text. UpdateAlarmValues runs its updates
 * through the composite value handlers and then ValidateUpdateAlarmValues before the repository
 * write, so validation sees the flattened keys. Line fetching is session based:
 * StartAlarmLineSession returns an id that GetSessionAlarmLines reads from and
 * StopAlarmLineSession ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Http;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Infrastructure.Processors.UpdateAlarms;
using VideoOS.EventServer.Alarms.Infrastructure.WebService;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.FetchSession;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Diagnostics;
using VideoOS.EventServer.Common.SoapApi;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.Platform.Data;
using VideoOS.Common.UserAuthentication;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.Alarms.SoapApi
{
    /// <summary>
    /// One service instance answers every request and requests run in parallel, so all fields are
    /// shared by concurrent calls. Each field is readonly and set once in the constructor, and
    /// per-call data lives only in locals.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class AlarmFeatureCommandToken: SessionAwareWebServiceCommandBaseSoapCore, IAlarmFeatureCommandToken
    {
        private readonly IAlarmProcessor _alarmProcessor;
        private readonly IAlarmMessageRepository _messageRepository;
        private readonly IAlarmHistoryRepository _alarmHistoryRepository;
        /// <summary>
        /// Validate returns the user for a token or null, and every method here treats null as
        /// "Invalid authentication".
        /// </summary>
        private readonly VmoTokenValidation _tokenValidation;
        /// <summary>
        /// Built in the constructor rather than injected, and shared by all concurrent
        /// UpdateAlarmValues calls, each of which passes in its own dictionary.
        /// </summary>
        private readonly PriorityUpdateAlarmCompositeValueHandler _updateAlarmCompositeValueHandler;
        private readonly IAlarmStatisticsRepository _alarmStatisticsRepository;
        private readonly IAlarmRepository _alarmRepository;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly IAlarmSnapshotsRepository _alarmSnapshotsRepository;
        private readonly IAlarmAuditLogger _auditLogger;
        /// <summary>
        /// Holds the fetch sessions that are started, read and stopped by the three session
        /// methods, keyed by the Guid that StartAlarmLineSession returns.
        /// </summary>
        private readonly ILineFetchManager<AlarmFilter> _lineFetchManager;
        private readonly IAccessControlRepository _accessControlRepository;
        private readonly IAlarmsPerformanceCounters _alarmsPerformanceCounters;
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        /// <summary>
        /// Decides whether a close reason must be validated and checks reason codes and comments
        /// for ValidateUpdateAlarmValues.
        /// </summary>
        private readonly IAlarmUpdateValidator _alarmUpdateValidator;

        /// <summary>
        /// The constant is turned into a string once for the class so that
        /// ValidateUpdateAlarmValues can compare rule Type strings ordinally without converting it
        /// on every call.
        /// </summary>
        private static readonly string AlarmRuleType_AlarmDefinitionAsString = Constants.AlarmRuleType_AlarmDefinition.ToString();

        /// <summary>
        /// Every dependency stored here must be non-null or construction fails with
        /// ArgumentNullException naming the parameter. sessionCacheManager, logger and
        /// httpContextAccessor are only passed to the base constructor and are not checked here.
        /// </summary>
        public AlarmFeatureCommandToken(IAlarmProcessor alarmProcessor, IAlarmMessageRepository messageRepository, IAlarmHistoryRepository alarmHistoryRepository, VmoTokenValidation tokenValidation, ISessionCacheManager sessionCacheManager, IAlarmStatisticsRepository alarmStatisticsRepository, IAlarmRepository alarmRepository, IAlarmAuthorization alarmAuthorization, IAlarmSnapshotsRepository alarmSnapshotsRepository, IAlarmAuditLogger auditLogger, ILineFetchManager<AlarmFilter> lineFetchManager, ILogger logger, IHttpContextAccessor httpContextAccessor, IAccessControlRepository accessControlRepository, IAlarmsPerformanceCounters alarmsPerformanceCounters, IAlarmSettingsRepository alarmSettingsRepository, IAlarmUpdateValidator alarmUpdateValidator) : base(sessionCacheManager, logger, httpContextAccessor)
        {
            _alarmProcessor = alarmProcessor ?? throw new ArgumentNullException(nameof(alarmProcessor));
            _messageRepository = messageRepository ?? throw new ArgumentNullException(nameof(messageRepository));
            _alarmHistoryRepository = alarmHistoryRepository ?? throw new ArgumentNullException(nameof(alarmHistoryRepository));
            _tokenValidation = tokenValidation ?? throw new ArgumentNullException(nameof(tokenValidation));
            // The state handler is given to the priority handler's constructor, and the null given
            // to the state handler ends the chain, so exactly these two handlers see each update
            // map.
            _updateAlarmCompositeValueHandler = new PriorityUpdateAlarmCompositeValueHandler(new StateUpdateAlarmCompositeValueHandler(null)); // Order matters
            _alarmStatisticsRepository = alarmStatisticsRepository ?? throw new ArgumentNullException(nameof(alarmStatisticsRepository));
            _alarmRepository = alarmRepository ?? throw new ArgumentNullException(nameof(alarmRepository));
            _alarmAuthorization = alarmAuthorization ?? throw new ArgumentNullException(nameof(alarmAuthorization));
            _alarmSnapshotsRepository = alarmSnapshotsRepository ?? throw new ArgumentNullException(nameof(alarmSnapshotsRepository));
            _auditLogger = auditLogger ?? throw new ArgumentNullException(nameof(auditLogger));
            _lineFetchManager = lineFetchManager ?? throw new ArgumentNullException(nameof(lineFetchManager));
            _accessControlRepository = accessControlRepository ?? throw new ArgumentNullException(nameof(accessControlRepository));
            _alarmsPerformanceCounters = alarmsPerformanceCounters ?? throw new ArgumentNullException(nameof(alarmsPerformanceCounters));
            _alarmSettingsRepository = alarmSettingsRepository ?? throw new ArgumentNullException(nameof(alarmSettingsRepository));
            _alarmUpdateValidator = alarmUpdateValidator ?? throw new ArgumentNullException(nameof(alarmUpdateValidator));
        }

        #region Alarm commands

        /// <summary>
        /// Raises a new alarm from a client. The result of the authorization call is ignored, so
        /// only a throw from it can stop the alarm reaching the processor.
        /// </summary>
        public void Add(string token, Alarm alarm)
        {
            try
            {
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    // The check runs before Location is set and before Process, so a rejected
                    // caller never reaches the processor; the user is wrapped in a one-element
                    // array because the check takes a collection.
                    _alarmAuthorization.ThrowIfCannotTrigger(new [] { user }, alarm);
                    // GetIPAddress comes from the base class; the address is written onto the user
                    // object returned by token validation.
                    user.Location = GetIPAddress();
                    _alarmProcessor.Process(alarm);
                }
                else
                {
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
                }
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Has no try block and does not look at the token: every call ends in a Failure fault with
        /// the text "Deprecated feature".
        /// </summary>
        public void AddAsEvent(string token, Alarm alarm)
        {
            var faultException = new AlarmServiceFault("Deprecated feature", AlarmFaultType.Failure);
            var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
            throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
        }

        /// <summary>
        /// Blocks on the async repository call so the synchronous SOAP contract can return the
        /// alarm directly.
        /// </summary>
        public Alarm Get(string token, Guid id)
        {
            try
            {
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var alarm = _alarmRepository.GetAlarmByIdAsync(id, GetResultingUserIds(user), user.IsAdministrator, false).GetAwaiter().GetResult();
                    // A missing or hidden alarm is reported as OperationFailed instead of
                    // returning null, which GetHeader does not do.
                    if (alarm == null)
                    {
                        throw new AlarmServiceFaultException("Reading alarm failed", AlarmFaultType.OperationFailed);
                    }
                    return alarm;
                }
                throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// The request counter goes up before the token is checked, so rejected calls are counted
        /// too. Whatever the repository returns, null included, is passed straight back.
        /// </summary>
        public EventHeader GetHeader(string token, Guid id)
        {
            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var alarmHeader = _alarmRepository.GetHeader(id, GetResultingUserIds(user));
                    return alarmHeader;
                }
                throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        #endregion

        #region Alarm snapshot commands

        /// <summary>
        /// Passes 0 and int.MaxValue as the range arguments, so this method asks the repository for
        /// every snapshot of the alarm rather than a page.
        /// </summary>
        public SnapshotList GetSnapshots(string token, Guid id)
        {
            try
            {
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    return _alarmSnapshotsRepository.GetSnapshotsAsync(id, 0, int.MaxValue, GetResultingUserIds(user), user.IsAdministrator, false).GetAwaiter().GetResult();
                }
                throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Waits on the async attach so that any failure from the repository surfaces inside this
        /// try and becomes a fault, not an unobserved task error.
        /// </summary>
        public void AttachSnapshot(string token, Guid id, Snapshot snapshot)
        {
            try
            {
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    _alarmSnapshotsRepository.AttachSnapshotAsync(id, snapshot, GetResultingUserIds(user), user.IsAdministrator, false).GetAwaiter().GetResult();
                }
                else
                {
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
                }
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        #endregion

        #region Alarm update commands

        /// <summary>
        /// Acknowledges one alarm by calling UpdateAlarm with no text, a fixed state value of 4,
        /// priority 0 and the local server time. The caller's formatted id is passed both as the
        /// assignee and as the acting user.
        /// </summary>
        public void Acknowledge(string token, Guid id)
        {
            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var userId = UserIdFormatter.FormatUserId(user);
                    // Computed once and captured by the audit callback, so the audit record uses
                    // the same ids that scope the update.
                    var resultingUserIds = GetResultingUserIds(user);
                    // The repository invokes the callback with its own local id for the alarm, and
                    // that id, not the Guid alone, is what goes into the acknowledge audit entry.
                    _alarmRepository.UpdateAlarm(id, null, 4, 0, DateTime.Now, userId, userId, localId => _auditLogger.LogAcknowledgeAlarm(resultingUserIds, id, localId), resultingUserIds, user.IsAdministrator, false);
                }
                else
                {
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
                }
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Moves the object's alarms, and the alarms of the access control point units under it,
        /// from the New state to InProgress in one call. Unlike Acknowledge, no audit callback is
        /// passed.
        /// </summary>
        public void AcknowledgeMultipleAlarms(string token, Guid objectId)
        {
            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var userId = UserIdFormatter.FormatUserId(user);
                    var accessUser = userId;

                    // The object itself is listed first and its units follow, so an object with
                    // two units gives an array of three ids.
                    var ids = new List<Guid>() { objectId };
                    // ConfigureAwait(false) is followed by a blocking wait, so the unit lookup
                    // finishes before the state change is issued.
                    ids.AddRange(_accessControlRepository.GetAccessControlPointUnitsAsync(objectId).ConfigureAwait(false).GetAwaiter().GetResult());
                    _alarmRepository.UpdateMultipleAlarmsState(ids.ToArray(), WellKnownAlarmStates.New.Number, WellKnownAlarmStates.InProgress.Number, null, DateTime.Now, userId, accessUser, GetResultingUserIds(user), user.IsAdministrator, false);
                }
                else
                {
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
                }
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Applies a set of named field updates to one alarm. A null or empty array returns before
        /// the try, so no token is checked, no fault is raised and nothing is written.
        /// </summary>
        public void UpdateAlarmValues(string token, Guid id, KeyValuePair<string, string>[] updates)
        {
            if (updates == null || updates.Length == 0)
                return;
            try
            {
                var user = _tokenValidation.Validate(token);
                if (user is null)
                {
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
                }
                user.Location = GetIPAddress();
                var userId = UserIdFormatter.FormatUserId(user);

                // Flattening runs before validation so that ValidateUpdateAlarmValues checks the
                // keys as the handlers leave them, which are also the keys written. Two updates
                // with the same key make ToDictionary throw, which ends in the generic Failure
                // fault.
                var flattenedUpdates = FlattenCompositeValues(updates);
                // Throws on the first invalid key, so the repository is only reached once every
                // checked value has passed.
                ValidateUpdateAlarmValues(id, flattenedUpdates);

                // user is known to be non-null at this point, so the administrator flag passed is
                // the user's own.
                _alarmRepository.UpdateAlarm(id, flattenedUpdates, userId, GetResultingUserIds(user), user?.IsAdministrator ?? false, false);
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Edits text, state, priority, assignee and time of one alarm. The callback writes one
        /// audit entry per field that counts as supplied: nonzero state or priority, and text or
        /// assignedTo that is not null or whitespace.
        /// </summary>
        public void UpdateAlarm(string token, Guid id, string text, int state, int priority, DateTime time, string assignedTo)
        {
            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var userId = UserIdFormatter.FormatUserId(user);
                    var resultingUserIds = GetResultingUserIds(user);
                    // For example state 0, priority 2, assignedTo "" and text "note" produce a
                    // priority entry and a comment entry only. The values are sent to the
                    // repository unchanged whether or not they are audited.
                    _alarmRepository.UpdateAlarm(id, text, state, priority, time, assignedTo, userId, localId =>
                        {
                            if (state != 0)
                            {
                                _auditLogger.LogEditAlarmState(resultingUserIds, id, localId, state);
                            }
                            if (priority != 0)
                            {
                                _auditLogger.LogEditAlarmPriority(resultingUserIds, id, localId, priority);
                            }
                            if (!string.IsNullOrWhiteSpace(assignedTo))
                            {
                                _auditLogger.LogEditAlarmAssignedTo(resultingUserIds, id, localId, assignedTo);
                            }
                            if (!string.IsNullOrWhiteSpace(text))
                            {
                                _auditLogger.LogEditAlarmComment(resultingUserIds, id, localId, text);
                            }
                        },
                        resultingUserIds,
                        user.IsAdministrator, false);
                }
                else
                {
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
                }
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Like AcknowledgeMultipleAlarms, but the caller chooses the old and new states, the time
        /// and the assignee. No comment is accepted, so null is always passed for it, and no audit
        /// callback is given.
        /// </summary>
        public void UpdateMultipleAlarms(string token, Guid objectId, int oldState, int newState, DateTime time, string assignedTo)
        {
            string comment = null;
            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var userId = UserIdFormatter.FormatUserId(user);

                    // The object id comes first, followed by the unit ids from the access control
                    // repository, and all of them go to one multi-alarm update.
                    var ids = new List<Guid>() { objectId };
                    ids.AddRange(_accessControlRepository.GetAccessControlPointUnitsAsync(objectId).ConfigureAwait(false).GetAwaiter().GetResult());
                    _alarmRepository.UpdateMultipleAlarmsState(ids.ToArray(), oldState, newState, comment, time, assignedTo, userId, GetResultingUserIds(user), user?.IsAdministrator ?? false, false);
                }
                else
                {
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
                }
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        #endregion

        #region Alarm part update

        /// <summary>
        /// Opens a fetch session for the filter and returns its id. The same resulting user ids are
        /// passed again on every later read and on stop, so a session is used by the user it was
        /// opened for.
        /// </summary>
        public Guid StartAlarmLineSession(string token, AlarmFilter filter)
        {
            try
            {
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var resultingUserIds = GetResultingUserIds(user);
                    var result = _lineFetchManager.StartSession(filter, resultingUserIds);
                    return result;
                }
                throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Ends a fetch session. Unlike the other methods, an AlarmServiceFaultException whose
        /// reason is Success is swallowed, so the call returns normally.
        /// </summary>
        public void StopAlarmLineSession(string token, Guid sessionId)
        {
            try
            {
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var resultingUserIds = GetResultingUserIds(user);
                    _lineFetchManager.StopSession(sessionId, resultingUserIds);
                }
                else
                {
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
                }
            }
            catch (AlarmServiceFaultException subException)
            {
                // Only a non-Success reason becomes a fault; with Success the catch block ends and
                // the method returns as if the stop had gone through.
                if (subException.ErrorReason != AlarmFaultType.Success)
                {
                    var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                    var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                    throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Reads up to maxCount pending lines from a session. The result is cast with as, so if the
        /// manager returns null or some other fetch data type the client receives null and no
        /// fault.
        /// </summary>
        public AlarmUpdateData GetSessionAlarmLines(string token, int maxCount, Guid sessionId)
        {
            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var resultingUserIds = GetResultingUserIds(user);
                    var result = _lineFetchManager.GetLines(sessionId, maxCount, resultingUserIds) as AlarmFetchUpdateData;
                    return result?.Data;
                }
                throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        #endregion

        /// <summary>
        /// Reads one page of alarm lines straight from the repository for the filter, starting at
        /// from and taking at most maxCount; unlike the session methods, no state is kept between
        /// calls.
        /// </summary>
        public AlarmLine[] GetAlarmLines(string token, int from, int maxCount, AlarmFilter filter)
        {
            try
            {
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var resultingUserIds = GetResultingUserIds(user);
                    var result = _alarmRepository.GetAlarmsAsync(from, maxCount, filter, resultingUserIds, user.IsAdministrator, false).ConfigureAwait(false).GetAwaiter().GetResult();
                    return result;
                }
                throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Always starts at offset 0, so a client can only limit the count. The request counter is
        /// raised before the token check, as in GetHeader.
        /// </summary>
        public AlarmLine[] GetAlarmsWithRelatedHardware(string token, int maxCount, AlarmSearchCriteria[] filter)
        {
            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();
                var user = _tokenValidation.Validate(token);
                if (user == null)
                {
                    throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
                }
                user.Location = GetIPAddress();
                var resultingUserIds = GetResultingUserIds(user);
                var result = _alarmRepository.GetAlarmsWithRelatedHardware(0, maxCount, filter, resultingUserIds, user?.IsAdministrator ?? false, false);
                return result;
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// ToArray builds the whole result before returning, so the repository's enumeration runs
        /// inside the try and its errors become faults.
        /// </summary>
        public Statistic[] GetStatistics(string token)
        {
            try
            {
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var statistics = _alarmStatisticsRepository.GetStatistics(GetResultingUserIds(user), user.IsAdministrator, false).ToArray();
                    return statistics;
                }
                throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Returns the stored history entries of one alarm as an array.
        /// </summary>
        public AlarmHistory[] GetAlarmHistory(string token, Guid id)
        {
            try
            {
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var alarmHistory = _alarmHistoryRepository.GetAllHistoryAsync(id, GetResultingUserIds(user), user.IsAdministrator, false).GetAwaiter().GetResult().ToArray();
                    return alarmHistory;
                }
                throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Reads the same history as GetAlarmHistory but splits each entry into its alarm updates.
        /// For example two entries giving three and one updates return four items, in entry order
        /// and then in the order each entry yields them.
        /// </summary>
        public Domain.Dto.AlarmUpdate[] GetAlarmUpdateHistory(string token, Guid id)
        {
            try
            {
                _alarmsPerformanceCounters.AlarmRequestsPerSec.Increment();
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var alarmHistory = _alarmHistoryRepository.GetAllHistoryAsync(id, GetResultingUserIds(user), user.IsAdministrator, false).GetAwaiter().GetResult().ToArray();
                    return alarmHistory.SelectMany(x => x.ToAlarmUpdates()).ToArray();
                }
                throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Only the user ids go to the message repository here; no administrator flag is passed.
        /// </summary>
        public string[] GetAlarmMessages(string token)
        {
            try
            {
                var user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                    var alarmMessages = _messageRepository.GetAllMessagesAsync(GetResultingUserIds(user)).GetAwaiter().GetResult().ToArray();
                    return alarmMessages;
                }
                throw new AlarmServiceFaultException("Invalid authentication", AlarmFaultType.InvalidUser);
            }
            catch (AlarmServiceFaultException subException)
            {
                var faultException = new AlarmServiceFault(subException.ErrorDescription, subException.ErrorReason);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, $"Unhandled exception in web service with message: {ex.Message}", ex);
                var faultException = new AlarmServiceFault("Unhandled exception: " + ex, AlarmFaultType.Failure);
                var reason = new FaultReasonText(faultException.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<AlarmServiceFault>(faultException, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Copies the pairs into a dictionary that the handler chain changes in place, then returns
        /// its contents. The output follows the dictionary's enumeration order, not the input
        /// order, and a null or repeated key throws ArgumentException.
        /// </summary>
        private KeyValuePair<string, string>[] FlattenCompositeValues(KeyValuePair<string, string>[] updates)
        {
            var flattenMap = updates.ToDictionary(x => x.Key, x => x.Value);
            _updateAlarmCompositeValueHandler.Handle(flattenMap);
            return flattenMap.ToArray();
        }

        /// <summary>
        /// Checks the flattened updates before they are written. State and StateInt must name a
        /// known state, ReasonCode and Comment are collected, and any other key is not checked
        /// here. The close-reason rules are applied once the whole set has been read.
        /// </summary>
        private void ValidateUpdateAlarmValues(Guid id, IEnumerable<KeyValuePair<string, string>> values)
        {
            // Set only by the comment check and used only when that check fails.
            KeyValuePair<string, string> validationError;
            // Stays null unless a State or StateInt value resolved to a known state; whether it is
            // null decides the close-reason path after the loop.
            AlarmState state = null;
            string reason = null;
            string comment = null;
            foreach (var pair in values)
            {
                switch (pair.Key)
                {
                    case "State":
                        // The value must parse as a Guid and then match a configured state. A
                        // failed parse skips the lookup, and "abc" ends in the fault "Invalid
                        // argument: State. Error: Invalid state value."
                        if (Guid.TryParse(pair.Value, out var stateId) && _alarmSettingsRepository.TryLookupState(stateId, out state))
                            continue;
                        // ValidateKey always throws, so the first bad value stops validation and
                        // nothing is written.
                        ValidateKey("State", "Invalid state value.");
                        continue;
                    case "StateInt":
                        // Parsed with the invariant culture so the result does not depend on the
                        // server locale. "3" passes only if state 3 is known; if both State and
                        // StateInt appear, the later one sets state.
                        if (int.TryParse(pair.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var stateInt) && _alarmSettingsRepository.TryLookupState(stateInt, out state))
                            continue;
                        ValidateKey("StateInt", "Invalid state value.");
                        continue;
                    case "ReasonCode":
                        // The reason code is only stored here. Whether it is allowed or required
                        // is decided after the loop, once the state is known.
                        reason = pair.Value;
                        continue;
                    case "Comment":
                        // The comment is checked on its own first. An invalid value throws before
                        // it is stored in comment.
                        if (!_alarmUpdateValidator.ValidateReasonComment(pair.Value, "Comment", out validationError))
                        {
                            // The error text comes from the validator's out value, so the client
                            // sees the validator's own message for the comment.
                            ValidateKey("Comment", validationError.Value);
                        }
                        // Only reached when the comment passed, so comment never holds a rejected
                        // value when it reaches the close-reason check.
                        comment = pair.Value;
                        continue;
                }
            }

            // When no close-reason check is needed, for instance when no state was given or the
            // validator decides the state does not call for one, a non-empty ReasonCode is
            // rejected; a missing or empty one is accepted.
            if (!_alarmUpdateValidator.IsCloseReasonValidationNeeded(state != null, state))
            {
                if (!string.IsNullOrEmpty(reason))
                    ValidateKey("ReasonCode", AlarmUpdateValidationErrors.ReasonForClosingFieldNotAllowed);
                return;
            }

            // Loads the alarm with an empty user list and the administrator flag true, so this
            // lookup does not depend on the caller's ids. If no alarm comes back, the RuleList
            // access throws and the client gets the generic Failure fault.
            var alarm = _alarmRepository.GetAlarmByIdAsync(id, Array.Empty<IUser>(), true, true).GetAwaiter().GetResult();
            // Takes the id of the first rule whose Type matches the alarm-definition type exactly.
            // A null rule list or no match yields a null id for the validator.
            var ruleDefinitionId = alarm.RuleList?.FirstOrDefault(x => StringComparer.Ordinal.Equals(x.Type, AlarmRuleType_AlarmDefinitionAsString))?.ID;
            // The validator reports any error as a key and message pair in terms of its own field
            // names, which HandleValidationError turns into this service's names.
            var (isValid, error) = _alarmUpdateValidator.ValidateCloseReasonAndComment(ruleDefinitionId, reason, comment);
            if (!isValid)
                HandleValidationError(error.Value);
        }

        /// <summary>
        /// Converts a validator error into the fault clients see: the key is mapped to the
        /// service's parameter name and ValidateKey then throws.
        /// </summary>
        internal static void HandleValidationError(KeyValuePair<string, string> validationError)
        {
            var key = GetErrorForKey(validationError.Key);
            ValidateKey(key, validationError.Value);
        }

        /// <summary>
        /// Matches case-sensitively. "definitionId" becomes "id", "reasonForClosing" becomes
        /// "ReasonCode" and "comment" becomes "Comment"; any other key, "Comment" included, comes
        /// back unchanged.
        /// </summary>
        internal static string GetErrorForKey(string key)
        {
            switch (key)
            {
                case "definitionId":
                    return "id";
                case "reasonForClosing":
                    return "ReasonCode";
                case "comment":
                    return "Comment";
                default:
                    return key;
            }
        }

        /// <summary>
        /// Never returns: it always throws a Failure fault. ValidateKey("ReasonCode", "x") gives
        /// the text "Invalid argument: ReasonCode. Error: x", which the public method's first catch
        /// block turns into a Sender fault.
        /// </summary>
        internal static void ValidateKey(string key, string error)
        {
            throw new AlarmServiceFaultException($"Invalid argument: {key}. Error: {error}", AlarmFaultType.Failure);
        }
    }
}
