/*
 * Wraps a WaveStream so that reads continue past its end by rewinding the source to position zero,
 * giving endless playback while EnableLooping is true. Format, length and position are passed
 * straight through to the source.
 */
using NAudio.Wave;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify
{
    public class LoopStream : WaveStream
    {
        private WaveStream sourceStream;

        public LoopStream(WaveStream sourceStream)
        {
            this.sourceStream = sourceStream;
            // Looping is on from construction, and setting EnableLooping false lets the stream end
            // normally.
            this.EnableLooping = true;
        }

        public bool EnableLooping { get; set; }

        public override WaveFormat WaveFormat
        {
            get { return sourceStream.WaveFormat; }
        }

        public override long Length
        {
            get { return sourceStream.Length; }
        }

        public override long Position
        {
            get
            {
                return sourceStream.Position;
            }
            set
            {
                sourceStream.Position = value;
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int totalBytesRead = 0;

            // Keeps reading until the request is filled, wrapping as often as needed. For example,
            // with a 1000-byte source at position 900, a 300-byte read gets 100 bytes, rewinds,
            // then gets 200 more.
            while (totalBytesRead < count)
            {
                int bytesRead = sourceStream.Read(buffer, offset + totalBytesRead, count - totalBytesRead);
                if (bytesRead == 0)
                {
                    // A zero-byte read at position zero means the source has no data, so rewinding
                    // would spin forever. With looping off, the short count signals end of stream.
                    if (sourceStream.Position == 0 || !EnableLooping)
                    {
                        // something wrong with the source stream
                        break;
                    }
                    // loop
                    sourceStream.Position = 0;
                }
                totalBytesRead += bytesRead;
            }
            return totalBytesRead;
        }
    }
}
