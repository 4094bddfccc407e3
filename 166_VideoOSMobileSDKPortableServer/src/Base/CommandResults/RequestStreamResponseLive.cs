/*
 * Adds no state to RequestStreamResponseDownload. Each constructor only forwards, so a live reply
 * behaves exactly like the download reply it wraps.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.Portable.VideoChannel.Params;

    /// <summary>
    ///     These classes should not be used, but must be included for backward compatibility with external code
    /// </summary>
    /// <seealso cref="RequestStreamResponseDownload" />
    public class RequestStreamResponseLive : RequestStreamResponseDownload {
        public RequestStreamResponseLive(Command command,
            StreamParamsHelper.ByteOrder byteOrder = StreamParamsHelper.ByteOrder.MostSignificantByteFirst) : base(
            command, byteOrder) {
        }

        /// <summary>
        /// Both overloads re-parse the other reply's command and leave StreamParams unset.
        /// </summary>
        public RequestStreamResponseLive(BaseCommandResponse other, StreamParamsHelper.ByteOrder byteOrder)
            : this(other.Command, byteOrder) {
        }

        public RequestStreamResponseLive(BaseCommandResponse other) : this(other.Command,
            StreamParamsHelper.ByteOrder.MostSignificantByteFirst) {
        }

        /// <summary>
        /// These go to the download copy constructors, which re-parse the command and copy
        /// StreamParams.
        /// </summary>
        public RequestStreamResponseLive(RequestStreamResponseDownload other, StreamParamsHelper.ByteOrder byteOrder)
            : base(other, byteOrder) {
        }

        public RequestStreamResponseLive(RequestStreamResponseDownload other) : base(other) {
        }
    }
}
