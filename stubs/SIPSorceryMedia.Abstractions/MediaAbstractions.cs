// Stand-in for SIPSorceryMedia.Abstractions (no registry serves it): the media source interfaces,
// sample delegates and audio/video formats that VideoOS.WebRTC (239) implements and hands to the
// WebRTC stand-in (stubs/VideoOS.WebRTC.Core). Own code written from those callers; only the
// members they use.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SIPSorceryMedia.Abstractions
{
    public enum VideoCodecsEnum
    {
        VP8,
        H264,
        H265
    }

    public enum AudioCodecsEnum
    {
        PCMU,
        PCMA
    }

    public enum AudioSamplingRatesEnum
    {
        Rate8KHz = 8000,
        Rate16KHz = 16000
    }

    public enum VideoPixelFormatsEnum
    {
        Rgb,
        Bgr,
        Bgra,
        I420
    }

    /// <summary>A raw picture handed to a video source by pointer.</summary>
    public class RawImage
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public int Stride { get; set; }
        public IntPtr Sample { get; set; }
        public VideoPixelFormatsEnum PixelFormat { get; set; }
    }

    /// <summary>An encoded sample: its duration in RTP clock units and its bytes.</summary>
    public delegate void EncodedSampleDelegate(uint durationRtpUnits, byte[] sample);
    public delegate void SourceErrorDelegate(string errorMessage);
    public delegate void RawVideoSampleDelegate(uint durationMilliseconds, int width, int height, byte[] sample, VideoPixelFormatsEnum pixelFormat);
    public delegate void RawVideoSampleFasterDelegate(uint durationMilliseconds, RawImage rawImage);
    public delegate void RawAudioSampleDelegate(AudioSamplingRatesEnum samplingRate, uint durationMilliseconds, short[] sample);

    /// <summary>
    /// A video format as negotiated in SDP: codec, RTP payload type (format id), clock rate and
    /// the fmtp parameters.
    /// </summary>
    public struct VideoFormat
    {
        public VideoCodecsEnum Codec { get; }
        public int FormatID { get; }
        public int ClockRate { get; }
        public string Parameters { get; }

        /// <summary>The encoding name of the rtpmap line: the codec's name.</summary>
        public string FormatName => Codec.ToString();

        public VideoFormat(VideoCodecsEnum codec, int formatID, int clockRate, string parameters)
        {
            Codec = codec;
            FormatID = formatID;
            ClockRate = clockRate;
            Parameters = parameters ?? string.Empty;
        }

        public override string ToString() => $"{FormatID} {FormatName}/{ClockRate}";
    }

    /// <summary>An audio format as negotiated in SDP: codec, RTP payload type and clock rate.</summary>
    public struct AudioFormat
    {
        public AudioCodecsEnum Codec { get; }
        public int FormatID { get; }
        public int ClockRate { get; }
        public int ChannelCount { get; }

        public string FormatName => Codec.ToString();

        public AudioFormat(AudioCodecsEnum codec, int formatID, int clockRate, int channelCount = 1)
        {
            Codec = codec;
            FormatID = formatID;
            ClockRate = clockRate;
            ChannelCount = channelCount;
        }

        public override string ToString() => $"{FormatID} {FormatName}/{ClockRate}";
    }

    /// <summary>A source of encoded video samples for a peer connection.</summary>
    public interface IVideoSource
    {
        event EncodedSampleDelegate OnVideoSourceEncodedSample;
        event SourceErrorDelegate OnVideoSourceError;
        List<VideoFormat> GetVideoSourceFormats();
        void SetVideoSourceFormat(VideoFormat videoFormat);
        Task StartVideo();
        Task CloseVideo();
    }

    /// <summary>A source of encoded audio samples for a peer connection.</summary>
    public interface IAudioSource
    {
        event EncodedSampleDelegate OnAudioSourceEncodedSample;
        event SourceErrorDelegate OnAudioSourceError;
        List<AudioFormat> GetAudioSourceFormats();
        void SetAudioSourceFormat(AudioFormat audioFormat);
        Task StartAudio();
        Task CloseAudio();
    }
}
