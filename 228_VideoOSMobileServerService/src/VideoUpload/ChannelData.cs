/*
 * Holds the per-channel state of one upload slot: its media, audio and metadata channels, the
 * service and parameters it belongs to, and a start time. Release returns the slot to the free
 * state.
 */
using System;

using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.VideoUpload
{
    class ChannelData : IReleasable
    {
        public bool Initialized { get; set; }
        public ChannelState State { get; set; }
        public MediaProviderChannel VideoChannel { get; set; }
        public MediaProviderChannel AudioChannel { get; set; }
        public MetadataProviderChannel MetadataChannel { get; set; }
        public MediaProviderService Service { get; set; }
        public UploadServiceParams Params { get; set; }
        public DateTime StartTimeUtc { get; set; }

        #region IReleasable Members
        /// <summary>
        /// Marks the slot Free and puts its channels into idle mode. VideoChannel must be set,
        /// because only the audio channel is checked for null.
        /// </summary>
        public void Release()
        {
            State = ChannelState.Free;
            VideoChannel.InIdleMode = true;
            if (AudioChannel != null)
                AudioChannel.InIdleMode = true;
        }
        #endregion
    }
}
