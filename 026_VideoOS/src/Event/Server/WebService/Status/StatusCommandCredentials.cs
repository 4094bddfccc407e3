/*
 * Exposes map status operations as a WCF service in which the caller's identity comes from the
 * service security context rather than from a parameter. Every operation takes the same path:
 * count the request, validate the caller through CredentialValidation, stamp the caller's IP
 * address onto the validated user, then delegate to the visual element status calculator. A
 * StatusServiceFaultException is translated into a MapServiceFault through
 * ConvertFromStatusToMapFaultType, and any other exception is logged and returned as a
 * MapServiceFault of type Unknown. GetVisualizationChanges adds a long-poll loop that waits until
 * the visualization state is newer than the caller's timestamp or the timeout expires.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.ServiceModel;
using System.Threading;
using VideoOS.Event.Server.Diagnostics;
using VideoOS.Event.Server.Map;
using VideoOS.Event.Server.Session;
using VideoOS.Event.Server.UserValidation;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Map;
using MapServiceFault = VideoOS.Event.Server.WebService.Map.MapServiceFault;
using MapFaultType = VideoOS.Event.Server.WebService.Map.MapFaultType;
using VideoOS.EventServer.Common.Infrastructure.Session;
using Microsoft.Extensions.Logging;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.SoapApi;
using CredentialValidation = VideoOS.EventServer.Common.Domain.UserValidation.CredentialValidation;
using IVisualElementStatusCalculator = VideoOS.EventServer.Maps.Domain.Repository.IVisualElementStatusCalculator;

namespace VideoOS.Event.Server.WebService.Status
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// A single instance with multiple concurrency means one object serves every call in parallel.
    /// All fields, including the lazily cached configuration value, are therefore shared between
    /// request threads. UseSynchronizationContext false keeps calls from being marshaled onto a
    /// captured synchronization context.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class StatusCommandCredentials : SessionAwareWebServiceCommandBaseFramework, IStatusCommandCredentials
    {
        /// <summary>
        /// Performs the actual status lookups and writes; each public operation reaches it only
        /// after the caller has validated.
        /// </summary>
        private IVisualElementStatusCalculator _visualElementStatusCalculator;
        /// <summary>
        /// Resolves the caller from the current service context; a null result is treated as failed
        /// authentication by every operation.
        /// </summary>
        private CredentialValidation _credentialValidation;
        /// <summary>
        /// Counts requests; each public entry point increments it before doing anything else,
        /// except where a configuration check returns first.
        /// </summary>
        private readonly IPerformanceCounter _mapRequestsPerSecPerformanceCounter;

        /// <summary>
        /// Minimum milliseconds between two calculator reads inside the GetVisualizationChanges
        /// poll loop. It is protected and not readonly, unlike the sleep interval, so it can be
        /// reassigned after construction.
        /// </summary>
        protected int _checkIntervalTimer = 100;
        /// <summary>
        /// Milliseconds each poll iteration sleeps. At half the check interval, a state read
        /// happens on roughly every second iteration.
        /// </summary>
        protected readonly int _sleepIntervalTimer = 50;

        public StatusCommandCredentials(IVisualElementStatusCalculator visualElementStatusCalculator, CredentialValidation credentialValidation, ISessionCacheManager sessionCacheManager,
            IPerformanceCounter mapRequestsPerSecPerformanceCounter, ILogger logger)
            : base(sessionCacheManager, logger)
        {
            // Null collaborators are rejected at construction, so a missing dependency fails when
            // the service is built rather than inside a request.
            _visualElementStatusCalculator = visualElementStatusCalculator ?? throw new ArgumentNullException(nameof(visualElementStatusCalculator));
            _credentialValidation = credentialValidation ?? throw new ArgumentNullException(nameof(credentialValidation));
            _mapRequestsPerSecPerformanceCounter = mapRequestsPerSecPerformanceCounter ?? throw new ArgumentNullException(nameof(mapRequestsPerSecPerformanceCounter));
        }

        /// <summary>
        /// Forwards with the fixed language "en-US".
        /// </summary>
        public VideoOS.EventServer.Maps.Domain.Dto.MapObjectState[] GetStatus(string ID)
        {
            _mapRequestsPerSecPerformanceCounter.Increment();
            return GetStatusTranslated(ID, "en-US");
        }

        public VideoOS.EventServer.Maps.Domain.Dto.MapObjectState[] GetStatusTranslated(string ID, string language)
        {
            try
            {
                _mapRequestsPerSecPerformanceCounter.Increment();
                // Identity comes from the service security context, not from parameters; the
                // caller's address is added to the validated user.
                IUser userId = _credentialValidation.Validate();
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // GetResultingUserIds, from the base class, derives the identifiers handed to
                    // the calculator from the validated user; ID and language pass through
                    // unchanged.
                    return _visualElementStatusCalculator.GetStatus(GetResultingUserIds(userId), ID, language);
                }
                else
                {
                    // Thrown inside the try so the first catch below converts it into a
                    // MapServiceFault carrying the mapped InvalidAuthentication reason.
                    throw new StatusServiceFaultException("Invalid authentication", StatusFaultType.InvalidAuthentication);
                }
            }
            catch (StatusServiceFaultException ex)
            {
                // Status fault reasons are mapped onto the map fault enumeration because this
                // endpoint's faults are typed as MapServiceFault; the description text is kept as
                // it is.
                var mapFault = new MapServiceFault(ex.ErrorDescription, ConvertFromStatusToMapFaultType.Convert(ex.ErrorReason));
                var errorText = new FaultReasonText(mapFault.ErrorDescription, CultureInfo.InvariantCulture);
                // The reason text uses the invariant culture, and the Sender fault code is used
                // for expected and unexpected failures alike.
                throw new FaultException<MapServiceFault>(mapFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                // Logs the full exception. The client then receives a fault whose description
                // embeds ex.ToString(), which includes the exception type and stack trace, with
                // fault type Unknown.
                Logger.LogError(ex, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", ex.Message));
                var mapFault = new MapServiceFault("Unhandled exception: " + ex.ToString(), MapFaultType.Unknown);
                var errorText = new FaultReasonText(mapFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(mapFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
        }

        // A configured value of 0 disables status lookup for all objects of a type
        private int? _maxStatusUpdateObjectsCount;
        /// <summary>
        /// Reads the MaxStatusUpdateObjectsCount app setting on first use and caches it in the
        /// nullable field. A missing or non-numeric setting becomes -1, and only 0 changes
        /// behaviour. For example, "abc" caches -1 and lookups proceed, while "0" caches 0 and
        /// every later call short-circuits. Nothing shown resets the cache.
        /// </summary>
        private int MaxStatusUpdateObjectsCount
        {
            get
            {
                if (!_maxStatusUpdateObjectsCount.HasValue)
                {
                    int value;
                    if (Int32.TryParse(ConfigurationManager.AppSettings["MaxStatusUpdateObjectsCount"], out value))
                    {
                        _maxStatusUpdateObjectsCount = value;
                    }
                    else
                    {
                        _maxStatusUpdateObjectsCount = -1;
                    }
                }
                return _maxStatusUpdateObjectsCount.Value;
            }
        }

        public VideoOS.EventServer.Maps.Domain.Dto.MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string ID, Guid type, Guid relationType, int maxLevels)
        {
            // Checked before the try block and before authentication. With the setting at 0, the
            // call returns an empty array without validating credentials or counting the request.
            if (MaxStatusUpdateObjectsCount == 0)
            {
                return new VideoOS.EventServer.Maps.Domain.Dto.MapObjectStateTreeNode[0];
            }
            try
            {
                _mapRequestsPerSecPerformanceCounter.Increment();
                IUser userId = _credentialValidation.Validate();
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    // relationType and maxLevels are passed straight to the calculator; this layer
                    // applies no range checks to them.
                    VideoOS.EventServer.Maps.Domain.Dto.MapObjectStateTreeNode[] mapObjectStates = _visualElementStatusCalculator.GetStatusForAllObjectsOfType(GetResultingUserIds(userId), ID, type,
                                                        relationType, maxLevels);
                    return mapObjectStates;
                }
                else
                {
                    throw new StatusServiceFaultException("Invalid authentication", StatusFaultType.InvalidAuthentication);
                }
            }
            catch (StatusServiceFaultException ex)
            {
                var mapFault = new MapServiceFault(ex.ErrorDescription, ConvertFromStatusToMapFaultType.Convert(ex.ErrorReason));
                var errorText = new FaultReasonText(mapFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(mapFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", ex.Message));
                var mapFault = new MapServiceFault("Unhandled exception: " + ex.ToString(), MapFaultType.Unknown);
                var errorText = new FaultReasonText(mapFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(mapFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Returns the calculator's detail text for one object ID and type in the requested
        /// language, with the same validation and fault mapping as the other operations.
        /// </summary>
        public string GetStatusDetails(string ID, Guid type, string language)
        {
            try
            {
                _mapRequestsPerSecPerformanceCounter.Increment();
                IUser userId = _credentialValidation.Validate();
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    return _visualElementStatusCalculator.GetStatusDetails(GetResultingUserIds(userId), ID, type, language);
                }
                else
                {
                    throw new StatusServiceFaultException("Invalid authentication", StatusFaultType.InvalidAuthentication);
                }
            }
            catch (StatusServiceFaultException ex)
            {
                var mapFault = new MapServiceFault(ex.ErrorDescription, ConvertFromStatusToMapFaultType.Convert(ex.ErrorReason));
                var errorText = new FaultReasonText(mapFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(mapFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", ex.Message));
                var mapFault = new MapServiceFault("Unhandled exception: " + ex.ToString(), MapFaultType.Unknown);
                var errorText = new FaultReasonText(mapFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(mapFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// The caller is validated and located, but only the visualization state reaches the
        /// calculator; the DateTime it returns is passed back unchanged.
        /// </summary>
        public DateTime SetVisualization(VideoOS.EventServer.Maps.Domain.Dto.VisualizationState visualizationState)
        {
            try
            {
                _mapRequestsPerSecPerformanceCounter.Increment();
                IUser userId = _credentialValidation.Validate();
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    return _visualElementStatusCalculator.SetVisualizationState(visualizationState);
                }
                else
                {
                    throw new StatusServiceFaultException("Invalid authentication", StatusFaultType.InvalidAuthentication);
                }
            }
            catch (StatusServiceFaultException ex)
            {
                var mapFault = new MapServiceFault(ex.ErrorDescription, ConvertFromStatusToMapFaultType.Convert(ex.ErrorReason));
                var errorText = new FaultReasonText(mapFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(mapFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", ex.Message));
                var mapFault = new MapServiceFault("Unhandled exception: " + ex.ToString(), MapFaultType.Unknown);
                var errorText = new FaultReasonText(mapFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(mapFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Returns the current visualization state immediately, without waiting.
        /// GetVisualizationChanges builds its long poll on this same calculator call.
        /// </summary>
        public VideoOS.EventServer.Maps.Domain.Dto.VisualizationState GetVisualization()
        {
            try
            {
                _mapRequestsPerSecPerformanceCounter.Increment();
                IUser userId = _credentialValidation.Validate();
                if (userId != null)
                {
                    userId.Location = GetIPAddress();
                    return _visualElementStatusCalculator.GetVisualizationState();
                }
                else
                {
                    throw new StatusServiceFaultException("Invalid authentication", StatusFaultType.InvalidAuthentication);
                }
            }
            catch (StatusServiceFaultException ex)
            {
                var mapFault = new MapServiceFault(ex.ErrorDescription, ConvertFromStatusToMapFaultType.Convert(ex.ErrorReason));
                var errorText = new FaultReasonText(mapFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(mapFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", ex.Message));
                var mapFault = new MapServiceFault("Unhandled exception: " + ex.ToString(), MapFaultType.Unknown);
                var errorText = new FaultReasonText(mapFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(mapFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
        }

        /// <summary>
        /// Long-polls: returns the visualization state as soon as its Timestamp is later than
        /// timestamp. Otherwise it keeps sleeping and re-reading until timeout milliseconds after
        /// calltime, then returns null.
        /// </summary>
        public VideoOS.EventServer.Maps.Domain.Dto.VisualizationState GetVisualizationChanges(DateTime timestamp, int timeout)
        {
            try
            {
                _mapRequestsPerSecPerformanceCounter.Increment();
                DateTime calltime = DateTime.Now;
                // Negative timeouts are rejected before authentication. A timeout of 0 gives one
                // read with no waiting, because timeoutTimestamp then equals calltime and the loop
                // needs it to lie in the future.
                if (timeout < 0)
                {
                    throw new StatusServiceFaultException("Negative timeout not allowed", StatusFaultType.InvalidTimeout);
                }

                IUser userId = _credentialValidation.Validate();
                if (userId == null)
                {
                    throw new StatusServiceFaultException("Invalid authentication", StatusFaultType.InvalidAuthentication);
                }
                userId.Location = GetIPAddress();

                // The deadline is measured from calltime, which is taken before validation, so
                // time spent validating counts against the caller's timeout.
                DateTime timeoutTimestamp = calltime.AddMilliseconds(timeout);
                // The first read happens at once; if it is already newer than timestamp, the loop
                // is skipped and the state is returned without sleeping.
                VideoOS.EventServer.Maps.Domain.Dto.VisualizationState visualizationState = _visualElementStatusCalculator.GetVisualizationState();
                DateTime lastDbCheckTimestamp = DateTime.Now;

                // Loops while no newer state has been seen and the deadline is still ahead. For
                // example, with a timeout of 1000 ms and no change, there are about twenty 50 ms
                // sleeps, with a read after every second one, so about ten reads before null is
                // returned.
                while ((visualizationState == null || timestamp.CompareTo(visualizationState.Timestamp) >= 0) && timeoutTimestamp.CompareTo(DateTime.Now) > 0)
                {
                    // Make sure the sleep does not go past the timeout
                    DateTime nowSleepTimestamp = DateTime.Now;
                    DateTime nowSleepTimestampWithIntervalAdded = nowSleepTimestamp.AddMilliseconds(_sleepIntervalTimer);
                    // When a full sleep interval would pass the deadline, only the remaining time
                    // is slept, so the call ends close to the timeout.
                    if (nowSleepTimestampWithIntervalAdded.CompareTo(timeoutTimestamp) > 0)
                    {
                        // Sleep until the timeout
                        int exceededTimeout = timeoutTimestamp.Subtract(DateTime.Now).Milliseconds;
                        // The remaining span here is under one sleep interval, so its Milliseconds
                        // component is the whole wait. A zero or negative value means the deadline
                        // has passed, so no sleep is needed.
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
                    // Limits calculator reads to one per check interval, measured from the end of
                    // the previous read.
                    if (nowTimestampWithIntervalAdded.CompareTo(DateTime.Now) <= 0)
                    {
                        visualizationState = _visualElementStatusCalculator.GetVisualizationState();
                        lastDbCheckTimestamp = DateTime.Now;
                    }
                }

                // Checked again after the loop because the loop also ends on timeout. A null
                // state, or one not newer than timestamp, yields null, meaning no newer state
                // appeared before the deadline.
                if (visualizationState != null)
                {
                    DateTime visualizationStateTimeStamp = visualizationState.Timestamp;
                    if (visualizationStateTimeStamp.CompareTo(timestamp) > 0)
                        return visualizationState;
                }

                return null;
            }
            catch (StatusServiceFaultException ex)
            {
                var mapFault = new MapServiceFault(ex.ErrorDescription, ConvertFromStatusToMapFaultType.Convert(ex.ErrorReason));
                var errorText = new FaultReasonText(mapFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(mapFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", ex.Message));
                var mapFault = new MapServiceFault("Unhandled exception: " + ex.ToString(), MapFaultType.Unknown);
                var errorText = new FaultReasonText(mapFault.ErrorDescription, CultureInfo.InvariantCulture);
                throw new FaultException<MapServiceFault>(mapFault, new FaultReason(errorText), new FaultCode("Sender"));
            }
        }
    }
}
