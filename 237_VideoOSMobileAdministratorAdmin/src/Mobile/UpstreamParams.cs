/*
 * Holds the settings of one video upload channel: port, MAC, user name, configuration id and
 * assigned camera. The camera's display name is looked up from the platform configuration whenever
 * the id is set. Values are read from and written to a string property dictionary under a channel
 * index.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Utilities;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;


namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    public class UpstreamParams
    {
        private string _cameraName;
        private Guid _cameraId;

        public UInt16 Port { get; set; }
        public string MAC { get; set; }
        public string UserName { get; set; }
        public int ChannelIdx { get; set; }
        public Guid ConfigurationId { get; set; }

        public string CameraName
        {
            get { return _cameraName; }
            set { _cameraName = value; }
        }

        public Guid CameraId
        {
            get { return _cameraId; }
            set
            {
                _cameraId = value;
                _cameraName = GetCameraName(_cameraId);
            }
        }

        /// <summary>
        /// Writes _cameraId directly, which skips the name lookup, and generates a new MAC and
        /// configuration id for a fresh entry.
        /// </summary>
        public UpstreamParams()
        {
            MAC = PhysicalAddressHelper.NewPhysicalAddress().ToString();
            _cameraId = Guid.Empty;
            ConfigurationId = Guid.NewGuid();
            UserName = Definitions.UnsetValue.ToString();
            _cameraName = Properties.Resources.UpstreamUserControl_GetDefaultCellValue_NoCameraIdentified;
        }

        /// <summary>
        /// Reads fields from settings. Returns true if there was something wrong
        /// </summary>
        public bool InitFromSettings(Dictionary<string, string> settings, int index)
        {
            bool wasSomethingWrongWithSaveFitting = false;

            // A missing port, MAC or user name key, or a port outside 0 to 65535, throws out of
            // this method instead of being flagged.
            Port = Convert.ToUInt16(settings[Definitions.GetVideoUpParamPerChannelName("VideoUploadPort", index)]);
            MAC = settings[Definitions.GetVideoUpParamPerChannelName("VideoUploadMac", index)];
            UserName =
                settings[Definitions.GetVideoUpParamPerChannelName("VideoUploadUsername", index)];
            try
            {
                ConfigurationId =
                    new Guid(
                        settings[Definitions.GetVideoUpParamPerChannelName("VideoUploadConfigId", index)]);
            }
            catch (Exception)
            {
                // An unreadable configuration id is replaced and reported through the return
                // value, which tells the caller the stored settings now differ.
                ConfigurationId = Guid.NewGuid();
                wasSomethingWrongWithSaveFitting = true;
            }
            try
            {
                CameraId =
                    new Guid(
                        settings[Definitions.GetVideoUpParamPerChannelName("VideoUploadCameraId", index)]);
            }
            catch (Exception)
            {
                // An unreadable camera id only leaves the channel unassigned and does not count as
                // something wrong.
                CameraId = Guid.Empty;
            }

            return wasSomethingWrongWithSaveFitting;
        }

        /// <summary>
        /// If the camera cannot be fetched, the backing id is reset to Guid.Empty. Because the
        /// CameraId setter stores the id before calling this, a failed lookup leaves CameraId empty
        /// with the default name.
        /// </summary>
        private string GetCameraName(Guid cameraId)
        {
            string retVal = Properties.Resources.UpstreamUserControl_GetDefaultCellValue_NoCameraIdentified;
            if (!cameraId.Equals(Guid.Empty))
            {
                try
                {
                    Item cameraItem = VideoOS.Platform.Configuration.Instance.GetItem(cameraId, Kind.Camera);
                    retVal = cameraItem.Name;
                }
                catch (Exception)
                {
                    _cameraId = Guid.Empty;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Writes the five settings under the given channel index. ChannelIdx and CameraName are
        /// not stored.
        /// </summary>
        public void SaveToItem(Dictionary<string,string> properties, int index)
        {
            properties.SetProperty("VideoUploadConfigId", index, ConfigurationId);
            properties.SetProperty("VideoUploadPort", index, Port);
            properties.SetProperty("VideoUploadMac", index, MAC);
            properties.SetProperty("VideoUploadUsername", index, UserName);
            properties.SetProperty("VideoUploadCameraId", index, CameraId);
        }

    }
}
