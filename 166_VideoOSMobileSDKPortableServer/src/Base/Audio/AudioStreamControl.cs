namespace VideoOS.Mobile.SDK.Portable.Server.Base.Audio {
    using System;
    using CommandResults;
    using VideoOS.Mobile.Portable.VideoChannel.Params;
    using Server.Interfaces;

    /// <summary>
    ///     Class AudioStreamControl. It can change the stream received from the <see cref="LiveAudio" />
    /// </summary>
    public class AudioStreamControl : StreamControl<AudioParams> {
        /// <summary>
        /// Empty id and no callback until a stream is known.
        /// </summary>
        internal AudioStreamControl(IConnection connection) : this(connection, Guid.Empty, null) {
        }

        /// <summary>
        /// onSuccessChangeStream may be null, and the connection is the one the stream changes are
        /// sent over.
        /// </summary>
        internal AudioStreamControl(IConnection connection, Guid videoId,
            OnResponse<BaseCommandResponse> onSuccessChangeStream)
            : base(connection, videoId, onSuccessChangeStream) {
        }
    }
}
