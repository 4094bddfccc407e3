/*
 * Fetches one JPEG frame from a camera's playback at a requested time and size, keeping its bytes
 * and begin time in Thumbnail. Process opens a playback source and waits up to 30 seconds for its
 * initial command. It then stops and closes the source and returns an error code that reflects
 * whether a frame arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.Export;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    internal class ThumbnailRetriever
    {
        public ThumbnailRetriever()
        {
        }

        public class ThumbnailData
        {
            public ThumbnailData(byte[] content, DateTime timeUtc)
            {
                Content = content;
                TimeUtc = timeUtc;
            }

            public byte[] Content { get; private set; }
            public DateTime TimeUtc { get; private set; }
        }

        public ThumbnailData Thumbnail { get; private set; }

        public ErrorCodes Process(Guid cameraId, Func<Guid, Guid, Item> itemRetriever, int width, int height, 
                                DateTime startTime, PlaybackParamsHelper.SeekType seekType)
        {
            // The id is resolved as a camera item before the shared overload runs.
            Item camera = itemRetriever.Invoke(cameraId, Kind.Camera);
            return Process(camera, width, height, startTime, seekType);
        }

        public ErrorCodes Process(Item camera, int width, int height,
                                DateTime startTime, PlaybackParamsHelper.SeekType seekType)
        {
            ErrorCodes result = ErrorCodes.GeneralError;
            JpegPlaybackVideoSourceBase playbackSource = null;
            try
            {
                playbackSource = new JpegPlaybackVideoSourceBase(camera, false, startTime, seekType);
                // Only the first frame of each batch is kept, together with its begin time, and
                // the result becomes NoError.
                playbackSource.OnData = (IEnumerable<VideoData> data) =>
                {
                    VideoData videoFrame = data.First();
                    Thumbnail = new ThumbnailData(videoFrame.Content, videoFrame.BeginTimeUtc);
                    VideoDataHelper.DisposeFrame(data);
                    // Error code used if image has been returned
                    result = ErrorCodes.NoError;
                };
                // The size is set before Start, ahead of any frame delivery.
                playbackSource.SetWidthHeight(width, height);
                playbackSource.Start();
                var waitResult = Waiter.WaitForCondition(() => { return playbackSource.InitialCommandExecuted; }, TimeSpan.FromSeconds(30));
                // Result trace: a frame plus a completed initial command gives NoError, and a
                // timeout gives TimeOut even if a frame arrived. A completed command with no frame
                // leaves GeneralError, as does any exception.
                if (waitResult == Waiter.Result.TimeoutExpired)
                {
                    // Error code used if image could not be returned
                    result = ErrorCodes.TimeOut;
                }

                playbackSource.Stop();
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "ThumbnailRetriever.Process(1)");
            }
            // Close is attempted in its own try even after a failure, and a close error does not
            // change the returned code.
            try
            {
                playbackSource?.Close();
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "ThumbnailRetriever.Process(2)");
            }

            return result;
        }
    }
}
