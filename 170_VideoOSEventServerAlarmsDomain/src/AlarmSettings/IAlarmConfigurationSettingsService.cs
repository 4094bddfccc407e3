using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain.AlarmSettings
{
    /// <summary>
    /// Alarm configuration settings interface
    /// </summary>
    public interface IAlarmConfigurationSettingsService : IConfigurationSettingsService
    {
        /// <summary>
        /// Gets the alarm settings configuration
        /// </summary>
        AlarmSettingsConfig GetAlarmSettings();

        /// <summary>
        /// Retrieve general settings
        /// </summary>
        /// <returns></returns>
        GeneralSettings GetGeneralSettings();

        /// <summary>
        /// Updates general settings
        /// </summary>
        /// <param name="generalSettingsWeb"></param>
        /// <param name="userIds">The user ids for auditing.</param>
        void SetGeneralSettings(GeneralSettings generalSettingsWeb, IUser[] userIds);

        /// <summary>
        /// Restore user configurable general settings to factory default
        /// </summary>
        void ResetGeneralSettings();
    }
}
