/*
 * Holds two static codec tables: one maps a numeric source codec code to a SIPSorcery codec, and
 * the other lists the H264 video formats in use.
 */
using System.Collections.Generic;
using SIPSorceryMedia.Abstractions;

namespace VideoOS.WebRTC.Helpers
{
    public class VideoCodecHelper
    {
        /// <summary>
        /// Only code 10 has an entry, so looking up any other key with the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<int, VideoCodecsEnum> SourceCodecToVideoCodecsEnum = new Dictionary<int, VideoCodecsEnum>
        {
            { 10, VideoCodecsEnum.H264 }
        };
        
        /// <summary>
        /// Each format pairs its own payload type, 101 to 103, with a 90000 Hz clock rate and its
        /// fmtp parameter string.
        /// </summary>
        public static readonly List<VideoFormat> SupportedVideoFormats = new List<VideoFormat>
        {
            new VideoFormat(VideoCodecsEnum.H264, 101, 90000, "packetization-mode=1;level-asymmetry-allowed=1;profile-level-id=42e01f"),
            new VideoFormat(VideoCodecsEnum.H264, 102, 90000, "packetization-mode=1;level-asymmetry-allowed=1;profile-level-id=42e034"),
            new VideoFormat(VideoCodecsEnum.H264, 103, 90000, "profile-level-id=42e01f")
        };
    }
}
