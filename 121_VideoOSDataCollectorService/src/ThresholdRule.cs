/*
 * Evaluates a performance counter against warning and critical thresholds and raises a domain
 * event when the resulting state changes. Subclasses supply DoSample; SampleIfDue calls it once
 * the next sample time is reached and turns a reported change into a StateChangeEvent. GetState
 * averages the readings still inside the time window and compares that average with the
 * thresholds. It uses a buffer derived from the state latency, so a state is not left until the
 * value has moved back past its threshold by that margin.
 */
using MediatR;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.DataCollector.Service.Configuration;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Rule.Entities.Sample;
using VideoOS.DataCollector.Service.Rule.Entities.State;
using VideoOS.DataCollector.Service.Rule.Events;

namespace VideoOS.DataCollector.Service
{
    public abstract class ThresholdRule : Entity, IRule
    {
        private float _warningThreshold;
        private float _warningThresholdBuffer;
        private float _criticalThreshold;
        private float _criticalThresholdBuffer;
        /// <summary>
        /// True means higher values are worse, so states are entered at or above a threshold; false
        /// reverses every comparison.
        /// </summary>
        private readonly bool _highIsCritical;
        private int _stateLatency;

        protected TimeSpan _timeWindow;

        /// <summary>
        /// SampleIfDue does nothing until UtcNow reaches this; the constructor, Refresh and the
        /// StateLatency setter set it to now so the next call samples at once.
        /// </summary>
        protected DateTime _nextSampleTime;
        protected IStateHandler _stateHandler;

        protected bool _isActive;
        protected int _dataCollectorId;
        protected RuleOptions _options;

        private enum Threshold
        {
            Critical,
            Warning
        }

        internal float WarningThreshold => _warningThreshold;
        internal float CriticalThreshold => _criticalThreshold;

        protected abstract Task<(bool, StateChange)> DoSample(ISamplerFactory samplerFactory, CancellationToken cancellationToken);

        protected ThresholdRule(int datacollectorId, CounterStateRuleConfiguration ruleConfiguration, bool isDefault, bool triggerPerValue,
            bool counterDirection, IStateHandlerFactory stateFactory, IOptions<RuleOptions> options)
        {
            _options = options.Value;
            _dataCollectorId = datacollectorId;
            RuleId = ruleConfiguration.CounterRuleId;
            CounterPath = ruleConfiguration.CounterPath;
            IsDefault = isDefault;

            _highIsCritical = counterDirection;
            _stateHandler = stateFactory.CreateStateHandler(triggerPerValue, this);

            Name = ruleConfiguration.Name;
            // StateLatency and both thresholds must be set before the buffers are computed,
            // because CalculateBuffer reads all three.
            _stateLatency = _options.StateChangeLatency;
            _warningThreshold = ruleConfiguration.WarningThreshold;
            _criticalThreshold = ruleConfiguration.CriticalThreshold;
            _warningThresholdBuffer = CalculateBuffer(Threshold.Warning);
            _criticalThresholdBuffer = CalculateBuffer(Threshold.Critical);

            _timeWindow = TimeSpan.FromSeconds(ruleConfiguration.TimeWindow);
            _nextSampleTime = DateTime.UtcNow;
            _isActive = true;
        }

        public int StateLatency
        {
            get => _stateLatency;
            set
            {
                // Only a real change recomputes the buffers, resets the state handler and
                // schedules an immediate sample; assigning the same value does nothing.
                if (value != _stateLatency)
                {
                    _stateLatency = value;
                    _warningThresholdBuffer = CalculateBuffer(Threshold.Warning);
                    _criticalThresholdBuffer = CalculateBuffer(Threshold.Critical);
                    _stateHandler.Reset();
                    _nextSampleTime = DateTime.UtcNow;
                }
            }
        }

        public string Name { get; set; }
        public bool IsDefault { get; set; }
        public TimeSpan TimeSpanNeeded => _timeWindow;
        public IStateHandler StateHandler => _stateHandler;
        public string RuleId { get; set; }
        public string CounterPath { get; set; }
        public bool IsActive => _isActive;

        public State GetState(ConcurrentQueue<CounterValue> values, State currentState)
        {
            if (!_isActive)
                return currentState;
            try
            {
                RemoveObsoleteValues(values);
                if (values.Count == 0)
                {
                    return State.Undefined;
                }

                // The state comes from the mean of all readings in the window, not the latest one;
                // for example, readings 80, 90 and 100 give 90.
                var counterSignal = values.Average(p => p.Value);

                if (IsCritical(counterSignal, currentState))
                {
                    return State.Critical;
                }

                if (IsWarning(counterSignal, currentState))
                {
                    return State.Warning;
                }

                return State.Normal;
            }
            catch (InvalidOperationException)
            {
                // Average and First throw InvalidOperationException on an empty sequence, which
                // can happen if the queue is emptied between the count check and the call; the
                // current state is kept in that case.
                return currentState;
            }
        }

        /// <summary>
        /// Replaces the values on the rule with the values from the configuration, but only if anything has changed
        /// </summary>
        /// <param name="ruleConfiguration">New values</param>
        /// <returns>True if refresh was necessary, or False if no refresh was needed</returns>
        public bool Refresh(CounterStateRuleConfiguration ruleConfiguration)
        {
            // Thresholds are compared with exact float equality and the window as a TimeSpan; the
            // name and counter path are not refreshed here.
            if (_warningThreshold != ruleConfiguration.WarningThreshold ||
                _criticalThreshold != ruleConfiguration.CriticalThreshold ||
                _timeWindow != TimeSpan.FromSeconds(ruleConfiguration.TimeWindow))
            {
                _warningThreshold = ruleConfiguration.WarningThreshold;
                _criticalThreshold = ruleConfiguration.CriticalThreshold;
                _warningThresholdBuffer = CalculateBuffer(Threshold.Warning);
                _criticalThresholdBuffer = CalculateBuffer(Threshold.Critical);
                _timeWindow = TimeSpan.FromSeconds(ruleConfiguration.TimeWindow);
                _stateHandler.Reset();
                _nextSampleTime = DateTime.UtcNow;

                return true;
            }

            return false;
        }

        public async Task SampleIfDue(ISamplerFactory samplerFactory, CancellationToken cancellationToken)
        {
            if (DateTime.UtcNow >= _nextSampleTime)
            {
                var (result, stateChange) = await DoSample(samplerFactory, cancellationToken);

                // Only a reported change with a non-null StateChange becomes an event, and the
                // state is sent as its integer enum value.
                if (result && stateChange != null)
                {
                    var stateChangeData = new StateChangeData((int)_dataCollectorId, RuleId, CounterPath, (int)stateChange.CounterState, stateChange.TriggerValue);

                    // Forward the state change to registered listeners
                    AddDomainEvent(new StateChangeEvent(stateChangeData));
                }
            }
        }

        /// <summary>
        /// Called to simulate recording server going offline. The function is 
        /// required in case of Nvidia GPU rule since we have to listen to 
        /// recording server events.
        /// </summary>
        public virtual void OnRecordingServerDown()
        {
        }

        /// <summary>
        /// Called to simulate recording server going online. The function is 
        /// required in case of Nvidia GPU rule since we have to listen to 
        /// recording server events.
        /// </summary>
        public virtual void OnRecordingServerUp()
        {
        }

        private bool IsCritical(float value, State currentState)
        {
            // A threshold of -1 or lower disables this check.
            if (_criticalThreshold > -1)
            {
                if (_highIsCritical)
                {
                    // Entering Critical needs the value at or above the threshold, but once
                    // Critical the rule stays there while the value is above threshold minus
                    // buffer. With threshold 90 and buffer 5, an average of 87 keeps Critical but
                    // does not enter it.
                    return ((value >= _criticalThreshold)
                        || ((currentState == State.Critical) && (value > _criticalThreshold - _criticalThresholdBuffer)));
                }

                // Mirror case for low-is-critical: the state is entered at or below the threshold
                // and kept while the value is below threshold plus buffer.
                return ((value <= _criticalThreshold)
                        || ((currentState == State.Critical) && (value < _criticalThreshold + _criticalThresholdBuffer)));
            }

            return false;
        }

        private bool IsWarning(float value, State currentState)
        {
            if (_warningThreshold > -1)
            {
                if (_highIsCritical)
                {
                    return ((value >= _warningThreshold)
                        || ((currentState == State.Warning) && (value > _warningThreshold - _warningThresholdBuffer)));
                }

                return ((value <= _warningThreshold)
                        || ((currentState == State.Warning) && (value < _warningThreshold + _warningThresholdBuffer)));
            }

            return false;
        }


        private void RemoveObsoleteValues(ConcurrentQueue<CounterValue> values)
        {
            // Removal stops at the first reading still inside the window, so any later reading
            // that is older than it is not checked.
            while (values.Count > 0 && values.First().Time < DateTime.UtcNow - _timeWindow)
            {
                values.TryDequeue(out _);
            }
        }

        private float CalculateBuffer(Threshold threshold)
        {
            // A latency of zero gives no buffer, so states switch exactly at the thresholds and a
            // division by zero is avoided.
            if (StateLatency == 0)
            {
                return 0f;
            }

            var criticalThreshold = _criticalThreshold > -1 ? _criticalThreshold : 0f;
            var warningThreshold = _warningThreshold > -1 ? _warningThreshold : 0f;

            // Equal thresholds leave no gap, so the buffer is the critical threshold divided by
            // the latency; 80 and 80 with latency 4 give 20.
            if (Math.Abs(criticalThreshold - warningThreshold) < 0.0001)
            {
                return criticalThreshold / StateLatency;
            }

            var edgeThreshold = threshold == Threshold.Warning ? warningThreshold : criticalThreshold;
            // Otherwise the buffer is the smaller of the gap between thresholds and the threshold
            // itself, divided by the latency. Warning 10 and critical 90 with latency 4 give 2.5
            // for warning (min of 80 and 10) and 20 for critical (min of 80 and 90).
            return Math.Min(Math.Abs(criticalThreshold - warningThreshold), edgeThreshold) / StateLatency;
        }
    }
}
