using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{

    /// <summary>
    /// Interface for Alarms
    /// </summary>
    public interface ISyncAlarms
    {
        /// <summary>
        /// Gets the alarm list.
        /// </summary>
        GetAlarmListResponse GetAlarmList(VideoOS.Mobile.Portable.VideoChannel.Params.GetAlarmParams getAlarmParams, System.TimeSpan timeout);

        /// <summary>
        /// Update alarm information
        /// </summary>
        bool UpdateAlarm(VideoOS.Mobile.Portable.VideoChannel.Params.UpdateAlarmParams updateAlarmParams, System.TimeSpan timeout);
    }
}
