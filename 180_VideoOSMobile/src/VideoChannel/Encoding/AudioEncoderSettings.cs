/*
 * Holds mutable copies of audio format parameters for the transform wrappers, which copy caller
 * settings in with InitializeFrom. Settings can be filled from another settings object or from a
 * PCM source description, and clones are independent copies.
 */
using System;
using VideoOS.Mobile.VideoChannel.Encoding.SharpDX;
using VideoOS.Platform.Util;

namespace VideoOS.Mobile.VideoChannel.Encoding
{
    public class AudioSampleSettings : IAudioSampleSettings, ICloneable
    {
        public AudioSampleSettings()
        {
        }

        /// <summary>
        /// Builds settings from a PCM source, deriving the byte rate as the PCM overload of
        /// InitializeFrom does.
        /// </summary>
        public AudioSampleSettings(PcmSourceSettings other)
        {
            InitializeFrom(other);
        }

        public int SampleRate { get; set; }
        public int BitsPerSample { get; set; }
        public int ChannelsCount { get; set; }

        public int AvrBytesPerSec { get; set; }

        public virtual object Clone()
        {
            var clone = new AudioSampleSettings();
            clone.InitializeFrom(this);
            return clone;
        }

        /// <summary>
        /// Copies all four fields as given, with no recalculation of AvrBytesPerSec.
        /// </summary>
        public void InitializeFrom(IAudioSampleSettings other)
        {
            SampleRate = other.SampleRate;
            BitsPerSample = other.BitsPerSample;
            ChannelsCount = other.ChannelsCount;
            AvrBytesPerSec = other.AvrBytesPerSec;
        }

        /// <summary>
        /// Casts the source's rate, bit depth and channel count to int.
        /// </summary>
        public void InitializeFrom(PcmSourceSettings other)
        {
            SampleRate = (int)other.SamplingRate;
            BitsPerSample = (int)other.BitsPerSample;
            ChannelsCount = (int)other.Channels;

            // The byte rate is that of uncompressed PCM: for example, 44100 Hz, 16 bits and 2
            // channels give 44100 * 2 * 2 = 176400.
            AvrBytesPerSec = SampleRate * (BitsPerSample / 8) * ChannelsCount;
        }
    }

    public class AudioEncoderSettings : AudioSampleSettings, IAudioEncoderSettings
    {
        public AudioEncoderMf.AudioEncoderTypes EncoderType { get; set; }
        
        /// <summary>
        /// This picks the derived InitializeFrom overload because clone and this are
        /// AudioEncoderSettings, so EncoderType is copied too.
        /// </summary>
        public override object Clone()
        {
            var clone = new AudioEncoderSettings();
            clone.InitializeFrom(this);
            return clone;
        }

        /// <summary>
        /// Copies EncoderType, then the sample fields through the base overload.
        /// </summary>
        public void InitializeFrom(IAudioEncoderSettings other)
        {
            EncoderType = other.EncoderType;
            base.InitializeFrom(other);
        }
    }
}
