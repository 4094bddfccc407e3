/*
 * Builds the multiple-threshold view model for one tab per rule source kind: camera, disk, server
 * or storage. Every method takes the same inputs: a performance-state rule configuration
 * collection, the management server, a factory for single-scale threshold view models, a Windows
 * Forms image list and a configuration helper.
 */
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.WpfControls;

public interface IThresholdTabViewModelFactory
{
    /// <summary>
    /// The server, image list and helper are the same further arguments that
    /// IScaleThresholdViewModelFactory.CreateScaleThresholdViewModel takes alongside each single
    /// configuration.
    /// </summary>
    IMultipleThresholdViewModel CreateCameraThresholdViewModel(
        PerformanceStateRuleConfigurationCollection vmoRuleConfiguration, ManagementServer managementServer,
        IScaleThresholdViewModelFactory scaleThresholdViewModelFactory, System.Windows.Forms.ImageList imageList,
        IPerformanceStateRuleConfigurationHelper configurationHelper);

    IMultipleThresholdViewModel CreateDiskThresholdViewModel(
        PerformanceStateRuleConfigurationCollection vmoRuleConfiguration, ManagementServer managementServer,
        IScaleThresholdViewModelFactory scaleThresholdViewModelFactory, System.Windows.Forms.ImageList imageList,
        IPerformanceStateRuleConfigurationHelper configurationHelper);

    IMultipleThresholdViewModel CreateServerThresholdViewModel(
        PerformanceStateRuleConfigurationCollection vmoRuleConfiguration, ManagementServer managementServer,
        IScaleThresholdViewModelFactory scaleThresholdViewModelFactory, System.Windows.Forms.ImageList imageList,
        IPerformanceStateRuleConfigurationHelper configurationHelper);

    IMultipleThresholdViewModel CreateStorageThresholdViewModel(
        PerformanceStateRuleConfigurationCollection vmoRuleConfiguration, ManagementServer managementServer,
        IScaleThresholdViewModelFactory scaleThresholdViewModelFactory, System.Windows.Forms.ImageList imageList,
        IPerformanceStateRuleConfigurationHelper configurationHelper);
}
