using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Handle alarms
    /// </summary>
    public interface IAlarmsSync
    {
        /// <summary>
        /// Get alarm list
        /// </summary>
        /// <param name="getAlarmParams">Parameters containing request to get alarms</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing alarm data</returns>
        GetAlarmListResponse GetAlarmList(GetAlarmParams getAlarmParams, TimeSpan timeout);

        /// <summary>
        /// Update alarm
        /// </summary>
        /// <param name="updateAlarmParams">Parameters containing alarms to update</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status of update alarm request</returns>
        BaseCommandResponse UpdateAlarm(UpdateAlarmParams updateAlarmParams, TimeSpan timeout);

        /// <summary>
        ///  Get alarm data
        /// </summary>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing alarm data settings</returns>
        GetAlarmDataSettingsResponse GetAlarmDataSettings(TimeSpan timeout);

        /// <summary>
        /// Get user permissions
        /// </summary>
        /// <param name="permittedUsersParams">Parameters containing request for permitted users</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing Permitted user data</returns>
        BaseCommandResponse GetPermittedUsers(PermittedUsersParams permittedUsersParams, TimeSpan timeout);

        /// <summary>
        /// Acknowledge alarm
        /// </summary>
        /// <param name="acknowledgeAlarmParams">Parameters containing alarm to acknowledge</param>
        /// <param name="timeout">Request timeout</param>
        /// <returns>Async request identifier and server response containing status for acknowledge alarm request</returns>
        BaseCommandResponse AcknowledgeAlarm(AcknowledgeAlarmParams acknowledgeAlarmParams, TimeSpan timeout);
    }
}
