/*
 * Gives playback access to a camera's recorded frames in their stored, untranscoded form. Each
 * seek is forwarded to the platform RawVideoSource, and the returned data list is converted into
 * VideoData items. Every item carries playback details (motion, sequence number, neighbouring
 * frame times and the list's signature) so the client can move through the recording itself. Every
 * call returns null when the source returned no list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoData = VideoOS.Mobile.Portable.VideoChannel.VideoData;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    /// <summary>
    /// Playback of a camera's recorded frames as stored (no transcoding), through the platform's raw video
    /// source; the source is opened and closed by the playback video source that holds this wrapper.
    /// </summary>
    internal class RawVideoWrapper : IVideoWrapper
    {
        private readonly RawVideoSource _rawVideoSource;

        public RawVideoWrapper(Item item)
        {
            _rawVideoSource = new RawVideoSource(item);
        }

        public VideoOS.Platform.Data.VideoSource VideoSource => _rawVideoSource;

        /// <summary>
        /// The frames of a raw data list, each with its playback data (motion, sequence, neighbours, and the
        /// list's signature).
        /// </summary>
        public IEnumerable<VideoData> GetData(RawVideoSourceDataList dataList)
        {
            // Returns null when the list or its items are missing. ToList builds the frames
            // immediately rather than on enumeration. Every frame takes the signature of the list
            // it came from, and a frame's begin and end times are the same.
            return dataList?.List?.Select(data => new VideoData
            {
                BeginTimeUtc = data.DateTime,
                EndTimeUtc = data.DateTime,
                Content = data.Content,
                StreamType = VideoParamsHelper.StreamType.Video,
                RawVideo = new RawVideoData { PrivacyMask = data.PrivacyMask },
                RawPlayback = new RawPlaybackVideoData
                {
                    HasMotion = data.HasMotion,
                    SequenceNumber = data.SequenceNumber,
                    Signature = dataList.Signature,
                    NextDateTime = data.NextDateTime,
                    PreviousDateTime = data.PreviousDateTime
                }
            }).ToList();
        }

        public IEnumerable<VideoData> Get(DateTime dateTime)
        {
            // These calls return a general result; the as-cast turns anything other than a
            // RawVideoSourceDataList into null, and GetData passes that on as null.
            return GetData(_rawVideoSource.Get(dateTime) as RawVideoSourceDataList);
        }

        public IEnumerable<VideoData> GetAtOrBefore(DateTime dateTime)
        {
            return GetData(_rawVideoSource.GetAtOrBefore(dateTime) as RawVideoSourceDataList);
        }

        public IEnumerable<VideoData> GetNearest(DateTime dateTime)
        {
            return GetData(_rawVideoSource.GetNearest(dateTime) as RawVideoSourceDataList);
        }

        /// <summary>
        /// This overload and the others without a cast already return a RawVideoSourceDataList, so
        /// their result goes straight to GetData.
        /// </summary>
        public IEnumerable<VideoData> GetNext(DateTime dateTime)
        {
            return GetData(_rawVideoSource.GetNext(dateTime));
        }

        public IEnumerable<VideoData> GetPrevious(DateTime dateTime)
        {
            return GetData(_rawVideoSource.GetPrevious(dateTime));
        }

        public IEnumerable<VideoData> GetBegin()
        {
            return GetData(_rawVideoSource.GetBegin());
        }

        public IEnumerable<VideoData> GetEnd()
        {
            return GetData(_rawVideoSource.GetEnd());
        }

        public IEnumerable<VideoData> GetPrevious()
        {
            return GetData(_rawVideoSource.GetPrevious());
        }

        public IEnumerable<VideoData> GetNext()
        {
            return GetData(_rawVideoSource.GetNext() as RawVideoSourceDataList);
        }

        public IEnumerable<VideoData> GetPreviousSequence()
        {
            return GetData(_rawVideoSource.GetPreviousSequence());
        }

        public IEnumerable<VideoData> GetNextSequence()
        {
            return GetData(_rawVideoSource.GetNextSequence());
        }
    }
}
