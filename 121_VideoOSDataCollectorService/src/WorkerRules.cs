using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    internal static class MultiRuleFactory
    {
        internal const string DiskFreeSpace = "47B9163F-D9EB-43B4-BB3F-4BCCA591D5F4";
        internal const string DatabaseAvailableState = "E8240A18-9A93-424D-B45C-E83DCDD99EB5";
        internal const string ArchiveAvailableState = "D128E0E8-57E5-481E-8936-74423687CA82";
        public static Dictionary<string, MultiCounterRule> CreateMultiRules(IStateChangeSender sender)
        {
            // Keys ignore case, so a rule id given in any casing finds its rule.
            return new Dictionary<string, MultiCounterRule>(StringComparer.OrdinalIgnoreCase)
            {
                {MultiRuleFactory.DiskFreeSpace, new MultiCounterRule("\\VideoOS Recording Server Database Disk",sender,DiskFreeSpace)},
                {MultiRuleFactory.DatabaseAvailableState, new MultiCounterRule("\\VideoOS Recording Server Storage Database",sender,DatabaseAvailableState)},
                {MultiRuleFactory.ArchiveAvailableState, new MultiCounterRule("\\VideoOS Recording Server Storage Archive",sender,ArchiveAvailableState)}
            };
        }
    }

    /// <summary>
    /// Combines the states of several instances of one performance counter into one state for the
    /// rule, sent through the given sender.
    /// </summary>
    internal class MultiCounterRule : IRuleBase, IStateChangeSender
    {
        private readonly IStateChangeSender _stateChangeSender;
        // If a counter instance is removed, use the remaining one.
        private readonly Dictionary<string, CounterStateHelper> _registeredCounters;
        private CounterState? _lastReportedState;
        private bool _allRegistered;

        /// <summary>
        /// Creates a rule that all instances of a performance counter must be registered to become activated.
        /// </summary>
        /// <param name="counterPath">The path to the performance counter.</param>
        /// <param name="stateChangerSender">The object that called the rule to send its state.</param>
        /// <param name="ruleId">The id of this rule.</param>
        public MultiCounterRule(string counterPath, IStateChangeSender stateChangerSender, string ruleId)
            : this(counterPath, stateChangerSender, ruleId, new Dictionary<string, CounterStateHelper>(StringComparer.OrdinalIgnoreCase))
        {

        }

        /// <summary>
        /// The given dictionary is used as is, not copied, so whoever passes it shares the
        /// registered instances with this rule.
        /// </summary>
        internal MultiCounterRule(string counterPath, IStateChangeSender stateChangerSender, string ruleId, Dictionary<string, CounterStateHelper> registeredCounters)
        {
            if (counterPath == null)
                throw new ArgumentNullException("counterPath");
            if (stateChangerSender == null)
                throw new ArgumentNullException("stateChangerSender");
            if (ruleId == null)
                throw new ArgumentNullException("ruleId");

            _stateChangeSender = stateChangerSender;
            CounterPath = counterPath;
            RuleId = ruleId;
            _registeredCounters = registeredCounters;
        }

        /// <summary>
        /// The path to the performance counter.
        /// </summary>
        public string CounterPath { get; set; }

        /// <summary>
        /// The id of this rule.
        /// </summary>
        public string RuleId { get; set; }

        /// <summary>
        /// Updates a state of a counter instance.
        /// </summary>
        /// <param name="rule">The Rule notifying its state.</param>
        /// <param name="state">The state change notification.</param>
        public void AddStateChanged(IRuleBase rule, StateChange state)
        {
            if (rule == null)
                throw new ArgumentNullException("rule");
            if (state == null)
                throw new ArgumentNullException("state");

            CounterStateHelper foundCounter = null;
            // Lookup uses the reporting rule's CounterPath as the key, so an instance must be
            // registered under that same path, ignoring case, or its state is dropped with only a
            // log entry.
            if (!_registeredCounters.TryGetValue(rule.CounterPath, out foundCounter))
            {
                string errorMessage = string.Format(CultureInfo.InvariantCulture, "Counter not registered on rule: Counter: {0}", rule.CounterPath);
                DataCollectorEngine.Logger.LogError(errorMessage);
                return;
            }
            foundCounter.State = state.CounterState;
            foundCounter.TriggerValue = state.TriggerValue;
            foundCounter.IsReported = true;

            // When all counters are registered, start sending changes.
            if (!_allRegistered)
            {
                // Reporting stays off until every registered instance has reported once; an
                // unreported instance still holds its default Ok state, which could hide a worse
                // real state.
                if (!_registeredCounters.Any(c => !c.Value.IsReported))
                    _allRegistered = true;
            }
            SendChangedState();
        }

        private void SendChangedState()
        {
            if (_stateChangeSender != null && _allRegistered)
            {
                StateChange maxState = GetMaxState();
                if (maxState != null)
                {
                    // Only report state if changed
                    if (maxState.CounterState != _lastReportedState)
                    {
                        // A new StateChange is sent with this rule as the source, so the receiver
                        // sees the rule and not the single instance.
                        _stateChangeSender.AddStateChanged(this, new StateChange(maxState.CounterState, maxState.TriggerValue));
                        _lastReportedState = maxState.CounterState;
                    }
                }
            }
        }

        private StateChange GetMaxState()
        {
            // With no instances left there is nothing to combine and nothing is reported, so
            // _lastReportedState keeps its old value.
            if (_registeredCounters.Count() == 0)
                return null;

            CounterStateHelper highestState = null;
            foreach (KeyValuePair<string, CounterStateHelper> state in _registeredCounters)
            {
                if (highestState == null)
                    highestState = state.Value;
                else if (state.Value.State > highestState.State)
                    highestState = state.Value;
            }
            return new StateChange(highestState.State, highestState.TriggerValue);
        }

        /// <summary>
        /// Tells the rule, that a performance counter instance is to be expected.
        /// </summary>
        /// <param name="performanceCounterInstancePath">The path to the performance counter instance.</param>
        public void RegisterPerformanceCounterInstance(string performanceCounterInstancePath)
        {
            if (performanceCounterInstancePath == null)
                throw new ArgumentNullException("performanceCounterInstancePath");

            // Registering again under an existing path replaces that entry with a fresh unreported
            // Ok one, and clearing _allRegistered holds back reports until the new instance also
            // reports.
            _registeredCounters[performanceCounterInstancePath] = new CounterStateHelper(performanceCounterInstancePath, CounterState.Ok, false);
            _allRegistered = false;
        }

        /// <summary>
        /// Removes a performance counter instance from this rule.
        /// </summary>
        /// <param name="performanceCounterInstancePath">The path to the performance counter instance.</param>
        public void UnRegisterPerformanceCounterInstance(string performanceCounterInstancePath)
        {
            if (performanceCounterInstancePath == null)
                throw new ArgumentNullException("performanceCounterInstancePath");

            // When an instance is removed the state is computed from remaining instances
            if (_registeredCounters.Remove(performanceCounterInstancePath))
                SendChangedState();
        }

        /// <summary>
        /// Reset the state. Clears all registered instances and start collect new state for new instances.
        /// </summary>
        public void ResetState()
        {
            _allRegistered = false;
            // Clearing the last reported state makes the first combined state after the reset
            // always be sent, even if it equals the state sent before.
            _lastReportedState = null;
            _registeredCounters.Clear();
        }

        /// <summary>
        /// This rule only receives instance states through AddStateChanged; the send methods are
        /// not supported on it.
        /// </summary>
        public bool SendStateChanged(CounterStateChangeData data)
        {
            throw new NotSupportedException();
        }

        public bool SendDeleteState(CounterStateChangeData data)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Holds the latest state of one counter instance; IsReported tells whether that instance
        /// has reported since it was registered.
        /// </summary>
        internal class CounterStateHelper
        {
            internal bool IsReported { get; set; }
            internal string CounterPath { get; private set; }
            internal CounterState State { get; set; }
            internal float TriggerValue { get; set; }

            public CounterStateHelper(string counterPath, CounterState state, bool isReported)
            {
                IsReported = isReported;
                CounterPath = counterPath;
                State = state;
                TriggerValue = 0;
            }
        }
    }
}
