/*
 * Creates scale threshold slider view models from threshold data and a configuration helper, one
 * per call.
 */
namespace VideoOS.Administration.WpfControls
{
    public class ScaleThresholdSliderViewModelFactory : IScaleThresholdSliderViewModelFactory
    {
        public ScaleThresholdSliderViewModel CreateViewModel(IThresholdDataWrapper vmoRuleConfiguration, IPerformanceStateRuleConfigurationHelper configurationHelper)
        {
            // Each call also passes in a new ThresholdSliderViewModelFactory.
            return new ScaleThresholdSliderViewModel(vmoRuleConfiguration, new ThresholdSliderViewModelFactory(), configurationHelper);
        }
    }
}
