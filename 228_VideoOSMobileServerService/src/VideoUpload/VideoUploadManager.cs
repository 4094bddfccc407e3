using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Management;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.VideoUpload
{
    /// <summary>
    /// The video push channels: one media provider service for each configured upload camera, on
    /// its own port, that the recording server's push driver connects to.
    /// </summary>
    internal class VideoUploadManager
    {
        public static VideoUploadManager Instance = new VideoUploadManager();

        private readonly List<ChannelData> _channels = new List<ChannelData>();

        /// <summary>
        /// Closes the channels of the previous settings, then opens one for each of the
        /// VideoUploadCameraCount channels while video upload is enabled.
        /// </summary>
        public void InitFromConfigSettings(Dictionary<string, string> settings)
        {
            var enabled = false;
            var count = 0;
            DictionaryHelper.InitFromSettings(ref enabled, settings, null, Definitions.VideoUploadEnbled, bool.Parse);
            DictionaryHelper.InitFromSettings(ref count, settings, null, Definitions.VideoUploadCameraCount, int.Parse);
            lock (_channels)
            {
                _channels.ForEach(channel => channel.Service.Close());
                _channels.Clear();
                for (var index = 0; enabled && index < count; index++)
                {
                    var channel = new ChannelData { Params = new UploadServiceParams(settings, index), Service = new MediaProviderService() };
                    // Channels are 1 based, as the metadata channel of the hardware definition is.
                    channel.VideoChannel = channel.Service.CreateMediaProvider(1, MediaContent.H264);
                    channel.AudioChannel = channel.Service.CreateMediaProvider(1, MediaContent.Pcm);
                    channel.MetadataChannel = channel.Service.CreateMetadataProvider(1);
                    channel.Service.Init(channel.Params.Port, channel.Params.DriverPassword, channel.Params.GetParameters());
                    channel.Initialized = channel.Params.CameraId != Guid.Empty;
                    channel.Release();
                    _channels.Add(channel);
                }
            }
        }

        /// <summary>
        /// True when an upload channel is set up for the camera.
        /// </summary>
        public bool IsChannelInitialized(Guid cameraId)
        {
            lock (_channels)
            {
                return _channels.Any(channel => channel.Initialized && channel.Params.CameraId == cameraId);
            }
        }

        /// <summary>
        /// True when the item (an upload camera) has a related device of the kind; a missing item has none.
        /// </summary>
        public static bool HasRelatedDevice(Item item, Guid kind)
        {
            return item != null && item.GetRelated().Any(related => related.FQID.Kind == kind);
        }
    }
}
