using System;
using System.Collections.Concurrent;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// Base of the rules that map the average reading within the time window to Normal, Warning or
    /// Critical. A state is held until the value moves back past its threshold by a buffer (the gap
    /// between the thresholds, divided by the state change latency). A threshold of -1 or lower is
    /// off. The newer worker's version of this class is ThresholdRule.cs beside the service.
    /// </summary>
    internal abstract class ThresholdRule : IRule
    {
        private readonly IStateChangeSender _sender;
        private readonly bool _highIsCritical;
        private float _warningThreshold;
        private float _criticalThreshold;
        private float _warningThresholdBuffer;
        private float _criticalThresholdBuffer;
        private TimeSpan _timeWindow;
        private DateTime _nextSampleTime;

        protected ThresholdRule(IStateChangeSender sender, CounterStateRuleConfiguration ruleConfiguration, bool isDefault, bool triggerPerValue,
            bool counterDirection, IStateHandlerFactory stateHandlerFactory)
        {
            _sender = sender;
            RuleId = ruleConfiguration.CounterRuleId;
            CounterPath = ruleConfiguration.CounterPath;
            Name = ruleConfiguration.Name;
            IsDefault = isDefault;
            _highIsCritical = counterDirection;
            StateHandler = stateHandlerFactory.CreateStateHandler(triggerPerValue, this);
            SetThresholds(ruleConfiguration);
        }

        public string RuleId { get; set; }

        public string CounterPath { get; set; }

        public string Name { get; set; }

        public bool IsDefault { get; set; }

        public IStateHandler StateHandler { get; private set; }

        /// <summary>
        /// Takes one reading; returns the state change to report, or null.
        /// </summary>
        protected abstract StateChange DoSample();

        /// <summary>
        /// A rule is sampled CounterStateSampleCount times within its time window.
        /// </summary>
        public void SampleIfDue()
        {
            DateTime now = DateTime.UtcNow;
            if (now < _nextSampleTime)
            {
                return;
            }

            _nextSampleTime = now.AddTicks(_timeWindow.Ticks / Math.Max(1, Config.CounterStateSampleCount));
            Report(DoSample());
        }

        protected void Report(StateChange stateChange)
        {
            if (stateChange != null)
            {
                _sender.AddStateChanged(this, stateChange);
            }
        }

        public bool Refresh(CounterStateRuleConfiguration ruleConfiguration)
        {
            if (_warningThreshold == ruleConfiguration.WarningThreshold &&
                _criticalThreshold == ruleConfiguration.CriticalThreshold &&
                _timeWindow == TimeSpan.FromSeconds(ruleConfiguration.TimeWindow))
            {
                return false;
            }

            SetThresholds(ruleConfiguration);
            // Undefined again, so the next state is reported even if it is the old one.
            StateHandler.Reset();
            return true;
        }

        public CounterState GetState(ConcurrentQueue<CounterValue> values, CounterState currentState)
        {
            CounterValue oldest;
            while (values.TryPeek(out oldest) && oldest.Time < DateTime.UtcNow - _timeWindow)
            {
                values.TryDequeue(out oldest);
            }
            if (values.IsEmpty)
            {
                return CounterState.Undefined;
            }

            float signal = values.Average(v => v.Value);
            if (IsPast(signal, _criticalThreshold, _criticalThresholdBuffer, currentState == CounterState.Critical))
            {
                return CounterState.Critical;
            }
            if (IsPast(signal, _warningThreshold, _warningThresholdBuffer, currentState == CounterState.Warning))
            {
                return CounterState.Warning;
            }
            return CounterState.Normal;
        }

        public virtual void OnRecordingServerDown(object sender, EventArgs e)
        {
        }

        public virtual void OnRecordingServerUp(object sender, EventArgs e)
        {
        }

        private bool IsPast(float value, float threshold, float buffer, bool inState)
        {
            if (threshold <= -1)
            {
                return false;
            }
            if (_highIsCritical)
            {
                return value >= threshold || (inState && value > threshold - buffer);
            }
            return value <= threshold || (inState && value < threshold + buffer);
        }

        private void SetThresholds(CounterStateRuleConfiguration ruleConfiguration)
        {
            _warningThreshold = ruleConfiguration.WarningThreshold;
            _criticalThreshold = ruleConfiguration.CriticalThreshold;
            _timeWindow = TimeSpan.FromSeconds(ruleConfiguration.TimeWindow);
            _warningThresholdBuffer = CalculateBuffer(_warningThreshold);
            _criticalThresholdBuffer = CalculateBuffer(_criticalThreshold);
            _nextSampleTime = DateTime.UtcNow;
        }

        private float CalculateBuffer(float edgeThreshold)
        {
            int latency = Config.StateChangeLatency;
            if (latency == 0)
            {
                return 0f;
            }

            float critical = _criticalThreshold > -1 ? _criticalThreshold : 0f;
            float warning = _warningThreshold > -1 ? _warningThreshold : 0f;
            if (Math.Abs(critical - warning) < 0.0001)
            {
                return critical / latency;
            }
            return Math.Min(Math.Abs(critical - warning), edgeThreshold > -1 ? edgeThreshold : 0f) / latency;
        }
    }
}
