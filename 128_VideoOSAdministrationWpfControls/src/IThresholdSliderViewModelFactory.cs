namespace VideoOS.Administration.WpfControls;

/// <summary>
/// Creates view models for the ThresholdSlider WPF control.
/// </summary>
public interface IThresholdSliderViewModelFactory
{
    /// <summary>
    /// Builds a slider view model from one rule's threshold data and a configuration helper.
    /// </summary>
    IThresholdSliderViewModel CreateThresholdSliderViewModel(IThresholdDataWrapper vmoRuleConfiguration,
        IPerformanceStateRuleConfigurationHelper configurationHelper);
}
