/*
 * Implements the map status SOAP operations. Each operation counts the request, validates the
 * token through VmoTokenValidation and stamps the validated user with the value of GetIPAddress.
 * It then hands the ids from GetResultingUserIds to IVisualElementStatusCalculator, which produces
 * the result. Failures become SOAP faults with a "Sender" code: a StatusServiceFaultException
 * keeps its description and reason, and anything else is logged and reported as an unknown fault.
 * The service behaviour lets one shared instance serve concurrent calls. GetVisualizationChanges
 * adds a polling wait on top of this path.
 */
using System;
using System.ServiceModel;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Maps.Domain;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.EventServer.Common.SoapApi;
using VideoOS.EventServer.Common.Infrastructure.Session;
using Microsoft.AspNetCore.Http;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Domain.UserValidation.Data;
using VideoOS.EventServer.Maps.Domain.StatusDto;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using System.Threading;
using System.Globalization;

namespace VideoOS.EventServer.Maps.Status.SoapApi
{
    //Service behaviour for implementation of soap calls - handles instantiation of classes
    [ServiceBehavior(
       InstanceContextMode = InstanceContextMode.Single,
       ConcurrencyMode = ConcurrencyMode.Multiple,
       UseSynchronizationContext = false)]
    public class StatusCommandToken2 : SessionAwareWebServiceCommandBaseSoapCore, IStatusCommandToken2
    {
        /// <summary>
        /// Does all status and visualization work; every operation here only checks the token and
        /// forwards to it.
        /// </summary>
        private readonly IVisualElementStatusCalculator _visualElementStatusCalculator;
        /// <summary>
        /// Turns a token into an IUser, or returns null when the token is not accepted. A null
        /// result is what each operation reports as "Invalid token".
        /// </summary>
        private readonly VmoTokenValidation _tokenValidation;
        /// <summary>
        /// Incremented once at the start of every operation, before validation, so rejected and
        /// failing requests are counted too.
        /// </summary>
        private readonly IPerformanceCounter _mapRequestsPerSecPerformanceCounter;
        private readonly ILogger _logger;

        /// <summary>
        /// The check interval timer
        /// </summary>
        protected int _checkIntervalTimer = 100;

        /// <summary>
        /// The sleep interval timer
        /// </summary>
        protected readonly int _sleepIntervalTimer = 50;

        /// <summary>
        /// Culture used when the caller does not specify a language.
        /// </summary>
        private readonly string FallbackCultureString = "en-US";

        /// <summary>
        /// Creates the status command service.
        /// </summary>
        public StatusCommandToken2(IVisualElementStatusCalculator visualElementStatusCalculator, VmoTokenValidation tokenValidation, ISessionCacheManager sessionCacheManager,
            IPerformanceCounter mapRequestsPerSecPerformanceCounter, ILogger logger, IHttpContextAccessor httpContextAccessor) : base(sessionCacheManager, logger, httpContextAccessor)
        {
            // These dependencies are stored here with null checks; the session cache manager,
            // logger and context accessor also go to the base constructor.
            _visualElementStatusCalculator = visualElementStatusCalculator ?? throw new ArgumentNullException(nameof(visualElementStatusCalculator));
            _tokenValidation = tokenValidation ?? throw new ArgumentNullException(nameof(tokenValidation));
            _mapRequestsPerSecPerformanceCounter = mapRequestsPerSecPerformanceCounter ?? throw new ArgumentNullException(nameof(mapRequestsPerSecPerformanceCounter));
            // The logger is kept here as well, because the operations log unexpected exceptions
            // through it.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Get the status for the map element with the specified ID for the authenticated user
        /// </summary>
        /// <param name="token">Authentication token receieved from evaluation of VMS tokens</param>
        /// <param name="ID">The item id to get status for</param>
        public MapObjectState[] GetStatus(string token, string ID)
        {
            // Uses the "en-US" fallback culture, so this behaves exactly like GetStatusTranslated
            // with a fixed language, including its fault handling.
            return GetStatusTranslated(token, ID, FallbackCultureString);
        }

        /// <summary>
        /// Get the status for the map element with the specified ID for the authenticated user with translated descriptions
        /// </summary>
        /// <param name="token">Authentication token receieved from evaluation of VMS tokens</param>
        /// <param name="ID">The object id to get status for</param>
        /// <param name="language">The language culture to translate all metadata fields to</param>
        public MapObjectState[] GetStatusTranslated(string token, string ID, string language)
        {
            try
            {
                _mapRequestsPerSecPerformanceCounter.Increment();
                IUser user = _tokenValidation.Validate(token);
                // The location is set on the validated user before the user is handed on, so it is
                // in place when GetResultingUserIds reads the user.
                if (user != null)
                {
                    user.Location = GetIPAddress();
                }

                if (user != null)
                {
                    // GetResultingUserIds comes from the base class and supplies the ids passed to
                    // the calculator; ID and language pass through unchanged.
                    return _visualElementStatusCalculator.GetStatus(GetResultingUserIds(user), ID, language);
                }
                // Reached only when validation returned null. It is thrown inside the try, so the
                // first catch below turns it into a CredentialsNotValid fault.
                throw new StatusServiceFaultException("Invalid token", StatusFaultType.CredentialsNotValid);
            }
            catch (StatusServiceFaultException ex)
            {
                // This catch must stay before the general one. The FaultException it throws is not
                // caught by the sibling catch, so the client receives the original description and
                // reason rather than an unknown fault.
                StatusServiceFault fault = new StatusServiceFault(ex.ErrorDescription, ex.ErrorReason);
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                // The "Sender" fault code marks the request as the cause, and the reason text
                // always uses the invariant culture, whatever language was requested.
                throw new FaultException<StatusServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                // Any other exception, including one from token validation or the calculator, is
                // logged with its message and the exception object. The client sees only
                // "Unhandled exception" with fault type Unknown, so internal details are not
                // returned.
                _logger.LogError(string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                StatusServiceFault fault = new StatusServiceFault("Unhandled exception", StatusFaultType.Unknown);
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Get the status for the map element with the specified ID for the specified users
        /// </summary>
        /// <param name="token">Authentication token receieved from evaluation of VMS tokens</param>
        /// <param name="ID">The object id to get status for</param>
        /// <param name="userIds">A collection of users to get the status for</param>
        public MapObjectState[] GetStatusByUserIds(string token, string ID, MapUserId[] userIds)
        {
            // The result holds exactly one entry per supplied user id, in the same order.
            List<MapObjectState> result = new List<MapObjectState>();
            // Starts empty so the log line in the general catch still has a value when
            // GetIPAddress itself fails.
            string ipAddress = string.Empty;
            IUser user;
            MapObjectState match;
            MapObjectState[] currentStates;
            try
            {
                _mapRequestsPerSecPerformanceCounter.Increment();
                ipAddress = GetIPAddress();
                // The token only decides whether the call is allowed. The user it yields is
                // replaced inside the loop, and statuses are calculated for each listed user
                // instead.
                user = _tokenValidation.Validate(token);
                if (user == null)
                {
                    throw new StatusServiceFaultException("Invalid token", StatusFaultType.CredentialsNotValid);
                }

                // A null userIds array throws here and ends as an Unknown fault; an empty array
                // returns an empty result.
                foreach (MapUserId userId in userIds)
                {
                    match = null;
                    // ConvertFromMapUserId builds the user entirely from the supplied fields, so
                    // the address of this request is not attached to it.
                    user = ConvertFromMapUserId(userId);
                    // Each listed user costs one full calculator call, so the work grows with the
                    // length of userIds.
                    currentStates = _visualElementStatusCalculator.GetStatus(GetResultingUserIds(user), ID, FallbackCultureString); // Language is fallback to not being set in the initiating API

                    // The calculator may return several states, and only the one whose ID equals
                    // the requested ID is kept. For example, if the states are "A" and "B" and ID
                    // is "B", the "B" state is kept for this user.
                    foreach (MapObjectState state in currentStates)
                    {
                        if (state.ID == ID)
                        {
                            match = state;
                            break;
                        }
                    }

                    // When no state matches, null is added, so position i still belongs to
                    // userIds[i].
                    result.Add(match);
                }

                return result.ToArray();
            }
            catch (StatusServiceFaultException ex)
            {
                // This operation reports a MapServiceFault rather than a StatusServiceFault. The
                // description is kept and the reason is translated with
                // ConvertFromStatusToMapFaultType.
                MapServiceFault fault = new MapServiceFault(ex.ErrorDescription, ConvertFromStatusToMapFaultType.Convert(ex.ErrorReason));
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                // This operation logs through Log.Error with the caller's address from ipAddress
                // and without the exception object.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Exception in web service: {0}, called from: {1}", e.Message, ipAddress));
                MapServiceFault fault = new MapServiceFault("Unhandled exception", MapFaultType.Unknown);
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Gets the status for all objects of a certain type
        /// </summary>
        /// <param name="token">Authentication Token to use for evaluation of access rights</param>
        /// <param name="ID">ID (unique identifier) of the visual element to get the status calculation from.
        /// Can be a device type or a folder element or the root node</param>
        /// <param name="type">The Guid of the object types the caller wish to retrieve</param>
        /// <param name="relationType">The Guid of the relation between the ID to evaluate and the type of object to retrieve</param>
        /// <param name="maxLevels">The maximum number of levels to traverse from the root of the tree before the search stops</param>
        public MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string token, string ID, Guid type, Guid relationType, int maxLevels)
        {
            try
            {
                _mapRequestsPerSecPerformanceCounter.Increment();

                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                }

                if (user != null)
                {
                    // type, relationType and maxLevels are passed on unchanged; this method makes
                    // no check of maxLevels.
                    return _visualElementStatusCalculator.GetStatusForAllObjectsOfType(GetResultingUserIds(user), ID, type, relationType, maxLevels);
                }
                throw new StatusServiceFaultException("Invalid token", StatusFaultType.CredentialsNotValid);
            }
            catch (StatusServiceFaultException ex)
            {
                StatusServiceFault fault = new StatusServiceFault(ex.ErrorDescription, ex.ErrorReason);
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                StatusServiceFault fault = new StatusServiceFault("Unhandled exception", StatusFaultType.Unknown);
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Gets the details part of the status for a specified object and type
        /// </summary>
        /// <param name="token">Authentication Token to use for evaluation of access rights</param>
        /// <param name="ID">ID (unique identifier) of the visual element to get the status calculation from.
        /// Can be a device type or a folder element or the root node</param>
        /// <param name="type">The type (Guid) of element to get the details status for</param>
        /// <param name="language">The name of translation henceforth known as culture name to use</param>
        public string GetStatusDetails(string token, string ID, Guid type, string language)
        {
            try
            {
                _mapRequestsPerSecPerformanceCounter.Increment();

                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                }

                if (user != null)
                {
                    // Returns the calculator's string as it is. The requested language is passed
                    // through, whereas GetStatusByUserIds always uses the fallback culture.
                    return _visualElementStatusCalculator.GetStatusDetails(GetResultingUserIds(user), ID, type, language);
                }
                throw new StatusServiceFaultException("Invalid token", StatusFaultType.CredentialsNotValid);
            }
            catch (StatusServiceFaultException ex)
            {
                StatusServiceFault fault = new StatusServiceFault(ex.ErrorDescription, ex.ErrorReason);
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                StatusServiceFault fault = new StatusServiceFault("Unhandled exception", StatusFaultType.Unknown);
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Set visualization state for current user
        /// </summary>
        /// <param name="token">Authentication token receieved from evaluation of VMS tokens</param>
        /// <param name="visualizationState">The visualization state to set</param>
        public DateTime SetVisualization(string token, VisualizationState visualizationState)
        {
            try
            {
                _mapRequestsPerSecPerformanceCounter.Increment();
                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                }

                if (user != null)
                {
                    // The token only guards the call. The state is set through the calculator
                    // without the user, and the DateTime it returns goes back to the client.
                    return _visualElementStatusCalculator.SetVisualizationState(visualizationState);
                }
                throw new StatusServiceFaultException("Invalid token", StatusFaultType.CredentialsNotValid);
            }
            catch (StatusServiceFaultException ex)
            {
                StatusServiceFault fault = new StatusServiceFault(ex.ErrorDescription, ex.ErrorReason);
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                StatusServiceFault fault = new StatusServiceFault("Unhandled exception", StatusFaultType.Unknown);
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Retrieve the visualization state - used by Client to visualize that the server is communicating with/is in sync with the client
        /// </summary>
        /// <param name="token">Authentication token receieved from evaluation of VMS tokens</param>
        public VisualizationState GetVisualization(string token)
        {
            try
            {
                _mapRequestsPerSecPerformanceCounter.Increment();
                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                }

                if (user != null)
                {
                    // Returns the calculator's current state without reference to the validated
                    // user.
                    return _visualElementStatusCalculator.GetVisualizationState();
                }
                throw new StatusServiceFaultException("Invalid token", StatusFaultType.CredentialsNotValid);
            }
            catch (StatusServiceFaultException ex)
            {
                StatusServiceFault fault = new StatusServiceFault(ex.ErrorDescription, ex.ErrorReason);
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                StatusServiceFault fault = new StatusServiceFault("Unhandled exception", StatusFaultType.Unknown);
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Waits for the visualization to change
        /// </summary>
        /// <param name="token">Authentication token receieved from evaluation of VMS tokens</param>
        /// <param name="timestamp">known timestamp</param>
        /// <param name="timeout">Timeout in milliseconds</param>
        /// <returns>Return null if the request timed out waiting for change</returns>
        public VisualizationState GetVisualizationChanges(string token, DateTime timestamp, int timeout)
        {
            try
            {
                _mapRequestsPerSecPerformanceCounter.Increment();

                // start is taken before validation, so the time spent validating the token counts
                // against the timeout.
                DateTime start = DateTime.Now;
                // The timeout is checked before the token, so a negative timeout is reported as
                // UnknownParameter even when the token is also invalid. Zero is allowed and gives
                // a single immediate check.
                if (timeout < 0)
                {
                    throw new StatusServiceFaultException("Negative timeout not allowed", StatusFaultType.UnknownParameter);
                }
                DateTime end = start.AddMilliseconds(timeout);

                IUser user = _tokenValidation.Validate(token);
                if (user != null)
                {
                    user.Location = GetIPAddress();
                }

                if (user != null)
                {
                    // Read once before waiting; if it is already newer than timestamp, the loop is
                    // skipped and the state is returned at once.
                    VisualizationState visualization = _visualElementStatusCalculator.GetVisualizationState();
                    DateTime lastChecked = DateTime.Now;
                    // Keeps waiting while there is no state, or the known timestamp is at or past
                    // the state's timestamp, and the deadline has not passed. For example, with
                    // timeout 1000 and no newer state, the loop runs until about start plus 1000
                    // ms and then null is returned.
                    while ((visualization == null || timestamp.CompareTo(visualization.Timestamp) >= 0) && end.CompareTo(DateTime.Now) > 0)
                    {
                        // Each pass sleeps 50 ms (_sleepIntervalTimer), or only the remaining time
                        // when a full sleep would overshoot the deadline, so the call does not run
                        // noticeably past end.
                        var candidateSleepTimer = DateTime.Now.AddMilliseconds(_sleepIntervalTimer);
                        if (candidateSleepTimer.CompareTo(end) > 0)
                        {
                            int msRemaining = end.Subtract(DateTime.Now).Milliseconds;
                            if (msRemaining > 0)
                            {
                                Thread.Sleep(msRemaining);
                            }
                        }
                        else
                        {
                            // Thread.Sleep blocks the request thread, so each waiting call holds a
                            // thread for up to timeout milliseconds.
                            Thread.Sleep(_sleepIntervalTimer);
                        }

                        // The calculator is queried again only when 100 ms (_checkIntervalTimer)
                        // have passed since the last query, so with 50 ms sleeps it is read about
                        // every second pass. For example, after a query at t=0, the sleeps end
                        // near t=50 and t=100, and the next query happens at t=100.
                        var candidateCheck = lastChecked.AddMilliseconds(_checkIntervalTimer);
                        if (candidateCheck.CompareTo(DateTime.Now) <= 0)
                        {
                            visualization = _visualElementStatusCalculator.GetVisualizationState();
                            lastChecked = DateTime.Now;
                        }
                    }

                    // The state is returned only when it is strictly newer than the caller's
                    // timestamp. An equal or older state, or no state at all, yields null, which
                    // tells the client that the wait timed out.
                    if (visualization != null)
                    {
                        var visualizationTimestamp = visualization.Timestamp;
                        if (visualizationTimestamp.CompareTo(timestamp) > 0)
                        {
                            return visualization;
                        }
                    }
                    return null;
                }
                throw new StatusServiceFaultException("Invalid token", StatusFaultType.CredentialsNotValid);
            }
            catch (StatusServiceFaultException ex)
            {
                StatusServiceFault fault = new StatusServiceFault(ex.ErrorDescription, ex.ErrorReason);
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
            catch (Exception e)
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
                StatusServiceFault fault = new StatusServiceFault("Unhandled exception", StatusFaultType.Unknown);
                FaultReasonText reason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(fault, new FaultReason(reason), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Converts from map user id.
        /// </summary>
        /// <param name="mapUserId">The map user id.</param>
        /// <returns></returns>
        public static User ConvertFromMapUserId(MapUserId mapUserId)
        {
            // Copies the fields one to one, except that SID fills both Sid and LocalSid and Type
            // is converted through UserTypeConstants.ConvertFromConstant. A null mapUserId throws
            // NullReferenceException, which GetStatusByUserIds reports as an Unknown fault.
            User result =
                new User
                {
                    Name = mapUserId.Name,
                    Sid = mapUserId.SID,
                    LocalSid = mapUserId.SID,
                    Location = mapUserId.Location,
                    Deleted = mapUserId.Deleted,
                    Description = mapUserId.Description,
                    DisplayName = mapUserId.DisplayName,
                    DistinguishedName = mapUserId.DistinguishedName,
                    MemberOf = mapUserId.MemberOf,
                    Members = mapUserId.Members,
                    Type = UserTypeConstants.ConvertFromConstant(mapUserId.Type)
                };

            return result;
        }
    }
}
