/*
 * Builds an in-memory PCM WAV of one second of silence and loads it into the recorder's audio
 * source factory. It checks that every packet holds whole samples and that the packets together
 * carry all of the audio data.
 */
extern alias RecordingServer;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Extensions.Logging.Abstractions;
using RecordingServer::VideoOS.Recorder;
using Xunit;

namespace VideoOS.Tests.RecordingServer
{
    /// <summary>The recorder's audio messages, which rules play on a speaker.</summary>
    public class AudioMessageTests
    {
        /// <summary>A PCM WAV file of one second of silence.</summary>
        private static byte[] Wav(int sampleRate, short channels, short bitsPerSample)
        {
            // Bytes per sample frame: 2 channels of 16 bits gives 4.
            short blockAlign = (short)(channels * bitsPerSample / 8);
            // One second of data: 11025 Hz at 4 bytes gives 44100 bytes.
            int dataSize = sampleRate * blockAlign;
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream, Encoding.ASCII))
            {
                writer.Write("RIFF".ToCharArray());
                // The RIFF size counts everything after its own 8-byte header: 36 header bytes
                // plus the data.
                writer.Write(36 + dataSize);
                writer.Write("WAVEfmt ".ToCharArray());
                // A fmt chunk of 16 bytes, with format tag 1 for PCM.
                writer.Write(16);
                writer.Write((short)1);
                writer.Write(channels);
                writer.Write(sampleRate);
                writer.Write(sampleRate * blockAlign);
                writer.Write(blockAlign);
                writer.Write(bitsPerSample);
                writer.Write("data".ToCharArray());
                writer.Write(dataSize);
                writer.Write(new byte[dataSize]);
            }
            return stream.ToArray();
        }

        [Fact]
        public void AnAudioMessageIsCutIntoPacketsOfWholeSamples()
        {
            // 11025 Hz stereo 16-bit: a twentieth of a second (2205 bytes) is no whole number of 4-byte samples.
            var factory = new AudioSourceFactory(NullLogger.Instance);
            var id = Guid.NewGuid();
            factory.LoadSource(id, "message.wav", Wav(11025, 2, 16));

            AudioSource source = factory.GetAudioSource(id);

            Assert.NotNull(source);
            Assert.All(source.Packages, packet => Assert.Equal(0, packet.Length % 4));
            // No bytes are lost when the data is cut: the packets add up to the full 44100 bytes.
            Assert.Equal(44100, source.Packages.Sum(packet => packet.Length));
        }
    }
}
