/*
 * Holds the editable state of one threshold row: an enabled flag, a time window kept within limits
 * looked up once for the rule type, and a slider view model that a factory builds from the same
 * threshold data. The time window has no local copy; it is read from and written to the threshold
 * data wrapper. Because of that, ResetToDefault only resets the wrapper, makes the slider view
 * model reload and raises the change notification.
 */
using System;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// One threshold's sliders (critical and warning) and its calculation buffer (time window).
    /// </summary>
    public interface IScaleThresholdSliderViewModel
    {
        IThresholdSliderViewModel ThresholdSliderViewModel { get; }

        bool Enabled { get; set; }

        /// <summary>
        /// The calculation buffer, kept within the rule type's limits.
        /// </summary>
        int TimeWindow { get; set; }

        UnitType TimeWindowUnitType { get; }

        void ResetToDefault();
    }

    public interface IScaleThresholdSliderViewModelFactory
    {
        ScaleThresholdSliderViewModel CreateViewModel(IThresholdDataWrapper vmoRuleConfiguration, IPerformanceStateRuleConfigurationHelper configurationHelper);
    }

    public class ScaleThresholdSliderViewModel : ViewModelBase, IScaleThresholdSliderViewModel
    {
        private readonly IThresholdDataWrapper _thresholdData;
        /// <summary>
        /// These limits for the rule type are fetched once in the constructor and stay fixed for
        /// the object's life; the TimeWindow setter clamps every value to them.
        /// </summary>
        private readonly int _timeWindowMin;
        private readonly int _timeWindowMax;
        private bool _enabled;

        public ScaleThresholdSliderViewModel(IThresholdDataWrapper vmoRuleConfiguration, IThresholdSliderViewModelFactory thresholdSliderViewModelFactory,
            IPerformanceStateRuleConfigurationHelper configurationHelper)
        {
            if (thresholdSliderViewModelFactory == null)
                throw new ArgumentNullException(nameof(thresholdSliderViewModelFactory));
            if (configurationHelper == null)
                throw new ArgumentNullException(nameof(configurationHelper));
            _thresholdData = vmoRuleConfiguration ?? throw new ArgumentNullException(nameof(vmoRuleConfiguration));

            // Throws ArgumentException for inconsistent thresholds; the callers show its message.
            ThresholdSliderViewModel = thresholdSliderViewModelFactory.CreateThresholdSliderViewModel(vmoRuleConfiguration, configurationHelper);
            TimeWindowUnitType = configurationHelper.LookupCalculationBufferUnitType(vmoRuleConfiguration.RuleType);
            _timeWindowMin = configurationHelper.LookupCalculationBufferMin(vmoRuleConfiguration.RuleType);
            _timeWindowMax = configurationHelper.LookupCalculationBufferMax(vmoRuleConfiguration.RuleType);
            // Enabled starts as the inverse of the data's Disabled flag.
            _enabled = !vmoRuleConfiguration.Disabled;
        }

        public IThresholdSliderViewModel ThresholdSliderViewModel { get; }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                OnPropertyChanged(nameof(Enabled));
            }
        }

        public int TimeWindow
        {
            get { return _thresholdData.TimeWindow; }
            set
            {
                // Clamps into the range [min, max]: with min 1 and max 60, a value of 0 stores 1,
                // 90 stores 60 and 30 is stored as is. The change is announced even when the
                // stored value stays the same.
                _thresholdData.TimeWindow = Math.Min(Math.Max(value, _timeWindowMin), _timeWindowMax);
                OnPropertyChanged(nameof(TimeWindow));
            }
        }

        public UnitType TimeWindowUnitType { get; }

        public void ResetToDefault()
        {
            _thresholdData.ResetToDefault();
            // The reload must follow the data reset so that the sliders pick up the default
            // values. TimeWindow needs only the notification, because its getter reads the data.
            ThresholdSliderViewModel.ReloadConfiguration();
            OnPropertyChanged(nameof(TimeWindow));
        }
    }
}
