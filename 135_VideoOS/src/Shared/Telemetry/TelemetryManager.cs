/*
 * Wraps an Application Insights TelemetryClient so callers can send events, metrics, exceptions,
 * page views and other records without checking whether telemetry is on. The constructor reads the
 * enabler once; when it says no, no client is built and each Track and Flush method returns at
 * once. Otherwise it builds a configuration from the key provider's connection string, chains the
 * supplied processors, gives the client a new session ID and sends a session-started event filled
 * from the specifics object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;

namespace VideoOS.Shared.Telemetry
{
    public class TelemetryManager : ITelemetryManager
    {
        private readonly TelemetryClient _telemetryClient;
        private readonly ISCTelemetrySpecifics _sCTelemetrySpecifics;
        private readonly ITelemetryKeyProvider _telemetryKeyProvider;
        private readonly ITelemetryEnabler _telemetryEnabler;
        /// <summary>
        /// Snapshot taken in the constructor, so later changes in the enabler are not seen. This
        /// flag guards every public call on _telemetryClient, which stays null when the flag is
        /// false.
        /// </summary>
        private readonly bool _isTelemetryEnabled;

        /// <summary>
        /// Create an instance of TelemetryManager
        /// </summary>
        /// <param name="sCTelemetrySpecifics">Smart client-specific information conveyed in telemetry. It is passed as parameter to avoid dependancies on SC</param>
        /// <param name="telemetryKeyProvider">Strategy object to deliver key</param>
        /// <param name="telemetryEnabler">Object that decides whether telemetry is enabled or not</param>
        /// <param name="telemetryProcessorFactories">Collection of telemetry processor factories.</param>
        public TelemetryManager(ISCTelemetrySpecifics sCTelemetrySpecifics, ITelemetryKeyProvider telemetryKeyProvider, ITelemetryEnabler telemetryEnabler, params Func<ITelemetryProcessor, ITelemetryProcessor>[] telemetryProcessorFactories)
        {
            _sCTelemetrySpecifics = sCTelemetrySpecifics ?? throw new ArgumentNullException(nameof(sCTelemetrySpecifics));
            _telemetryKeyProvider = telemetryKeyProvider ?? throw new ArgumentNullException(nameof(telemetryKeyProvider));
            _telemetryEnabler = telemetryEnabler ?? throw new ArgumentNullException(nameof(telemetryEnabler));
            _isTelemetryEnabled = _telemetryEnabler.IsTelemetryEnabled;

            if (!_isTelemetryEnabled)
            {
                return;
            }

            var config = new TelemetryConfiguration { ConnectionString = _telemetryKeyProvider.GetKey() };
            // Factories are appended in array order, and Build installs the chain on the default
            // sink. Each factory gets the next processor and returns one that forwards to it, as
            // PrivacyTelemetryProcessor does. Leaving out the params argument gives an empty
            // array, so this block is skipped only when null is passed explicitly.
            if (telemetryProcessorFactories != null)
            {
                foreach (var factory in telemetryProcessorFactories)
                {
                    config.DefaultTelemetrySink.TelemetryProcessorChainBuilder.Use(factory);
                }
                config.DefaultTelemetrySink.TelemetryProcessorChainBuilder.Build();
            }

            _telemetryClient = new TelemetryClient(config);
            // One new GUID per manager groups its records into a session; it is set before the
            // session-started event so that event carries it too.
            _telemetryClient.Context.Session.Id = System.Guid.NewGuid().ToString();
            SendSessionStartedEvent();
        }

        public void TrackAvailability(string name, DateTimeOffset timeStamp, TimeSpan duration, string runLocation, bool success, string message = default(string))
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            _telemetryClient.TrackAvailability(name, timeStamp, duration, runLocation, success, message);
        }

        public void TrackDependency(string dependencyTypeName, string dependencyName, string data, DateTimeOffset startTime, TimeSpan duration, bool success)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            _telemetryClient.TrackDependency(dependencyTypeName, dependencyName, data, startTime, duration, success);
        }

        public void TrackEvent(string eventName, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            _telemetryClient.TrackEvent(eventName, properties, metrics);
        }

        /// <summary>
        /// Sends a rebuilt record, not the exception object: the hash code as ID, outer ID 0, the
        /// type's full name, the generic constant as message, and the stack trace as one string
        /// with no parsed frames, at Error severity with an empty problem ID. A null exception
        /// throws NullReferenceException at GetHashCode.
        /// </summary>
        public void TrackException(Exception exception, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }
            // Exceptions and their messages potentially contain PII. Don't include the actual exception message.
            var details = new ExceptionDetailsInfo(exception.GetHashCode(), 0, exception.GetType().FullName, TelemetryStringConstants.ExceptionGenericMessage, false, exception.StackTrace, new List<StackFrame>());
            // Null property or metric maps become empty ones.
            var exceptionTelemetry = new ExceptionTelemetry(new List<ExceptionDetailsInfo> { details }, SeverityLevel.Error, String.Empty, properties ?? new Dictionary<string, string>(), metrics ?? new Dictionary<string, double>());
            _telemetryClient.TrackException(exceptionTelemetry);
        }

        public void TrackMetric(string name, double value, IDictionary<string, string> properties = null)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            _telemetryClient.TrackMetric(name, value, properties);
        }

        public void TrackPageView(string name, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            // Entries are copied into the new record's own maps; a null map adds nothing.
            var pageViewTelemetry = new PageViewTelemetry(name);
            if (properties != null)
            {
                foreach (var entry in properties)
                {
                    pageViewTelemetry.Properties?.Add(entry.Key, entry.Value);
                }
            }
            if (metrics != null)
            {
                foreach (var entry in metrics)
                {
                    pageViewTelemetry.Metrics?.Add(entry.Key, entry.Value);
                }
            }

            _telemetryClient.TrackPageView(pageViewTelemetry);
        }

        public void TrackPageView(string name, string id, TimeSpan duration)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            _telemetryClient.TrackPageView(new PageViewTelemetry { Name = name, Id = id, Duration = duration });
        }

        public void TrackRequest(string name, DateTimeOffset startTime, TimeSpan duration, string responseCode, bool success)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            _telemetryClient.TrackRequest(name, startTime, duration, responseCode, success);
        }

        public void TrackTrace(string message, IDictionary<string, string> properties)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            _telemetryClient.TrackTrace(message, properties);
        }

        public void Flush()
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            _telemetryClient.Flush();
        }

        public void FlushWithMaximumWait(int maximumWaitMilliseconds)
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            // Calls the bounded-flush extension defined below.
            _telemetryClient.FlushWithMaximumWait(maximumWaitMilliseconds);
        }

        /// <summary>
        /// Called only from the constructor, after the client and session ID exist; the null check
        /// just returns if no client was made.
        /// </summary>
        private void SendSessionStartedEvent()
        {
            if (!_isTelemetryEnabled)
            {
                return;
            }

            if (_telemetryClient == null)
            {
                return;
            }

            // Values are read from the specifics object when the event is sent, except the fixed
            // application name and the culture of the thread running the constructor.
            Dictionary<string, string> data = new Dictionary<string, string>
            {
                [TelemetryStringConstants.ApplicationName] = TelemetryStringConstants.SmartClientName,
                [TelemetryStringConstants.SmartClientVersion] = _sCTelemetrySpecifics.ProductDisplayVersion,
                [TelemetryStringConstants.OperatingSystemName] = _sCTelemetrySpecifics.OSFullName,
                [TelemetryStringConstants.PrimaryScreenResolution] = _sCTelemetrySpecifics.Resolution,
                [TelemetryStringConstants.CurrentCulture] = CultureInfo.CurrentCulture.Name,
                [TelemetryStringConstants.NumberOfMonitors] = _sCTelemetrySpecifics.NumberOfMonitors,
                [TelemetryStringConstants.ProductSKU] = _sCTelemetrySpecifics.SKU,
                [TelemetryStringConstants.ProductSLC] = _sCTelemetrySpecifics.SLC
            };

            // Goes through the public TrackEvent, so it passes through the same processor chain as
            // any other event.
            TrackEvent(TelemetryStringConstants.SessionStarted, data);
        }
    }

    internal static class TelemetryClientExtensions
    {
        // Flush with maximum wait, to avoid infinite locking the main process as we are trying to close the SC application
        public static void FlushWithMaximumWait(this TelemetryClient telemetryClient, int maximumWaitMilliseconds)
        {
            // The outer Task.Run moves the await onto the thread pool, so blocking on GetResult
            // does not depend on the caller's synchronization context to resume. WhenAny finishes
            // when either the flush or the delay ends, and it does not rethrow a failed flush;
            // after a timeout the flush keeps running in the background. With 2000 the caller is
            // released after about two seconds at most, and with 0 almost at once. With -1 it
            // waits for the flush with no limit; other negative values make Task.Delay throw,
            // which GetResult rethrows.
            System.Threading.Tasks.Task.Run(async () =>
                await System.Threading.Tasks.Task.WhenAny(new[]
                {
                    System.Threading.Tasks.Task.Run(() => telemetryClient.Flush()),
                    System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(maximumWaitMilliseconds))
                })
            ).GetAwaiter().GetResult();
        }
    }
}
