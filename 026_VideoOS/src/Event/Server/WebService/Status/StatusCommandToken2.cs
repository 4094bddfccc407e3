/*
 * Serves the same map status operations as a WCF service in which the caller passes a token on
 * every call. Each operation increments the static MapRequestsPerSec counter, validates the token
 * through TokenValidation, stamps the caller's IP address on the resulting user, and delegates to
 * the visual element status calculator. A StatusServiceFaultException goes back as a
 * StatusServiceFault keeping its own reason. Any other exception is logged through Log.Error and
 * reported to the client only as a generic Unknown fault. GetVisualizationChanges long-polls the
 * calculator until the state is newer than the caller's timestamp or the timeout passes.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using System.Threading;
using VideoOS.Event.Server.Diagnostics;
using VideoOS.Event.Server.Map;
using VideoOS.Event.Server.Session;
using VideoOS.Event.Server.UserValidation;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Common.Infrastructure.Session;

namespace VideoOS.Event.Server.WebService.Status
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// One shared instance handles concurrent calls, so the fields below are read from many request
    /// threads at once.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class StatusCommandToken2 : SessionAwareWebServiceCommandBase, IStatusCommandToken2
    {
        protected IVisualElementStatusCalculator _visualElementStatusCalculator;
        /// <summary>
        /// Validate returns null for a token it does not accept; every operation turns that result
        /// into an InvalidToken fault.
        /// </summary>
        protected TokenValidation _tokenValidation;

        /// <summary>
        /// Same polling rhythm as the credentials variant: 50 ms sleeps, with a calculator read at
        /// most every 100 ms.
        /// </summary>
        protected int _checkIntervalTimer = 100;
        protected readonly int _sleepIntervalTimer = 50;

        /// <summary>
        /// Stores the collaborators as given. A null collaborator surfaces only on a request, where
        /// the resulting NullReferenceException is caught and reported as an Unknown fault.
        /// </summary>
        public StatusCommandToken2(IVisualElementStatusCalculator visualElementStatusCalculator, TokenValidation tokenValidation, ISessionCacheManager sessionCacheManager)
            : base(sessionCacheManager)
        {
            _visualElementStatusCalculator = visualElementStatusCalculator;
            _tokenValidation = tokenValidation;
        }


        /// <summary>
        /// Forwards with the fixed language "en-US"; the request is counted inside
        /// GetStatusTranslated.
        /// </summary>
        public MapObjectState[] GetStatus(string token, string ID)
        {
            return GetStatusTranslated(token, ID, "en-US");
        }

        public MapObjectState[] GetStatusTranslated(string token, string ID, string language)
        {
            try
            {
                // Uses a static counter, whereas the credentials variant receives its counter
                // through the constructor.
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    return _visualElementStatusCalculator.GetStatus(GetResultingUserIds(userId), ID, language);
                }
                else
                {
                    // Thrown inside the try so the first catch converts it into a
                    // StatusServiceFault with reason InvalidToken.
                    throw new StatusServiceFaultException("Invalid token", StatusFaultType.InvalidToken);
                }
            }
            catch (StatusServiceFaultException ex)
            {
                // The status reason passes through unchanged, since this endpoint's faults are
                // typed as StatusServiceFault rather than MapServiceFault.
                var statusFault = new StatusServiceFault(ex.ErrorDescription, ex.ErrorReason);
                var errorText = new FaultReasonText(statusFault.ErrorDescription, CultureInfo.InvariantCulture);
                // The reason text uses the invariant culture, and the Sender code is used for both
                // expected and unexpected failures.
                throw new FaultException<StatusServiceFault>(statusFault, new FaultReason(errorText), new FaultCode("Sender"));     
            }
            catch (Exception ex)
            {
                // The full exception goes only to the log; the client sees the fixed text
                // "Unhandled exception" with type Unknown.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", ex.Message), ex);
                var statusFault = new StatusServiceFault("Unhandled exception", StatusFaultType.Unknown);
                var errorText = new FaultReasonText(statusFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(statusFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Unlike the credentials variant, no configuration setting can short-circuit this call.
        /// Once the token validates, the calculator builds the tree from the given relationType and
        /// maxLevels without further checks here.
        /// </summary>
        public MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string token, string ID, Guid type, Guid relationType, int maxLevels)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    MapObjectStateTreeNode[] mapObjectStates = _visualElementStatusCalculator.GetStatusForAllObjectsOfType(GetResultingUserIds(userId), ID, type,
                                                        relationType, maxLevels);
                    return mapObjectStates;
                }
                else
                {
                    throw new StatusServiceFaultException("Invalid token", StatusFaultType.InvalidToken);
                }
            }
            catch (StatusServiceFaultException ex)
            {
                var statusFault = new StatusServiceFault(ex.ErrorDescription, ex.ErrorReason);
                var errorText = new FaultReasonText(statusFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(statusFault, new FaultReason(errorText), new FaultCode("Sender"));     
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", ex.Message), ex);
                var statusFault = new StatusServiceFault("Unhandled exception", StatusFaultType.Unknown);
                var errorText = new FaultReasonText(statusFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(statusFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Returns the calculator's detail text for one object ID and type in the requested
        /// language, after token validation.
        /// </summary>
        public string GetStatusDetails(string token, string ID, Guid type, string language)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    return _visualElementStatusCalculator.GetStatusDetails(GetResultingUserIds(userId), ID, type, language);
                }
                else
                {
                    throw new StatusServiceFaultException("Invalid token", StatusFaultType.InvalidToken);
                }
            }
            catch (StatusServiceFaultException ex)
            {
                var statusFault = new StatusServiceFault(ex.ErrorDescription, ex.ErrorReason);
                var errorText = new FaultReasonText(statusFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(statusFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", ex.Message), ex);
                var statusFault = new StatusServiceFault("Unhandled exception", StatusFaultType.Unknown);
                var errorText = new FaultReasonText(statusFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(statusFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// The token authorizes the write, but only visualizationState reaches the calculator; the
        /// DateTime it returns is passed back to the caller.
        /// </summary>
        public DateTime SetVisualization(string token, VisualizationState visualizationState)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    return _visualElementStatusCalculator.SetVisualizationState(visualizationState);
                }
                else
                {
                    throw new StatusServiceFaultException("Invalid token", StatusFaultType.InvalidToken);
                }
            }
            catch (StatusServiceFaultException ex)
            {
                var statusFault = new StatusServiceFault(ex.ErrorDescription, ex.ErrorReason);
                var errorText = new FaultReasonText(statusFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(statusFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", ex.Message), ex);
                var statusFault = new StatusServiceFault("Unhandled exception", StatusFaultType.Unknown);
                var errorText = new FaultReasonText(statusFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(statusFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Returns the current visualization state immediately; the long poll below repeats this
        /// same call.
        /// </summary>
        public VisualizationState GetVisualization(string token)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    return _visualElementStatusCalculator.GetVisualizationState();
                }
                else
                {
                    throw new StatusServiceFaultException("Invalid token", StatusFaultType.InvalidToken);
                }
            }
            catch (StatusServiceFaultException ex)
            {
                var statusFault = new StatusServiceFault(ex.ErrorDescription, ex.ErrorReason);
                var errorText = new FaultReasonText(statusFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(statusFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", ex.Message), ex);
                var statusFault = new StatusServiceFault("Unhandled exception", StatusFaultType.Unknown);
                var errorText = new FaultReasonText(statusFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(statusFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Long-polls: returns the visualization state once its Timestamp is later than timestamp.
        /// It returns null when timeout milliseconds pass after the call without such a state.
        /// </summary>
        public VisualizationState GetVisualizationChanges(string token, DateTime timestamp, int timeout)
        {
            try
            {
                PerformanceCounters.MapRequestsPerSec.Increment();
                DateTime calltime = DateTime.Now;
                // Rejected before the token is checked. A timeout of 0 yields a single read,
                // because the loop needs the deadline to lie in the future.
                if (timeout < 0)
                {
                    throw new StatusServiceFaultException("Negative timeout not allowed", StatusFaultType.InvalidTimeout);
                }
                // The deadline is fixed before token validation, so time spent validating counts
                // against the caller's timeout.
                DateTime timeoutTimestamp = calltime.AddMilliseconds(timeout);
                UserId userId = _tokenValidation.Validate(token);
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // An already newer state skips the loop and returns at once, without any
                    // sleep.
                    VisualizationState visualizationState = _visualElementStatusCalculator.GetVisualizationState();
                    DateTime lastDbCheckTimestamp = DateTime.Now;
                    // Continues while no newer state is seen and the deadline is ahead. For
                    // example, with a 300 ms timeout and no change, there are about six 50 ms
                    // sleeps and reads near 100, 200 and 300 ms.
                    while ((visualizationState == null || timestamp.CompareTo(visualizationState.Timestamp) >= 0) && timeoutTimestamp.CompareTo(DateTime.Now) > 0)
                    {
                        // Make sure the sleep does not go past the timeout
                        DateTime nowSleepTimestamp = DateTime.Now;
                        DateTime nowSleepTimestampWithIntervalAdded = nowSleepTimestamp.AddMilliseconds(_sleepIntervalTimer);
                        // If a full interval would overshoot the deadline, only the remaining time
                        // is slept.
                        if (nowSleepTimestampWithIntervalAdded.CompareTo(timeoutTimestamp) > 0)
                        {
                            // Sleep until the timeout
                            int exceededTimeout = timeoutTimestamp.Subtract(DateTime.Now).Milliseconds;
                            // The remaining span here is below one interval, so its Milliseconds
                            // component is the full wait; a non-positive value means the deadline
                            // has already passed.
                            if (exceededTimeout > 0)
                            Thread.Sleep(exceededTimeout);
                        }
                        else
                        {
                            // Sleep until next check interval
                            Thread.Sleep(_sleepIntervalTimer);
                        }

                        // Make sure to only check the state again if at least a certain interval has passed
                        DateTime nowTimestampWithIntervalAdded = lastDbCheckTimestamp.AddMilliseconds(_checkIntervalTimer);
                        // Limits calculator reads to one per check interval, counted from the end
                        // of the previous read.
                        if (nowTimestampWithIntervalAdded.CompareTo(DateTime.Now) <= 0)
                        {
                            visualizationState = _visualElementStatusCalculator.GetVisualizationState();
                            lastDbCheckTimestamp = DateTime.Now;
                        }
                    }

                    // The loop also ends on timeout, so the state is checked again. A null or
                    // not-newer state returns null, meaning nothing newer arrived in time.
                    if (visualizationState != null)
                    {
                        DateTime visualizationStateTimeStamp = visualizationState.Timestamp;
                        if (visualizationStateTimeStamp.CompareTo(timestamp) > 0)
                            return visualizationState;
                    }

                    return null;
                }
                else
                {
                    throw new StatusServiceFaultException("Invalid token", StatusFaultType.InvalidToken);
                }
            }
            catch (StatusServiceFaultException ex)
            {
                var statusFault = new StatusServiceFault(ex.ErrorDescription, ex.ErrorReason);
                var errorText = new FaultReasonText(statusFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(statusFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", ex.Message), ex);
                var statusFault = new StatusServiceFault("Unhandled exception", StatusFaultType.Unknown);
                var errorText = new FaultReasonText(statusFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<StatusServiceFault>(statusFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
        }
    }
}
