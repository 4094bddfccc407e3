using System;
using VideoOS.Mobile.Portable.VideoChannel.Binary;

namespace VideoOS.Mobile.Portable.VideoChannel
{
    /// <summary>
    /// Audio data
    /// </summary>
    public class AudioData : StreamData
    {
        /// <summary>
        /// Public constructor
        /// </summary>
        public AudioData()
        {
        }

        /// <summary>
        /// overload constructor based on BUG HG_ID: 84024
        /// </summary>
        /// <param name="byteData"></param>
        public AudioData(byte[] byteData)
        {
            // The time is read once so that the begin and end stamps are identical, which makes
            // the chunk zero length at its arrival time.
            var current = DateTime.UtcNow;
            BeginTimeUtc = current;
            EndTimeUtc = current;
            Content = byteData;
            // Byte-only audio is always tagged as transcoded, and it carries no release delegate,
            // so DisposeFrame does nothing for it.
            StreamType = Params.StreamParamsHelper.StreamType.Transcoded;
            Disposer = null;
        }
    }
}
