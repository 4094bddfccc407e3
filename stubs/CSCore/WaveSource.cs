// Stand-in for CSCore: the wave source interface and its wave format, as the recording server (221)
// reads an audio message.
using System;

namespace CSCore
{
    /// <summary>A source of wave audio: its format and its bytes.</summary>
    public interface IWaveSource : IDisposable
    {
        WaveFormat WaveFormat { get; }

        int Read(byte[] buffer, int offset, int count);
    }

    /// <summary>The format of wave audio.</summary>
    public class WaveFormat
    {
        public WaveFormat(int sampleRate, int bitsPerSample, int channels, int bytesPerSecond, int blockAlign, AudioEncoding waveFormatTag = AudioEncoding.Pcm)
        {
            WaveFormatTag = waveFormatTag;
            SampleRate = sampleRate;
            BitsPerSample = bitsPerSample;
            Channels = channels;
            BytesPerSecond = bytesPerSecond;
            BlockAlign = blockAlign;
        }

        public int SampleRate { get; private set; }

        public int BitsPerSample { get; private set; }

        public int Channels { get; private set; }

        public int BytesPerSecond { get; private set; }

        /// <summary>The size of one sample frame in bytes, of which the audio is read in whole.</summary>
        public int BlockAlign { get; private set; }

        /// <summary>The encoding (the WAVE format tag).</summary>
        public AudioEncoding WaveFormatTag { get; private set; }
    }

    /// <summary>The encoding of wave audio, by its WAVE format tag.</summary>
    public enum AudioEncoding
    {
        Pcm = 1
    }
}
