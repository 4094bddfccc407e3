using System;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// A rule source in the advanced threshold tree, with the rule's thresholds as its defaults and
    /// what saving it takes (create, update or delete).
    /// </summary>
    public interface IRuleSourceWrapper
    {
        RuleSource Data { get; }

        /// <summary>
        /// The source's own threshold, or the rule's where the source has none (-1).
        /// </summary>
        double CriticalThreshold { get; set; }

        double WarningThreshold { get; set; }

        int TimeWindow { get; set; }

        bool ToCreate { get; }

        bool ToUpdate { get; }

        bool ToDelete { get; }

        /// <summary>
        /// Drops the source's own thresholds, so that it follows the rule again.
        /// </summary>
        void ResetToDefault();
    }

    public class RuleSourceWrapper : IRuleSourceWrapper
    {
        private const double NoValue = -1;
        private readonly double _defaultCriticalThreshold;
        private readonly double _defaultWarningThreshold;
        private readonly int _defaultTimeWindow;

        /// <summary>
        /// A configurable source with no thresholds of its own and the rule's id, as the tree makes
        /// one for a camera that has none, is not on the server yet.
        /// </summary>
        private readonly bool _isNew;

        public RuleSourceWrapper(RuleSource data, double defaultCriticalThreshold, double defaultWarningThreshold, int defaultTimeWindow)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            _defaultCriticalThreshold = defaultCriticalThreshold;
            _defaultWarningThreshold = defaultWarningThreshold;
            _defaultTimeWindow = defaultTimeWindow;
            _isNew = data.Configurable && HasNoOwnValues && !string.IsNullOrEmpty(data.CounterRuleId);
        }

        public RuleSource Data { get; }

        private bool HasNoOwnValues => Data.CriticalThreshold.Equals(NoValue) && Data.WarningThreshold.Equals(NoValue) && Data.TimeWindow == (int)NoValue;

        public double CriticalThreshold
        {
            get { return Data.CriticalThreshold.Equals(NoValue) ? _defaultCriticalThreshold : Data.CriticalThreshold; }
            set { SetOwnValues(value, WarningThreshold, TimeWindow); }
        }

        public double WarningThreshold
        {
            get { return Data.WarningThreshold.Equals(NoValue) ? _defaultWarningThreshold : Data.WarningThreshold; }
            set { SetOwnValues(CriticalThreshold, value, TimeWindow); }
        }

        public int TimeWindow
        {
            get { return Data.TimeWindow == (int)NoValue ? _defaultTimeWindow : Data.TimeWindow; }
            set { SetOwnValues(CriticalThreshold, WarningThreshold, value); }
        }

        /// <summary>
        /// A source's thresholds are overridden together.
        /// </summary>
        private void SetOwnValues(double critical, double warning, int timeWindow)
        {
            Data.CriticalThreshold = critical;
            Data.WarningThreshold = warning;
            Data.TimeWindow = timeWindow;
        }

        public bool ToCreate => _isNew && Data.IsDirty;

        public bool ToUpdate => !_isNew && Data.IsDirty && !ToDelete;

        /// <summary>
        /// A camera's override (it names its rule) that is reset is removed from the server.
        /// </summary>
        public bool ToDelete => !_isNew && Data.IsDirty && HasNoOwnValues && !string.IsNullOrEmpty(Data.CounterRuleId);

        public void ResetToDefault()
        {
            if (Data.Configurable)
            {
                Data.CriticalThreshold = NoValue;
                Data.WarningThreshold = NoValue;
                Data.TimeWindow = (int)NoValue;
            }
        }
    }
}
