using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

namespace VideoOS.Platform.Data.MediaProviderInternal
{
#pragma warning disable 1591

    /// <summary>
    /// This class provides a JPEG media stream. This channel will always be open
    /// and active media will be supplied once a request has been received.
    /// </summary>
    internal class JpegMediaProviderChannel : MediaProviderChannel
    {
        static JpegMediaProviderChannel()
        {
            // Load JPEG supplied when there are no media available
            Assembly asm = Assembly.GetExecutingAssembly();
            // The manifest resource name is built from the assembly name. If the resource is
            // missing, resourceStream is null and the type initializer fails.
            using (Stream resourceStream = asm.GetManifestResourceStream(asm.GetName().Name + ".Resources.video_push_no_video.jpg"))
            {
                _noVideoJpeg = new byte[resourceStream.Length];
                // A single Read is assumed to fill the buffer. This holds for embedded resource
                // streams, but any bytes not read stay zero.
                resourceStream.Read(_noVideoJpeg, 0, (int)resourceStream.Length);
            }
        }

        private static readonly byte[] _noVideoJpeg;

        /// <summary>
        /// Constructor for JpegMediaProviderChannel
        /// </summary>
        /// <param name="channel">The number which identifies the channel</param>
        public JpegMediaProviderChannel(int channel)
            : base (channel)
        {
        }

        /// <summary>
        /// Notification about the need to supply one piece of media. This method will not be called 
        /// when the channel is in IdleMode.
        /// </summary>
        /// <returns></returns>
        protected override MediaData GetMediaDataInIdle()
        {
            // Every idle frame shares the same byte array, so consumers must not modify it.
            return new MediaData { Bytes = _noVideoJpeg, DateTime = DateTime.UtcNow, MediaContent = MediaContent.Jpeg };
        }
    }


    /// <summary>
    /// This class provides a PCM media stream. This channel will always be open
    /// and active media will be supplied once a request has been received.
    /// </summary>
    internal class PcmMediaProviderChannel : MediaProviderChannel
    {
        static PcmMediaProviderChannel()
        {
            // silence, delivered as 1/10 second of 8 kHz, 16-bit mono
            NoSoundData = new byte[1600];
        }

        private static readonly byte[] NoSoundData;
        private const int NoSoundDataLengthMs = 100;

        /// <summary>
        /// Constructor for PcmMediaProviderChannel
        /// </summary>
        /// <param name="channel">The number which identifies the channel</param>
        public PcmMediaProviderChannel(int channel)
            : base(channel)
        {
        }

        /// <summary>
        /// Notification about the need to supply one piece of media. This method will not be called 
        /// when the channel is in IdleMode.
        /// </summary>
        /// <returns></returns>
        protected override MediaData GetMediaDataInIdle()
        {
            // The shared silence buffer is handed out on every call and must not be modified by
            // consumers.
            return new MediaData
                       {
                           Bytes = NoSoundData,
                           DateTime = DateTime.UtcNow,
                           TimeSpan = TimeSpan.FromMilliseconds(NoSoundDataLengthMs),
                           MediaContent = MediaContent.Pcm
                       };
        }
    }
}
