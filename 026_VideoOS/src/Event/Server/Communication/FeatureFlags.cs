/*
 * Answers which product features are enabled by checking a set that starts empty and is replaced
 * as a whole by ResetAndInit. Each Is...Enabled property is a membership test, and the combined
 * alarms check is true when either alarm flag is present.
 */
using System.Collections.Generic;
using VideoOS.Event.Server.Communication.Data;

namespace VideoOS.Event.Server.Communication
{
    internal class FeatureFlags : IFeatureFlags
    {
        private HashSet<Feature> _features;

        public FeatureFlags()
        {
            _features = new HashSet<Feature>();
        }

        private bool IsFeatureEnabled(Feature feature)
        {
            return _features.Contains(feature);
        }

        internal void ResetAndInit(IEnumerable<Feature> features)
        {
            // Assigns a new set instead of clearing the old one, so a property read during the
            // swap sees either the full old set or the full new one; duplicates in the input
            // collapse into one entry.
            _features = new HashSet<Feature>(features);
        }

        public bool IsAlarmsSystemFeatureEnabled => IsFeatureEnabled(Feature.AlarmSystem);
        public bool IsAlarmsPluginFeatureEnabled => IsFeatureEnabled(Feature.AlarmPlugIn);
        public bool IsAlarmsFeatureEnabled => IsAlarmsSystemFeatureEnabled || IsAlarmsPluginFeatureEnabled;
        public bool IsMapsFeatureEnabled => IsFeatureEnabled(Feature.Map);

        public bool IsAccessControlFeatureEnabled => IsFeatureEnabled(Feature.AccessControl);

        public bool IsTransactFeatureEnabled => IsFeatureEnabled(Feature.Transact);

        public bool IsRulesFeatureEnabled => IsFeatureEnabled(Feature.XpcoRuleEngine);
    }
}
