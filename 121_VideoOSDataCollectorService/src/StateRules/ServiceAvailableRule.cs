/*
 * Polls an installed Windows service at most once per minimum sample interval. It reports Normal
 * with trigger value 1 while the service runs and Critical with 0 otherwise. SampleIfDue throttles
 * the calls, asks the service manager for the status, and passes the state through the state
 * handler, which suppresses repeats. Only an actual change reaches the sender and, for the
 * recording server's own service, the recording server handler as an up or down event. The state
 * comes from the service status alone, so GetState and Refresh change nothing.
 */
using System;
using System.Collections.Concurrent;
using System.ServiceProcess;
using VideoOS.Management.Common;
using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// Reports whether an installed service runs: Normal while it runs, Critical otherwise. The
    /// rule on the recording server's service also tells the rule manager when that server goes
    /// down or comes back, which the GPU rules follow.
    /// </summary>
    internal class ServiceAvailableRule : IRule
    {
        private readonly string _serviceName;
        private readonly IStateChangeSender _sender;
        private readonly IRecordingServerStateChangeHandler _recordingServerStateChangeHandler;
        /// <summary>
        /// Starts at the minimum value so the first call to SampleIfDue always samples.
        /// </summary>
        private DateTime _nextSampleTime = DateTime.MinValue;

        internal ServiceAvailableRule(string name, string displayName, string serviceName, string ruleId, IStateChangeSender sender,
            IRecordingServerStateChangeHandler recordingServerStateChangeHandler, IStateHandler stateHandler)
        {
            Name = name;
            RuleId = ruleId;
            // With display name "D" and service name "S", the path is "D(S)".
            CounterPath = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}({1})", displayName, serviceName);
            _serviceName = serviceName;
            _sender = sender;
            _recordingServerStateChangeHandler = recordingServerStateChangeHandler;
            // Without an injected handler, one is built with per-value triggering off. The rule
            // feeds it whole states through AddStateChange, so that flag does not affect them.
            StateHandler = stateHandler ?? new StateHandlerFactory().CreateStateHandler(false, this);
        }

        public string Name { get; private set; }

        public string RuleId { get; set; }

        public string CounterPath { get; set; }

        public bool IsDefault { get; set; }

        public IStateHandler StateHandler { get; private set; }

        public bool Refresh(CounterStateRuleConfiguration ruleConfiguration)
        {
            // The configuration argument is ignored and false is always returned.
            return false;
        }

        public CounterState GetState(ConcurrentQueue<CounterValue> values, CounterState currentState)
        {
            // Returns the state it is given, so a value judged through this method never moves the
            // state; states come from SampleIfDue instead.
            return currentState;
        }

        public void SampleIfDue()
        {
            DateTime now = DateTime.UtcNow;
            // Example: with an interval of 5000 ms, a call 3 s after the last sample returns at
            // once, and a call 5 s after it samples again.
            if (now < _nextSampleTime)
            {
                return;
            }
            // The next due time is set before the status is read, so the interval counts from the
            // start of this sample.
            _nextSampleTime = now.AddMilliseconds(Config.CounterStateMinSampleIntervalMS);

            bool running = IsRunning();
            StateChange stateChange = StateHandler.AddStateChange(new StateChange(running ? CounterState.Normal : CounterState.Critical, running ? 1 : 0));
            // Null means the state equals the last one reported, so nothing is sent and no up or
            // down event is raised.
            if (stateChange == null)
            {
                return;
            }

            _sender.AddStateChanged(this, stateChange);
            // The recording server's service name comes from the OEM resources and is compared
            // without regard to case.
            if (string.Equals(_serviceName, OemResources.Instance.Recorder.ServiceName, StringComparison.OrdinalIgnoreCase))
            {
                if (running)
                {
                    _recordingServerStateChangeHandler.OnRecordingServerUp(this, EventArgs.Empty);
                }
                else
                {
                    _recordingServerStateChangeHandler.OnRecordingServerDown(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// This rule raises the recording server events but does not react to them itself.
        /// </summary>
        public void OnRecordingServerDown(object sender, EventArgs e)
        {
        }

        public void OnRecordingServerUp(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A service that the service manager does not know counts as not running.
        /// </summary>
        private bool IsRunning()
        {
            try
            {
                using (var service = new ServiceController(_serviceName))
                {
                    return service.Status == ServiceControllerStatus.Running;
                }
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }
    }

    internal static class ServiceAvailableRuleFactory
    {
        internal static ServiceAvailableRule CreateServiceAvailableRule(string name, string displayName, string serviceName, string ruleId,
            IStateChangeSender sender, IRecordingServerStateChangeHandler recordingServerStateChangeHandler, IStateHandler stateHandler = null)
        {
            return new ServiceAvailableRule(name, displayName, serviceName, ruleId, sender, recordingServerStateChangeHandler, stateHandler);
        }
    }
}
