using System;

namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Base interface for restricted live media.
    /// </summary>
    public interface IRestrictedMediaLive
    {
        /// <summary>
        /// DeviceId of device that this live restricted media originates from.
        /// </summary>
        Guid DeviceId { get; set; }

        /// <summary>
        /// Username of user that has put device in Restricted Media mode.
        /// </summary>
        string UserName { get; set; }

        /// <summary>
        /// Date and time of when operation was last modified.
        /// </summary>
        DateTime LastModified { get; set; }

        /// <summary>
        /// Date and time of when device was put in restricted media mode.
        /// </summary>
        DateTime StartTime { get; set; }
    }
}
