using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Definition;


namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Controls a physical device.
    /// Is responsible for delivering the raw video/audio/metadata steams to the client.
    /// </summary>
    public class ICPAudioInputDeviceDriver : ICPMediaDeviceDriverBase, IMicrophone, IBrowseMedia
    {
        /// <summary>
        /// Create instance of device driver
        /// </summary>
        /// <param name="deviceId">The guid that identifies the device instance.</param>
        /// <param name="parent">The parent driver.</param>
        /// <param name="deviceDefinition">The definition object which contains all definitions for the device driver.</param>
        /// <param name="settingsXml">The settings for the device.</param>
        /// <param name="tag">The tag that may contain any custom defined data.</param>
        public ICPAudioInputDeviceDriver(Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
        }


        /// <summary>
        /// Used to get the Device Type of this instance.
        /// </summary>
        public override string DeviceType
        {
            // This string identifies the device kind to the base class and framework, so it must
            // match the device definition.
            get { return "AudioInput"; }
        }

        /// <summary>
        /// Gets the media browser.
        /// </summary>
        /// <param name="mediaDataType">media data types to browse.</param>
        /// <returns>Media browser to enable playback.</returns>
        public IDriverMediaStorageReader GetMediaBrowser(RequestMediaDataType[] mediaDataType)
        {
            // Hands out a new browser on every call; callers own the returned reader.
            return CreateMediaBrowser(mediaDataType);
        }

    }
}
