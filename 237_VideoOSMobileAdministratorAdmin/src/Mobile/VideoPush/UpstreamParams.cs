/*
 * Holds the settings for one upstream video channel: port, MAC, user name, configuration ID and
 * bound camera, with the camera's display name kept in step with its ID. A new instance gets a
 * fresh MAC and configuration ID and no camera. InitFromSettings overwrites these from a
 * per-channel settings dictionary, and SaveToItem writes the same five values back under per-index
 * keys. Setting CameraId resolves the camera's name through the platform configuration.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.VideoPush
{
    public class UpstreamParams
    {
        public ushort Port { get; set; }

        public string MAC { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// Not loaded or saved here; UpstreamParamsList numbers it from 1 in list order.
        /// </summary>
        public int ChannelIdx { get; set; }

        public Guid ConfigurationId { get; set; }

        private string _cameraName;
        public string CameraName
        {
            get => _cameraName;
            set => _cameraName = value;
        }

        private Guid _cameraId;
        public Guid CameraId
        {
            get => _cameraId;
            set
            {
                // The ID is stored before the name lookup because GetCameraName resets it to
                // Guid.Empty when the lookup throws. After setting an unknown ID, CameraId
                // therefore reads Guid.Empty and the name is the placeholder.
                _cameraId = value;
                _cameraName = GetCameraName(_cameraId);
            }
        }

        public UpstreamParams()
        {
            MAC = PhysicalAddressHelper.NewPhysicalAddress().ToString();
            // The field is set directly, so the name lookup in the setter is skipped.
            _cameraId = Guid.Empty;
            ConfigurationId = Guid.NewGuid();
            var guid = Definitions.UnsetValue;
            UserName = guid.ToString();
            _cameraName = Resources.UpstreamUserControl_GetDefaultCellValue_NoCameraIdentified;
        }

        public bool InitFromSettings(Dictionary<string, string> settings, int index)
        {
            var update = false;

            // A missing key, or a port outside 0 to 65535 such as 70000, throws out of this
            // method, unlike the two IDs below.
            Port = Convert.ToUInt16(settings[Definitions.GetVideoUpParamPerChannelName("VideoUploadPort", index)]);
            MAC = settings[Definitions.GetVideoUpParamPerChannelName("VideoUploadMac", index)];
            UserName = settings[Definitions.GetVideoUpParamPerChannelName("VideoUploadUsername", index)];

            try
            {
                ConfigurationId = new Guid(settings[Definitions.GetVideoUpParamPerChannelName("VideoUploadConfigId", index)]);
            }
            catch (Exception)
            {
                // An unreadable configuration ID is replaced, and the true result tells the caller
                // that the stored settings need rewriting.
                ConfigurationId = Guid.NewGuid();
                update = true;
            }

            try
            {
                CameraId = new Guid(settings[Definitions.GetVideoUpParamPerChannelName("VideoUploadCameraId", index)]);
            }
            catch (Exception)
            {
                // A missing or bad camera ID leaves the channel unbound and does not request an
                // update.
                CameraId = Guid.Empty;
            }

            return update;
        }

        private string GetCameraName(Guid cameraId)
        {
            var uniqueName = Resources.UpstreamUserControl_GetDefaultCellValue_NoCameraIdentified;

            if (!cameraId.Equals(Guid.Empty))
            {
                try
                {
                    // The characters <, > and ' in the camera name are replaced with underscores.
                    uniqueName = CharactersSanitizer.SanitizedCustom(
                        VideoOS.Platform.Configuration.Instance.GetItem(cameraId, Kind.Camera).Name, "<>'", '_');
                }
                catch (Exception)
                {
                    _cameraId = Guid.Empty;
                }
            }

            return uniqueName;
        }

        public void SaveToItem(Dictionary<string, string> properties, int index)
        {
            // ChannelIdx and CameraName are not stored; the name is rebuilt from the ID on load.
            properties.SetProperty("VideoUploadConfigId", index, ConfigurationId);
            properties.SetProperty("VideoUploadPort", index, Port);
            properties.SetProperty("VideoUploadMac", index, MAC);
            properties.SetProperty("VideoUploadUsername", index, UserName);
            properties.SetProperty("VideoUploadCameraId", index, CameraId);
        }
    }
}
