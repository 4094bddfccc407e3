/*
 * Reads the generic part of a download stream reply: the source frame width and height, on top of
 * the ids and byte order that RequestStreamResponse parses. StreamParams is never read from the
 * command; callers assign it, and only the copy constructors carry it over from another instance.
 * Video, audio and playback replies derive from this class with their own parameter type.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using System;
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.Portable.VideoChannel.Params;

    public interface IBaseRequestStreamResponseDownload<out T> where T : StreamParams {
        int SourceWidth { get; }
        int SourceHeight { get; }
        T StreamParams { get; }
    }

    public class
        BaseRequestStreamResponseDownload<T> : RequestStreamResponse, IBaseRequestStreamResponseDownload<T>
        where T : StreamParams {
        public BaseRequestStreamResponseDownload(Command command,
            StreamParamsHelper.ByteOrder byteOrder = StreamParamsHelper.ByteOrder.MostSignificantByteFirst) : base(
            command, byteOrder) {
            var parameters = command.GetDictionary();
            // A missing key leaves the size at 0, and a non-numeric value makes Convert.ToInt32
            // throw.
            if (parameters.ContainsKey("SrcWidth"))
                SourceWidth = Convert.ToInt32(parameters["SrcWidth"]);
            if (parameters.ContainsKey("SrcHeight"))
                SourceHeight = Convert.ToInt32(parameters["SrcHeight"]);
        }

        public BaseRequestStreamResponseDownload(BaseCommandResponse other, StreamParamsHelper.ByteOrder byteOrder)
            : this(other.Command, byteOrder) {
        }

        public BaseRequestStreamResponseDownload(BaseCommandResponse other) : this(other.Command,
            StreamParamsHelper.ByteOrder.MostSignificantByteFirst) {
        }

        public BaseRequestStreamResponseDownload(BaseRequestStreamResponseDownload<T> other,
            StreamParamsHelper.ByteOrder byteOrder) : this((BaseCommandResponse) other, byteOrder) {
            StreamParams = other.StreamParams;
        }

        public BaseRequestStreamResponseDownload(BaseRequestStreamResponseDownload<T> other) : this(
            (BaseCommandResponse) other) {
            StreamParams = other.StreamParams;
        }

        public int SourceWidth { get; private set; }
        public int SourceHeight { get; private set; }
        public T StreamParams { get; set; }
    }
}
