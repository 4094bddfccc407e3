using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Handle alarms
    /// </summary>
    public interface IAlarmsAsync
    {
        /// <summary>
        /// Get alarm list
        /// </summary>
        /// <param name="getAlarmParams">Parameters containing request to get alarms</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult GetAlarmList(GetAlarmParams getAlarmParams,
            OnResponse<GetAlarmListResponse> onSuccess = null,
            OnResponse<GetAlarmListResponse> onFail = null);

        /// <summary>
        /// Update alarm
        /// </summary>
        /// <param name="updateAlarmParams">Parameters containing alarms to update</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult UpdateAlarm(UpdateAlarmParams updateAlarmParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);

        /// <summary>
        /// Get alarm data
        /// </summary>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult GetAlarmDataSettings(
            OnResponse<GetAlarmDataSettingsResponse> onSuccess = null,
            OnResponse<GetAlarmDataSettingsResponse> onFail = null);

        /// <summary>
        /// Get user permissions
        /// </summary>
        /// <param name="permittedUsersParams">Parameters containing request for permitted users</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult GetPermittedUsers(PermittedUsersParams permittedUsersParams,
            OnResponse<GetPermittedUsersResponse> onSuccess = null,
            OnResponse<GetPermittedUsersResponse> onFail = null);

        /// <summary>
        /// Acknowledge alarm
        /// </summary>
        /// <param name="acknowledgeAlarmParams">Parameters containing alarm to acknowledge</param>
        /// <param name="onSuccess">Called if request successful</param>
        /// <param name="onFail">Called if request failed</param>
        /// <returns>Async result</returns>
        IAsyncResult AcknowledgeAlarm(AcknowledgeAlarmParams acknowledgeAlarmParams,
            OnResponse<BaseCommandResponse> onSuccess = null,
            OnResponse<BaseCommandResponse> onFail = null);
    }
}
