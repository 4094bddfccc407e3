using System;

namespace VideoOS.Common.Interfaces.Recorder
{
    /// <summary>
    /// Callback interface as part of App-aware security
    /// </summary>
    public interface IDataSecurityExtension
    {
        /// <summary>
        /// Call: at point in time when a connection has been succesfully established.
        /// </summary>
        void ConnectionEstablished();

        /// <summary>
        /// Call: at point in time when a connection being terminated.
        /// </summary>
        void ConnectionTerminated();

        /// <summary>
        /// Call: at point in time when about to start live-video (MJPEG, H265, H264)
        /// </summary>
        /// <param name="roleIds">for example VideoOS.ConfigurationAPI.Role.Id</param>
        /// <param name="time">Empty for 'Now', otherwise a point in time.</param>
        /// <returns>True if allowed, false if NOT allowed. A Fail-safe implementation shoudl return false.</returns>
        bool IsAllowedLive(Guid[] roleIds, DateTime time);

        /// <summary>
        /// Call: at point in time when a browse request has been accepted.
        /// </summary>
        /// <param name="roleIds">for example VideoOS.ConfigurationAPI.Role.Id</param>
        /// <param name="startTime">for browse/playback: start time for the browse request</param>
        /// <param name="stopTime">for browse/playback: end time for the browse request. Only indicated if in the future compared to current time.</param>
        /// <returns>True if allowed, false if NOT allowed. A Fail-safe implementation shoudl return false.</returns>
        bool IsAllowedBrowse(Guid[] roleIds, DateTime startTime, DateTime stopTime);
    }
}
