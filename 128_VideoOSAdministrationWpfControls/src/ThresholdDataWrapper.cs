using System;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// The threshold data of one system monitor rule, edited on the rule itself: each change is
    /// reported to the host, Save writes the rule and reads back what the server keeps, Undo drops
    /// the unsaved changes.
    /// </summary>
    public class ThresholdDataWrapper : IThresholdDataWrapper, IVmoUpdatable
    {
        private readonly PerformanceStateRuleConfiguration _vmoRuleConfiguration;
        private readonly Action _configurationChanged;
        private readonly IPerformanceStateRuleConfigurationHelper _configurationHelper;

        public ThresholdDataWrapper(PerformanceStateRuleConfiguration vmoRuleConfiguration, Action configurationChanged, IPerformanceStateRuleConfigurationHelper configurationHelper)
        {
            _vmoRuleConfiguration = vmoRuleConfiguration ?? throw new ArgumentNullException(nameof(vmoRuleConfiguration));
            _configurationChanged = configurationChanged;
            _configurationHelper = configurationHelper ?? throw new ArgumentNullException(nameof(configurationHelper));
        }

        public int RuleType => _vmoRuleConfiguration.RuleType;

        public bool Disabled
        {
            get { return _vmoRuleConfiguration.Disabled; }
            set { _vmoRuleConfiguration.Disabled = value; Changed(); }
        }

        public double CriticalThreshold
        {
            get { return _vmoRuleConfiguration.CriticalThreshold; }
            set { _vmoRuleConfiguration.CriticalThreshold = value; Changed(); }
        }

        public double WarningThreshold
        {
            get { return _vmoRuleConfiguration.WarningThreshold; }
            set { _vmoRuleConfiguration.WarningThreshold = value; Changed(); }
        }

        public int TimeWindow
        {
            get { return _vmoRuleConfiguration.TimeWindow; }
            set { _vmoRuleConfiguration.TimeWindow = value; Changed(); }
        }

        public int MinValue => 0;

        /// <summary>
        /// The rule's unit is the largest value its thresholds take.
        /// </summary>
        public long MaxValue => _vmoRuleConfiguration.Unit;

        public UnitType UnitType => _configurationHelper.LookupUnitType(_vmoRuleConfiguration);

        public bool MinMaxDirection => _vmoRuleConfiguration.Direction;

        /// <summary>
        /// The rule's stored values are its defaults here.
        /// </summary>
        public void ResetToDefault()
        {
            _vmoRuleConfiguration.Undo();
            Changed();
        }

        public bool IsDirty()
        {
            return _vmoRuleConfiguration.IsDirty;
        }

        public void Save()
        {
            _vmoRuleConfiguration.Update();
            _vmoRuleConfiguration.Refresh();
        }

        public void Undo()
        {
            _vmoRuleConfiguration.Undo();
        }

        private void Changed()
        {
            _configurationChanged?.Invoke();
        }
    }

    /// <summary>
    /// The threshold data of one rule source in the advanced dialog: its own thresholds, or the
    /// rule's where it has none; the rule gives the type, unit, limits and direction.
    /// </summary>
    public class ThresholdOverrideDataWrapper : IThresholdDataWrapper
    {
        private readonly IRuleSourceWrapper _ruleSource;

        public ThresholdOverrideDataWrapper(IRuleSourceWrapper ruleSource, int ruleType, UnitType unitType, int minValue, long maxValue, bool minMaxDirection)
        {
            _ruleSource = ruleSource ?? throw new ArgumentNullException(nameof(ruleSource));
            RuleType = ruleType;
            UnitType = unitType;
            MinValue = minValue;
            MaxValue = maxValue;
            MinMaxDirection = minMaxDirection;
        }

        public int RuleType { get; }

        /// <summary>
        /// A source is switched on and off with its rule.
        /// </summary>
        public bool Disabled { get; set; }

        public double CriticalThreshold
        {
            get { return _ruleSource.CriticalThreshold; }
            set { _ruleSource.CriticalThreshold = value; }
        }

        public double WarningThreshold
        {
            get { return _ruleSource.WarningThreshold; }
            set { _ruleSource.WarningThreshold = value; }
        }

        public int TimeWindow
        {
            get { return _ruleSource.TimeWindow; }
            set { _ruleSource.TimeWindow = value; }
        }

        public int MinValue { get; }

        public long MaxValue { get; }

        public UnitType UnitType { get; }

        public bool MinMaxDirection { get; }

        public void ResetToDefault()
        {
            _ruleSource.ResetToDefault();
        }
    }
}
