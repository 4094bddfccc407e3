#region using statements

using VideoOS.Mobile.Portable.VideoChannel.Params;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Alarm list and alarm updates.
    /// </summary>
    public interface IAsyncAlarms
    {
        /// <summary>
        /// Method to get a list of alarms.
        /// </summary>
        /// <param name="getAlarmParams">Query parameters for which alarms to return.</param>
        /// <param name="onResponse">Method that will be called when result is available (optional).</param>
        /// <returns>IAsyncResult is returned that has a method to wait for completion.</returns>
        System.IAsyncResult GetAlarmList(GetAlarmParams getAlarmParams, OnResponse onResponse = null);

        /// <summary>
        /// Method to update the state or comments for an alarm.
        /// </summary>
        /// <param name="updateAlarmParams">Parameters containing the new state and/or comment for the alarm.</param>
        /// <param name="onResponse">Method that will be called when result is available (optional).</param>
        /// <returns>IAsyncResult is returned that has a method to wait for completion.</returns>
        System.IAsyncResult UpdateAlarm(UpdateAlarmParams updateAlarmParams, OnResponse onResponse = null);
    }
}
