/*
 * Turns a collection of performance-state rule configurations into one tab view model for each of
 * four source types: camera, disk, server and storage. Each public method passes its source type
 * and tab-name resource to the shared Create. Create keeps the rules of that source type whose
 * rule type is a performance-state rule, asks the scale threshold factory for one row per rule and
 * wraps the rows under a formatted title. The scale threshold factory holds the host's dialog
 * actions and hands them to every row it creates, together with a fresh slider view model factory.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Administration.WpfControls.SystemMonitorEventThresholds;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// Builds each tab from the rules of its source type that the user configures, one threshold row
    /// a rule, in the collection's order.
    /// </summary>
    public class ThresholdTabViewModelFactory : IThresholdTabViewModelFactory
    {
        /// <summary>
        /// vmoRuleConfiguration is the whole rule collection, not just the camera rules. Create
        /// does the filtering, so the same collection can be passed to all four methods.
        /// </summary>
        public IMultipleThresholdViewModel CreateCameraThresholdViewModel(PerformanceStateRuleConfigurationCollection vmoRuleConfiguration, ManagementServer managementServer,
            IScaleThresholdViewModelFactory scaleThresholdViewModelFactory, ImageList imageList, IPerformanceStateRuleConfigurationHelper configurationHelper)
        {
            return Create(SourceType.Camera, SystemMonitorEventThresholdsResources.TabCameraName, vmoRuleConfiguration, managementServer, scaleThresholdViewModelFactory, imageList, configurationHelper);
        }

        public IMultipleThresholdViewModel CreateDiskThresholdViewModel(PerformanceStateRuleConfigurationCollection vmoRuleConfiguration, ManagementServer managementServer,
            IScaleThresholdViewModelFactory scaleThresholdViewModelFactory, ImageList imageList, IPerformanceStateRuleConfigurationHelper configurationHelper)
        {
            return Create(SourceType.Disk, SystemMonitorEventThresholdsResources.TabDiskName, vmoRuleConfiguration, managementServer, scaleThresholdViewModelFactory, imageList, configurationHelper);
        }

        public IMultipleThresholdViewModel CreateServerThresholdViewModel(PerformanceStateRuleConfigurationCollection vmoRuleConfiguration, ManagementServer managementServer,
            IScaleThresholdViewModelFactory scaleThresholdViewModelFactory, ImageList imageList, IPerformanceStateRuleConfigurationHelper configurationHelper)
        {
            return Create(SourceType.Server, SystemMonitorEventThresholdsResources.TabServerName, vmoRuleConfiguration, managementServer, scaleThresholdViewModelFactory, imageList, configurationHelper);
        }

        public IMultipleThresholdViewModel CreateStorageThresholdViewModel(PerformanceStateRuleConfigurationCollection vmoRuleConfiguration, ManagementServer managementServer,
            IScaleThresholdViewModelFactory scaleThresholdViewModelFactory, ImageList imageList, IPerformanceStateRuleConfigurationHelper configurationHelper)
        {
            return Create(SourceType.Storage, SystemMonitorEventThresholdsResources.TabStorage, vmoRuleConfiguration, managementServer, scaleThresholdViewModelFactory, imageList, configurationHelper);
        }

        private static IMultipleThresholdViewModel Create(SourceType sourceType, string tabName, PerformanceStateRuleConfigurationCollection vmoRuleConfiguration, ManagementServer managementServer,
            IScaleThresholdViewModelFactory scaleThresholdViewModelFactory, ImageList imageList, IPerformanceStateRuleConfigurationHelper configurationHelper)
        {
            // A rule gets a row only if it passes both filters; a rule of another source type, or
            // one whose rule type is not a performance-state rule, is dropped. ToList runs the
            // query at once, so every row exists before the tab is built. If creating any row
            // throws, this method returns no tab. If no rule matches, the tab is created with no
            // rows.
            var thresholds = vmoRuleConfiguration
                .Where(rule => SystemThresholdCommon.IsPerformanceStateRuleConfigurations(rule.RuleType) && configurationHelper.LookupSourceType(rule) == sourceType)
                .Select(rule => scaleThresholdViewModelFactory.CreateScaleThresholdViewModel(rule, managementServer, imageList, configurationHelper))
                .ToList();
            // The tab names take the word for what the tab holds ("Camera {0}").
            return new MultipleThresholdViewModel(string.Format(CultureInfo.CurrentCulture, tabName, SystemMonitorEventThresholdsResources.Thresholds), thresholds);
        }
    }

    /// <summary>
    /// Creates the threshold rows with the host's dialog actions.
    /// </summary>
    public class ScaleThresholdViewModelFactory : IScaleThresholdViewModelFactory
    {
        private readonly UI.Common.WPF.Dashboard.Interfaces.IDialogActions _dialogActions;

        public ScaleThresholdViewModelFactory(UI.Common.WPF.Dashboard.Interfaces.IDialogActions dialogActions)
        {
            // This one dialog actions object is shared by every row the factory creates.
            _dialogActions = dialogActions;
        }

        public ScaleThresholdViewModel CreateScaleThresholdViewModel(PerformanceStateRuleConfiguration vmoRuleConfiguration, ManagementServer managementServer,
            ImageList imageList, IPerformanceStateRuleConfigurationHelper configurationHelper)
        {
            // Each row gets its own new ScaleThresholdSliderViewModelFactory; managementServer,
            // imageList and configurationHelper pass through unchanged.
            return new ScaleThresholdViewModel(vmoRuleConfiguration, managementServer, imageList, _dialogActions, new ScaleThresholdSliderViewModelFactory(), configurationHelper);
        }
    }
}
