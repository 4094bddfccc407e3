// Stand-in for CSCore: the reader of a WAV file, handed on to NAudio's.
using System.IO;

namespace CSCore.Codecs.WAV
{
    /// <summary>Reads the audio of a WAV file from a stream.</summary>
    public class WaveFileReader : IWaveSource
    {
        private readonly NAudio.Wave.WaveFileReader reader;

        public WaveFileReader(Stream stream)
        {
            reader = new NAudio.Wave.WaveFileReader(stream);
            NAudio.Wave.WaveFormat format = reader.WaveFormat;
            WaveFormat = new WaveFormat(format.SampleRate, format.BitsPerSample, format.Channels, format.AverageBytesPerSecond, format.BlockAlign, (AudioEncoding)(int)format.Encoding);
        }

        public WaveFormat WaveFormat { get; private set; }

        public int Read(byte[] buffer, int offset, int count)
        {
            return reader.Read(buffer, offset, count);
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
