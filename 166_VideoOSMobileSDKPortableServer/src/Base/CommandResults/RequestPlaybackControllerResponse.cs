/*
 * Parses a playback controller reply into its id and byte order and exposes them through the
 * download reply interface. The controller id is published as VideoId. The frame size is not
 * supported here, and StreamParams stays null until a caller assigns it.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using System;
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.Portable.Utilities;
    using VideoOS.Mobile.Portable.VideoChannel.Params;

    public class RequestPlaybackControllerResponse : BaseCommandResponse, IRequestStreamResponseDownload {
        public RequestPlaybackControllerResponse(Command tCommand,
            StreamParamsHelper.ByteOrder byteOrder = StreamParamsHelper.ByteOrder.MostSignificantByteFirst) : base(
            tCommand) {
            System.Collections.Generic.Dictionary<string, string> parameters = tCommand.GetDictionary();
            if (parameters.ContainsKey("PlaybackControllerId"))
                VideoId = new Guid(parameters["PlaybackControllerId"]);
            // The argument is only a default; a ByteOrder parameter in the reply overrides it.
            ByteOrder = byteOrder;
            if (parameters.ContainsKey("ByteOrder"))
                ByteOrder = parameters["ByteOrder"].EnumConverter<StreamParamsHelper.ByteOrder>();
        }

        public RequestPlaybackControllerResponse(BaseCommandResponse other, StreamParamsHelper.ByteOrder byteOrder) :
            this(other.Command, byteOrder) {
        }

        public RequestPlaybackControllerResponse(BaseCommandResponse other) : this(other.Command,
            StreamParamsHelper.ByteOrder.MostSignificantByteFirst) {
        }

        public Guid VideoId { get; private set; }
        public StreamParamsHelper.ByteOrder ByteOrder { get; private set; }
        /// <summary>
        /// Reading either size property throws NotSupportedException, so code that handles
        /// IRequestStreamResponseDownload must not read them for this type.
        /// </summary>
        public int SourceWidth => throw new NotSupportedException();
        public int SourceHeight => throw new NotSupportedException();
        public VideoParams StreamParams { get; set; }
        public VideoParams VideoParams => StreamParams;
    }
}
