using System;
using VideoOS.Administration.WpfControls.SystemMonitorEventThresholds;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// The threshold slider view model.
    /// The class provide all the data required to be set or presented in the GUI
    /// Threshold values in class are inside boundaries and converted to requested units
    /// </summary>
    public class ThresholdSliderViewModel : ViewModelBase, IThresholdSliderViewModel
    {
        /// <summary>
        /// Stored threshold and max values stay in the stored unit; the slider properties divide by
        /// _scaleValueDivider on read and multiply on write.
        /// </summary>
        private IThresholdDataWrapper _vmoRuleConfiguration;
        private long _scale;
        private float _scaleValueDivider;

        /// <summary>
        /// creates the view model.
        /// Initializes internal state to the configuration data presented in <see cref="IThresholdDataWrapper"/>
        /// </summary>
        /// <param name="vmoRuleConfiguration">
        /// The class providing all configurations. 
        /// This class contain configuration data which fall out of the scope for the view
        /// e.g. other threshold units configured.
        /// </param>
        /// <param name="configurationHelper">Helper class able to provide informarmation about 
        /// configuration of the system monitor rule e.g. if the rule is Max or Min based.
        /// </param>
        public ThresholdSliderViewModel(IThresholdDataWrapper vmoRuleConfiguration, IPerformanceStateRuleConfigurationHelper configurationHelper)
        {
            if (vmoRuleConfiguration == null)
                throw new ArgumentNullException("vmoRuleConfiguration");

            // This check reads the configuration, so it must come after the null check above.
            // Inconsistent thresholds are rejected at construction rather than shown.
            if (!ValidateValues(vmoRuleConfiguration))
                throw new ArgumentException("Threshold values are not consistent");

            if (configurationHelper == null)
                throw new ArgumentNullException("configurationHelper");


            //setting configurations and initial parameters
            _vmoRuleConfiguration = vmoRuleConfiguration;
            _scale = vmoRuleConfiguration.MaxValue;
            // Picks a display unit suited to the maximum value; only that unit is kept from the
            // result.
            var convertedConfiguration = ThresholdValueConverter.ConvertValues(_scale, vmoRuleConfiguration.UnitType, 3);
            UnitType = convertedConfiguration.UnitType;
            // Factor from the stored unit to the chosen display unit, reused by every getter and
            // setter below.
            _scaleValueDivider = ThresholdValueConverter.GetDividerFromType(vmoRuleConfiguration.UnitType, UnitType);
            // The cast truncates. With a divider of 1000, a MaxValue of 2500 gives a scale of 2,
            // not 2.5.
            _scale = (long)(_scale / _scaleValueDivider);

            DownUp = configurationHelper.LookupThresholdDirection(vmoRuleConfiguration.RuleType);

            //determining what threshold is above other according to configuration
            if ((vmoRuleConfiguration.MinMaxDirection && DownUp) || (!vmoRuleConfiguration.MinMaxDirection && !DownUp))
            {
                TopValueDisplayName = SystemMonitorEventThresholdsResources.ThresholdCritial;
                BottomValueDisplayName = SystemMonitorEventThresholdsResources.ThresholdWarning;
                TopValueThresholdLevel = ThresholdLevel.Critical;
                BottomValueThresholdLevel = ThresholdLevel.Warning;
            }
            else
            {
                TopValueDisplayName = SystemMonitorEventThresholdsResources.ThresholdWarning;
                BottomValueDisplayName = SystemMonitorEventThresholdsResources.ThresholdCritial;
                TopValueThresholdLevel = ThresholdLevel.Warning;
                BottomValueThresholdLevel = ThresholdLevel.Critical;
            }
        }

        /// <summary>
        /// Inverse the threshold directions
        /// </summary>
        public bool DownUp { get; set; }

        /// <summary>
        /// Get the display name for the top value
        /// </summary>
        public string TopValueDisplayName { get; set; }

        /// <summary>
        /// Get the display name for the bottom value
        /// </summary>
        public string BottomValueDisplayName { get; set; }

        /// <summary>
        /// Threshold level for the top value
        /// </summary>
        public ThresholdLevel TopValueThresholdLevel { get; set; }

        /// <summary>
        /// Threshold level for the bottom value
        /// </summary>
        public ThresholdLevel BottomValueThresholdLevel { get; set; }

        /// <summary>
        /// the slider field connected to the top value
        /// </summary>
        public float TopValue
        {
            get
            {
                // When the test holds, the top value is the critical threshold and the bottom
                // value is the warning threshold; otherwise they swap.
                if ((_vmoRuleConfiguration.MinMaxDirection && DownUp) || (!_vmoRuleConfiguration.MinMaxDirection && !DownUp))
                    return (float)ThresholdValueConverter.ValueRounding(_vmoRuleConfiguration.CriticalThreshold / _scaleValueDivider);
                return (float)ThresholdValueConverter.ValueRounding(_vmoRuleConfiguration.WarningThreshold / _scaleValueDivider);
            }
            set
            {
                if ((_vmoRuleConfiguration.MinMaxDirection && DownUp) || (!_vmoRuleConfiguration.MinMaxDirection && !DownUp))
                {
                    //min direction
                    float newValue = value * _scaleValueDivider;
                    // The candidate is checked against the current other threshold and MaxValue in
                    // stored units. A rejected value leaves the configuration unchanged and raises
                    // no notification.
                    if (ValidateValues(newValue, _vmoRuleConfiguration.WarningThreshold, _vmoRuleConfiguration.MaxValue, _vmoRuleConfiguration.MinMaxDirection))
                    {
                        _vmoRuleConfiguration.CriticalThreshold = newValue;
                        OnPropertyChanged("TopValue");
                    }
                }
                else
                {
                    //max direction
                    float newValue = value * _scaleValueDivider;
                    if (ValidateValues(_vmoRuleConfiguration.CriticalThreshold, newValue, _vmoRuleConfiguration.MaxValue, _vmoRuleConfiguration.MinMaxDirection))
                    {
                        _vmoRuleConfiguration.WarningThreshold = newValue;
                        OnPropertyChanged("TopValue");
                    }
                }
            }
        }


        /// <summary>
        /// the slider field connected to the bottom value
        /// </summary>
        public float BottomValue
        {
            get
            {
                if ((_vmoRuleConfiguration.MinMaxDirection && DownUp) || (!_vmoRuleConfiguration.MinMaxDirection && !DownUp))
                    return (float)ThresholdValueConverter.ValueRounding(_vmoRuleConfiguration.WarningThreshold / _scaleValueDivider);
                return (float)ThresholdValueConverter.ValueRounding(_vmoRuleConfiguration.CriticalThreshold / _scaleValueDivider);
            }

            set
            {
                if ((_vmoRuleConfiguration.MinMaxDirection && DownUp) || (!_vmoRuleConfiguration.MinMaxDirection && !DownUp))
                {
                    //min direction
                    float newValue = value * _scaleValueDivider;
                    // Same rule as TopValue: an invalid value is dropped silently.
                    if (ValidateValues(_vmoRuleConfiguration.CriticalThreshold, newValue, _vmoRuleConfiguration.MaxValue, _vmoRuleConfiguration.MinMaxDirection))
                    {
                        _vmoRuleConfiguration.WarningThreshold = value * _scaleValueDivider;
                        OnPropertyChanged("BottomValue");
                    }
                }
                else
                {
                    //max direction
                    float newValue = value * _scaleValueDivider;
                    if (ValidateValues(newValue, _vmoRuleConfiguration.WarningThreshold, _vmoRuleConfiguration.MaxValue, _vmoRuleConfiguration.MinMaxDirection))
                    {
                        _vmoRuleConfiguration.CriticalThreshold = value * _scaleValueDivider;
                        OnPropertyChanged("BottomValue");
                    }
                }
            }
        }

        /// <summary>
        /// returns the current slider scale
        /// <see cref="ThresholdValueConverter"/>
        /// </summary>
        public UnitType UnitType { get; set; }

        /// <summary>
        /// returns the current maximum value as in system settings
        /// </summary>
        public long Scale
        {
            get { return _scale; }
            // Only the stored scale changes; the divider and unit type stay the same.
            set { _scale = value; }
        }

        /// <summary>
        /// effectuate changes to threshold value
        /// </summary>
        public void ReloadConfiguration()
        {
            // Lets bindings re-read both values after the configuration was changed from outside
            // this view model.
            OnPropertyChanged("TopValue");
            OnPropertyChanged("BottomValue");
        }

        #region private static methods

        private static bool ValidateValues(IThresholdDataWrapper data)
        {
            return ValidateValues(data.CriticalThreshold, data.WarningThreshold, data.MaxValue, data.MinMaxDirection);
        }

        /// <summary>
        /// With direction true, warning &lt;= critical &lt;= max and warning &gt;= -1; otherwise
        /// critical &lt;= warning &lt;= max and critical &gt;= -1. Equal thresholds pass. -1 is the
        /// lowest accepted value.
        /// </summary>
        private static bool ValidateValues(double critical, double warning, double max, bool direction)
        {
            // constant expression check used only for negative numbers
            if (direction)
            {
                if (critical < warning || critical > max || warning < (double)-1)
                    return false;
            }
            else
            {
                if (warning < critical || warning > max || critical < (double)-1)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Divider used to convert stored threshold values to the displayed unit
        /// </summary>
        public float ValueDivider
        {
            get
            {
                return _scaleValueDivider;
            }
            set
            {
                // Changing the divider changes TopValue and BottomValue but raises no
                // notification; call ReloadConfiguration afterwards.
                _scaleValueDivider = value;
            }
        }

        #endregion
    }
}
