/*
 * Builds a new ThresholdSliderViewModel on each call, passing the threshold data wrapper and
 * configuration helper straight to its constructor.
 */
namespace VideoOS.Administration.WpfControls
{
    public class ThresholdSliderViewModelFactory : IThresholdSliderViewModelFactory
    {
        public IThresholdSliderViewModel CreateThresholdSliderViewModel(IThresholdDataWrapper vmoRuleConfiguration, IPerformanceStateRuleConfigurationHelper configurationHelper)
        {
            return new ThresholdSliderViewModel(vmoRuleConfiguration, configurationHelper);
        }

    }
}
