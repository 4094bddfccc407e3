using System;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.AudioUpload
{
    /// <summary>
    /// A channel that plays a client's uploaded audio on a speaker, and tells of the speaker's errors.
    /// </summary>
    internal interface IAudioUploadChannel : IControl, IDisposable
    {
        SpeakerError OutgoingAudioError { get; }

        EventHandler OnAudioError { get; set; }

        int? ChannelTransmitDataLimit { get; }

        void AddData(MediaData data);

        void Close();
    }
}
