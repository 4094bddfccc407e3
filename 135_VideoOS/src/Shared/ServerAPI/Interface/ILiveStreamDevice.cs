using System;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Contains a device's Guid and an array of name/value pairs of settings
    /// that should be applied to the device for the duration of the live stream.
    /// Sending a LiveStreamDevice instance in 
    /// IServerCommandService.SetLiveStreamDevices creates or updates
    /// live stream settings for the device specified.
    /// </summary>
    public interface ILiveStreamDevice
    {
        /// <summary>
        /// The Guid of the device for which live stream settings should apply. 
        /// </summary>
        Guid DeviceID { get; set; }

        /// <summary>
        /// The settings to be applied to the device for the duration of the live stream.
        /// </summary>
        ILiveStreamSetting[] LiveStreamSettings { get; set; }
    }
}
