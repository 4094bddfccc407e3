/*
 * Describes one threshold row: a factory builds it from a single rule configuration, and the row
 * exposes its name, an enabled switch, an advanced-configuration switch, two commands and a slider
 * view model.
 */
using System.Windows.Input;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.WpfControls;

public interface IScaleThresholdViewModelFactory
{
    /// <summary>
    /// Returns the concrete ScaleThresholdViewModel class, not the interface.
    /// </summary>
    ScaleThresholdViewModel CreateScaleThresholdViewModel(PerformanceStateRuleConfiguration vmoRuleConfiguration,
        ManagementServer managementServer, System.Windows.Forms.ImageList imageList,
        IPerformanceStateRuleConfigurationHelper configurationHelper);
}

public interface IScaleThresholdViewModel
{
    ICommand AdvancedRuleConfigurationCommand { get; }
    ICommand RuleCommand { get; }
    string ThresholdName { get; set; }
    bool Enabled { get; set; }
    bool EnableAdvancedConfiguration { get; set; }
    ScaleThresholdSliderViewModel ScaleThresholdSliderViewModel { get; set; }
}
