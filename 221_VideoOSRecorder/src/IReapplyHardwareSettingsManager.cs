/*
 * Declares how hardware-settings configuration diffgrams are applied, and how the reapply schedule
 * is set to a fire time or disabled.
 */
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Recorder
{
    internal interface IReapplyHardwareSettingsManager
    {
        void UpdateConfigurationFromDiffGram(ConfigurationDataSet configurationDataSetDiff);
    }

    internal interface IReapplyHardwareSettingsManagerProvider
    {
        void UpdatedReapplyHardwareSettingsSchedule(System.DateTime timeToFire);

        void DisableReapplyHardwareSettingsSchedule();
    }
}
