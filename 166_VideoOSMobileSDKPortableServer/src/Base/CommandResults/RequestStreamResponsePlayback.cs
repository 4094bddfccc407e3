/*
 * Extends the download reply with playback settings, which no constructor fills, so PlaybackParams
 * and StreamParams stay unset until a caller assigns them. RequestStreamResponsePlayback fixes the
 * parameter type to video.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.Portable.VideoChannel.Params;

    public class BaseRequestStreamResponsePlayback<T> : BaseRequestStreamResponseDownload<T> where T : StreamParams {
        public BaseRequestStreamResponsePlayback(Command command,
            StreamParamsHelper.ByteOrder byteOrder = StreamParamsHelper.ByteOrder.MostSignificantByteFirst) : base(
            command, byteOrder) {
        }

        public BaseRequestStreamResponsePlayback(BaseCommandResponse other, StreamParamsHelper.ByteOrder byteOrder)
            : base(other.Command, byteOrder) {
        }

        public BaseRequestStreamResponsePlayback(BaseCommandResponse other) : base(other.Command,
            StreamParamsHelper.ByteOrder.MostSignificantByteFirst) {
        }

        /// <summary>
        /// For an open T, the argument's type is not BaseRequestStreamResponseDownload&lt;T&gt;, so
        /// these bind to the base overload that takes BaseCommandResponse. That overload re-parses
        /// the other reply's command and does not copy its StreamParams.
        /// </summary>
        public BaseRequestStreamResponsePlayback(RequestStreamResponseDownload other,
            StreamParamsHelper.ByteOrder byteOrder) : base(other, byteOrder) {
        }

        public BaseRequestStreamResponsePlayback(RequestStreamResponseDownload other) : base(other) {
        }

        /// <summary>
        /// It is not filled from the command and no constructor here copies it.
        /// </summary>
        public PlaybackParams PlaybackParams { get; set; }
    }

    public class RequestStreamResponsePlayback : BaseRequestStreamResponsePlayback<VideoParams> {
        public RequestStreamResponsePlayback(Command command,
            StreamParamsHelper.ByteOrder byteOrder = StreamParamsHelper.ByteOrder.MostSignificantByteFirst) : base(
            command, byteOrder) {
        }

        public RequestStreamResponsePlayback(BaseCommandResponse other, StreamParamsHelper.ByteOrder byteOrder)
            : base(other.Command, byteOrder) {
        }

        public RequestStreamResponsePlayback(BaseCommandResponse other) : base(other.Command,
            StreamParamsHelper.ByteOrder.MostSignificantByteFirst) {
        }

        /// <summary>
        /// These reach the generic base constructors above, so StreamParams is not copied here
        /// either.
        /// </summary>
        public RequestStreamResponsePlayback(RequestStreamResponseDownload other,
            StreamParamsHelper.ByteOrder byteOrder) : base(other, byteOrder) {
        }

        public RequestStreamResponsePlayback(RequestStreamResponseDownload other) : base(other) {
        }
    }
}
