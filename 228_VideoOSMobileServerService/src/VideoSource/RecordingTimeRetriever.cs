/*
 * Finds the recording time nearest a requested start. It briefly opens a raw playback source on a
 * camera item and reads the begin times of the frames it delivers. All the work runs inside the
 * constructor, so building an instance blocks until the source reports its initial command
 * executed or 30 seconds pass. The caller then reads RecordingTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Server.Service.Export;
using VideoOS.Mobile.VideoSource;
using VideoOS.Platform;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.VideoSegmentation;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    internal class RecordingTimeRetriever
    {
        /// <summary>
        /// Stays DateTime.MinValue when no data arrives before the wait ends or when the playback
        /// source throws.
        /// </summary>
        public DateTime RecordingTime { get; private set; }

        public RecordingTimeRetriever(Item item, DateTime startTime, PlaybackParamsHelper.SeekType seekType = PlaybackParamsHelper.SeekType.TimeOrAfter)
        {
            DoTheJob(item, startTime, seekType);
        }

        public RecordingTimeRetriever(Guid cameraId, Guid kind, ItemRetriever itemRetriever, DateTime startTime,
            PlaybackParamsHelper.SeekType seekType = PlaybackParamsHelper.SeekType.TimeOrAfter)
        {
            // The item is resolved through the retriever delegate for the given camera id and
            // kind, then goes down the same path as the item constructor.
            DoTheJob(itemRetriever.Invoke(cameraId, kind), startTime, seekType);
        }

        private void DoTheJob(Item item, DateTime startTime, PlaybackParamsHelper.SeekType seekType = PlaybackParamsHelper.SeekType.TimeOrAfter)
        {
            RecordingTime = DateTime.MinValue;
            RawPlaybackVideoSourceExt playbackSource = null;
            try
            {
                playbackSource = new RawPlaybackVideoSourceExt(item, startTime, seekType);
                playbackSource.OnData = (IEnumerable<VideoData> data) =>
                {
                    // Get array of begin times
                    DateTime[] times = data.Select(videoData => videoData.BeginTimeUtc).ToArray();
                    // The begin times of the delivered frames go to TimeSelector with the same
                    // seek type and start; if the callback fires more than once, the choice from
                    // the last batch wins.
                    RecordingTime = TimeSelector.GetNearestTime(times, seekType, startTime);
                    VideoDataHelper.DisposeFrame(data);
                };

                playbackSource.Start();
                Waiter.WaitForCondition(() => { return playbackSource.InitialCommandExecuted; }, TimeSpan.FromSeconds(30));
                playbackSource.Stop();
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "RecordingTimeRetriever.DoTheJob(1)");
            }
            // Close runs in its own try so it is still attempted when creation, start or stop
            // failed; a null source means the constructor of the source itself threw.
            try
            {
                playbackSource?.Close();
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "RecordingTimeRetriever.DoTheJob(2)");
            }
        }
    }
}
