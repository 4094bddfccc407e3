/*
 * Forwards plug-in telemetry calls to the application's TelemetryManager, which is reached through
 * the static Application.ControllerManager chain on every call. Before forwarding, each Track call
 * stamps an environmentID property with the value SC. When any link of that chain is still null,
 * nothing is forwarded or queued; the call only writes a debug log line naming the calling method,
 * so telemetry sent before the manager exists is not kept. FlushWithMaximumWait wraps Flush with a
 * time limit and blocks its caller until one of the two finishes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Telemetry;
using VideoOS.Platform;
using VideoOS.Platform.Telemetry;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    internal class SCTelemetryClient : TelemetryClient
    {
        /// <summary>
        /// Created once per instance from the process-wide logger factory under the category
        /// DRARIVEL. It is used only for the not-initialized debug messages.
        /// </summary>
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("DRARIVEL");

        /// <summary>
        /// Methods without a properties parameter pass null to AddEnvironmentToProperties. The
        /// manager therefore still receives a fresh dictionary holding only environmentID.
        /// </summary>
        public override void TrackAvailability(string name,
                                               DateTimeOffset timeStamp,
                                               TimeSpan duration,
                                               string runLocation,
                                               bool success,
                                               string message = null)
        {
            // The null-conditional chain yields null if ControllerManager, ApplicationController
            // or TelemetryManager is missing. That sends control to the debug branch instead of
            // throwing NullReferenceException on the call below.
            if (Application.ControllerManager?.ApplicationController?.TelemetryManager != null)
            {
                IDictionary<string, string> propertiesWithEnvironment = AddEnvironmentToProperties(null);
                Application.ControllerManager.ApplicationController.TelemetryManager.TrackAvailability(name,
                                                                                                       timeStamp,
                                                                                                       duration,
                                                                                                       runLocation,
                                                                                                       success,
                                                                                                       message,
                                                                                                       propertiesWithEnvironment);
            }
            else
            {
                // CallerMemberName supplies TrackAvailability here, so the log line renders as
                // "TrackAvailability : TelemetryManager not initialized yet".
                WriteDebugMessage();
            }
        }

        public override void TrackDependency(string dependencyTypeName,
                                             string dependencyName,
                                             string data,
                                             DateTimeOffset startTime,
                                             TimeSpan duration,
                                             bool success)
        {
            if (Application.ControllerManager?.ApplicationController?.TelemetryManager != null)
            {
                IDictionary<string, string> propertiesWithEnvironment = AddEnvironmentToProperties(null);
                Application.ControllerManager.ApplicationController.TelemetryManager.TrackDependency(dependencyTypeName,
                                                                                                      dependencyName,
                                                                                                      data,
                                                                                                      startTime,
                                                                                                      duration,
                                                                                                      success,
                                                                                                      propertiesWithEnvironment);
            }
            else
            {
                WriteDebugMessage();
            }
        }

        public override void TrackEvent(string eventName,
                                        IDictionary<string, string> properties = null,
                                        IDictionary<string, double> metrics = null)
        {
            if (Application.ControllerManager?.ApplicationController?.TelemetryManager != null)
            {
                // A caller-supplied dictionary is changed in place, so after the call it contains
                // environmentID = SC. Metrics pass through unchanged, including null.
                IDictionary<string, string> propertiesWithEnvironment = AddEnvironmentToProperties(properties);
                Application.ControllerManager.ApplicationController.TelemetryManager.TrackEvent(eventName,
                                                                                                propertiesWithEnvironment,
                                                                                                metrics);
            }
            else
            {
                WriteDebugMessage();
            }
        }

        public override void TrackException(Exception exception,
                                            IDictionary<string, string> properties = null,
                                            IDictionary<string, double> metrics = null)
        {
            if (Application.ControllerManager?.ApplicationController?.TelemetryManager != null)
            {
                // The exception object is forwarded as received; only the properties are enriched.
                IDictionary<string, string> propertiesWithEnvironment = AddEnvironmentToProperties(properties);
                Application.ControllerManager.ApplicationController.TelemetryManager.TrackException(exception,
                                                                                                     propertiesWithEnvironment,
                                                                                                     metrics);
            }
            else
            {
                WriteDebugMessage();
            }
        }

        public override void TrackMetric(string name,
                                         double value,
                                         IDictionary<string, string> properties = null)
        {
            if (Application.ControllerManager?.ApplicationController?.TelemetryManager != null)
            {
                IDictionary<string, string> propertiesWithEnvironment = AddEnvironmentToProperties(properties);
                Application.ControllerManager.ApplicationController.TelemetryManager.TrackMetric(name,
                                                                                                 value,
                                                                                                 propertiesWithEnvironment);
            }
            else
            {
                WriteDebugMessage();
            }
        }

        public override void TrackPageView(string name,
                                           string id,
                                           TimeSpan duration)
        {
            if (Application.ControllerManager?.ApplicationController?.TelemetryManager != null)
            {
                IDictionary<string, string> propertiesWithEnvironment = AddEnvironmentToProperties(null);
                // This overload has no custom properties or metrics, so metrics go as null while
                // id and duration are forwarded.
                Application.ControllerManager.ApplicationController.TelemetryManager.TrackPageView(name,
                                                                                                   id,
                                                                                                   duration,
                                                                                                   propertiesWithEnvironment,
                                                                                                   null);
            }
            else
            {
                WriteDebugMessage();
            }
        }

        public override void TrackPageView(string name,
                                           IDictionary<string, string> properties = null,
                                           IDictionary<string, double> metrics = null)
        {
            if (Application.ControllerManager?.ApplicationController?.TelemetryManager != null)
            {
                IDictionary<string, string> propertiesWithEnvironment = AddEnvironmentToProperties(properties);
                // The property-based overload has no id or duration and passes null for both.
                Application.ControllerManager.ApplicationController.TelemetryManager.TrackPageView(name,
                                                                                                   null,
                                                                                                   null,
                                                                                                   propertiesWithEnvironment,
                                                                                                   metrics);
            }
            else
            {
                WriteDebugMessage();
            }
        }

        public override void TrackRequest(string name,
                                          DateTimeOffset startTime,
                                          TimeSpan duration,
                                          string responseCode,
                                          bool success)
        {
            if (Application.ControllerManager?.ApplicationController?.TelemetryManager != null)
            {
                IDictionary<string, string> propertiesWithEnvironment = AddEnvironmentToProperties(null);
                Application.ControllerManager.ApplicationController.TelemetryManager.TrackRequest(name,
                                                                                                  startTime,
                                                                                                  duration,
                                                                                                  responseCode,
                                                                                                  success,
                                                                                                  propertiesWithEnvironment);
            }
            else
            {
                WriteDebugMessage();
            }
        }

        public override void TrackTrace(string message,
                                        IDictionary<string, string> properties)
        {
            // Although properties has no default here, null is still accepted, because
            // AddEnvironmentToProperties replaces it with a new dictionary.
            if (Application.ControllerManager?.ApplicationController?.TelemetryManager != null)
            {
                IDictionary<string, string> propertiesWithEnvironment = AddEnvironmentToProperties(properties);
                Application.ControllerManager.ApplicationController.TelemetryManager.TrackTrace(message,
                                                                                                propertiesWithEnvironment);
            }
            else
            {
                WriteDebugMessage();
            }
        }

        /// <summary>
        /// Flush adds no properties. It is also the work raced against the timer in
        /// FlushWithMaximumWait.
        /// </summary>
        public override void Flush()
        {
            if (Application.ControllerManager?.ApplicationController?.TelemetryManager != null)
            {
                Application.ControllerManager.ApplicationController.TelemetryManager.Flush();
            }
            else
            {
                WriteDebugMessage();
            }
        }

        /// <summary>
        /// Blocks the caller until Flush completes or maximumWaitMilliseconds passes, whichever
        /// comes first. Example: with 500 and a Flush taking 2 s, the method returns after about
        /// 500 ms while Flush keeps running on the thread pool. Task.WhenAny does not rethrow a
        /// fault from the task that finished, so a Flush exception is not raised here. A value of
        /// -1 makes the delay infinite, so the wait lasts until Flush ends. Values below -1 make
        /// Task.Delay throw, and GetResult rethrows that to the caller.
        /// </summary>
        public override void FlushWithMaximumWait(int maximumWaitMilliseconds)
        {
            // The async lambda runs on the thread pool, where its await has no UI synchronization
            // context to resume on. Blocking with GetResult therefore does not wait on a
            // continuation that needs the calling thread.
            _ = Task.Run(async () =>
                   {
                       return await Task.WhenAny(Task.Run(() => Flush()), Task.Delay(TimeSpan.FromMilliseconds(maximumWaitMilliseconds)));
                   }).GetAwaiter().GetResult();
        }

        /// <summary>
        /// The compiler fills methodName from the calling member, so callers never pass it.
        /// </summary>
        private void WriteDebugMessage([CallerMemberName] string methodName = "")
        {
            _logger.LogDebug("{MethodName} : {TypeName} not initialized yet", methodName, nameof(ApplicationController.TelemetryManager));
        }

        /// <summary>
        /// Value written under environmentID on every forwarded Track call.
        /// </summary>
        private const string SmartClientEnv = "SC";
        /// <summary>
        /// Returns the caller's own dictionary when one is given, not a copy, so the caller sees
        /// the added or replaced key.
        /// </summary>
        private IDictionary<string, string> AddEnvironmentToProperties(IDictionary<string, string> properties)
        {
            IDictionary<string, string> propertiesWithEnvironment = properties ?? new Dictionary<string, string>();

            // An existing environmentID is overwritten rather than kept: {environmentID: X}
            // becomes {environmentID: SC}, and a log entry notes it. This check is also what keeps
            // the Add in the else branch from throwing on a duplicate key.
            if (propertiesWithEnvironment.ContainsKey("environmentID"))
            {
                propertiesWithEnvironment["environmentID"] = SmartClientEnv;
                EnvironmentManager.Instance.Log(false, GetType().FullName, $"environmentID has already been set.");
            }
            else
            {
                propertiesWithEnvironment.Add(new KeyValuePair<string, string>("environmentID", SmartClientEnv));
            }

            return propertiesWithEnvironment;
        }
    }
}
