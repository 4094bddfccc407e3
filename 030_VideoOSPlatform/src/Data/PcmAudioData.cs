using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.Pcm;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// A block of recorded PCM audio, with its time and the times of the blocks around it.
    /// </summary>
    public class PcmAudioData : IPcmAudioData
    {
        /// <summary>
        /// The PCM samples.
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Settings of the PCM source; the duration is worked out from them.
        /// </summary>
        public IPcmSourceSettings PcmSourceSettings { get; set; }

        public DateTime DateTime { get; set; }

        public bool IsNextAvailable { get; set; }

        public DateTime NextDateTime { get; set; }

        public bool IsPreviousAvailable { get; set; }

        public DateTime PreviousDateTime { get; set; }

        /// <summary>
        /// How long the samples play; zero while the settings or the samples are unknown.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                if (Data == null || PcmSourceSettings == null)
                {
                    return TimeSpan.Zero;
                }
                return TimeSpan.FromMilliseconds(PcmHelper.BytesCountToMilliseconds(Data.Length, PcmSourceSettings));
            }
        }

        public DateTime EndDateTime => DateTime + Duration;
    }

    /// <summary>
    /// The blocks of PCM audio that one request gave, in time order.
    /// </summary>
    public class PcmAudioDataList
    {
        public PcmAudioDataList(IEnumerable<PcmAudioData> dataList)
        {
            DataList = dataList?.ToList() ?? new List<PcmAudioData>();
        }

        public List<PcmAudioData> DataList { get; }
    }
}
