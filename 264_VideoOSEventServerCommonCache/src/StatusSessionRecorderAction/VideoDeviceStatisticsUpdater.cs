using System;
using System.Linq;

using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Communication.Corporate;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.EventServer.Common.Cache.StatusSessionRecorderAction
{
    /// <summary>
    /// Reads the recording server's camera statistics every 20 seconds and stores those of each
    /// camera's first stream on its item (resolution, frame rates, image size and format).
    /// </summary>
    internal sealed class VideoDeviceStatisticsUpdater
    {
        private const int VIDEO_DEVICE_STATISTICS_INTERVAL = 20 * 1000; // milliseconds

        private readonly RecorderStatusService2Central _recorderStatusServiceCentral;
        private readonly RecorderInfo _recorderInfo;
        private readonly IItemRepository _itemRepository;
        private DateTime _lastVideoDeviceStatistics = DateTime.MinValue;

        public VideoDeviceStatisticsUpdater(RecorderStatusService2Central recorderStatusServiceCentral, RecorderInfo recorderInfo, IItemRepository itemRepository)
        {
            _recorderStatusServiceCentral = recorderStatusServiceCentral;
            _recorderInfo = recorderInfo;
            _itemRepository = itemRepository;
        }

        public bool ShouldUpdate()
        {
            return DateTime.UtcNow.Subtract(TimeSpan.FromMilliseconds(VIDEO_DEVICE_STATISTICS_INTERVAL)).CompareTo(_lastVideoDeviceStatistics) >= 0;
        }

        public void Update()
        {
            // The time is taken first, so a failing call is retried only at the next interval.
            _lastVideoDeviceStatistics = DateTime.UtcNow;
            if (_recorderInfo == null)
                return;

            Guid[] deviceIds = _recorderInfo.Cameras.Select(c => c.DeviceId).ToArray();
            if (deviceIds.Length == 0)
                return;

            foreach (VideoDeviceStatistics statistics in _recorderStatusServiceCentral.GetVideoDeviceStatistics(deviceIds))
            {
                BaseItem item = _itemRepository.GetItem(statistics.DeviceId.ToString());
                // Devices with no streams are left unchanged.
                if (item != null && statistics.VideoStreamStatisticsArray.Length > 0)
                {
                    VideoStreamStatistics stream = statistics.VideoStreamStatisticsArray[0];
                    item.UpdateStatusDetails(stream.ImageResolution.Width, stream.ImageResolution.Height, stream.FPS, stream.FPSRequested, stream.ImageSizeInBytes, stream.VideoFormat);
                }
            }
        }
    }
}
