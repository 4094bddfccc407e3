/*
 * Serves a stream with one fixed JPEG image, read once from the assembly's embedded resources, and
 * hands out at most one frame per FrameInterval. GetLiveFrame keeps the next frame's due time in
 * _nextFrameTime and blocks the calling thread until then, or gives up after the caller's timeout.
 * Every frame shares the same byte array and carries a rising sequence number.
 */
using System;
using System.IO;
using System.Threading;
using VideoOS.Platform.DriverFramework.Data;

namespace VideoOS.Platform.DriverFramework.Managers
{
    /// <summary>
    /// The session of a stream whose driver creates none of its own: one still JPEG picture a second.
    /// The picture (Resources/Logo.jpg) is a blank placeholder.
    /// </summary>
    internal class CalbeviaLogoStreamSession : BaseStreamSession
    {
        private static readonly TimeSpan FrameInterval = TimeSpan.FromSeconds(1);
        private static readonly byte[] Logo = ReadLogo();

        private DateTime _nextFrameTime = DateTime.UtcNow;
        private int _sequenceNumber;

        public override bool GetLiveFrame(TimeSpan timeout, out BaseDataHeader header, out byte[] data)
        {
            header = null;
            data = null;

            TimeSpan wait = _nextFrameTime - DateTime.UtcNow;
            // If the next frame is due later than the timeout allows, the call sleeps the whole
            // timeout and returns false with a null header and data. For example, with 1 s still
            // to wait and a 200 ms timeout, it returns empty after 200 ms.
            if (wait > timeout)
            {
                Thread.Sleep(timeout);
                return false;
            }
            if (wait > TimeSpan.Zero)
            {
                Thread.Sleep(wait);
            }

            DateTime now = DateTime.UtcNow;
            // The next due time counts from the actual send time, not from the previous due time,
            // so a late caller gets no burst of catch-up frames.
            _nextFrameTime = now + FrameInterval;
            header = new VideoHeader
            {
                CodecType = VideoCodecType.JPEG,
                SyncFrame = true,
                SequenceNumber = _sequenceNumber++,
                Length = (ulong)Logo.Length,
                TimestampSync = now,
                TimestampFrame = now
            };
            data = Logo;
            return true;
        }

        private static byte[] ReadLogo()
        {
            using (Stream stream = typeof(CalbeviaLogoStreamSession).Assembly.GetManifestResourceStream("VideoOS.Platform.DriverFramework.Resources.Logo.jpg"))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
