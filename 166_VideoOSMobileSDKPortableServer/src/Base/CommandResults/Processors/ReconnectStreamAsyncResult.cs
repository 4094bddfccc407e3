/*
 * Completes a reconnect request by turning a successful reply into the matching stream response
 * and handing that response to the stream being reconnected. ProcessResult in the base class calls
 * OnCommand only for an OK result, and it does so inside its try block. So an exception thrown
 * here, including NotSupportedException for an unknown signal type, is logged there, turns the
 * result into ResultError and sends the fallback response to the failure callback.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults.Processors {
    using System;
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.Portable.Log;
    using VideoOS.Mobile.Portable.Utilities;
    using Server.Interfaces;
    using VideoOS.Mobile.Portable.VideoChannel.Params;

    /// <summary>
    ///     Implements the <see cref="IAsyncResult" /> interface
    /// </summary>
    internal class ReconnectStreamAsyncResult : CommandAsyncResultBase {
        /// <summary>
        /// May be null; in that case the reply is still parsed but no stream is initialized.
        /// </summary>
        private readonly IBaseStream _video;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ReconnectStreamAsyncResult" /> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public ReconnectStreamAsyncResult(IConnection connection, IBaseStream video) : base(connection) {
            _video = video;
        }

        /// <summary>
        ///     Called when [command].
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="response">The response.</param>
        /// <returns>BaseCommandResponse.</returns>
        public override BaseCommandResponse OnCommand(Command request, Command response) {
            BaseCommandResponse strangeResult = null;
            // Only RequestStream replies are typed; any other kind is wrapped as a plain
            // BaseCommandResponse and logged as an error.
            if (response.GetCommandKind() == Command.CommandKinds.RequestStream) {
                request.ConvertToDictionary(Command.ParamsType.Input);
                // The signal type comes from the original request's input parameters, not from the
                // reply, and a request without SignalType makes the indexer throw.
                var outputParams = request.GetDictionary(Command.ParamsType.Input);
                var signalType = outputParams["SignalType"];
                var streamType = StreamParamsHelper.StreamType.Unknown.GetDescription();
                if (outputParams.ContainsKey("StreamType"))
                    streamType = outputParams["StreamType"];
                // Most-significant-byte-first is only the default, because each response
                // constructor replaces it when the reply carries a ByteOrder parameter.
                var byteOrder = StreamParamsHelper.ByteOrder.MostSignificantByteFirst;
                if (signalType == StreamParamsHelper.SignalType.Live.GetDescription()) {
                    var onImage = new RequestStreamResponseLive(response, byteOrder);
                    _video?.Initialize(onImage);
                    strangeResult = onImage;
                } else if (signalType == StreamParamsHelper.SignalType.Playback.GetDescription()) {
                    var onImage = new RequestStreamResponsePlayback(response, byteOrder);
                    _video?.Initialize(onImage);
                    strangeResult = onImage;
                } else if (signalType == StreamParamsHelper.SignalType.Upload.GetDescription()) {
                    var onImage = new RequestStreamResponseUpload(response, byteOrder);
                    (_video as IVideoUpload)?.Initialize(onImage);
                    strangeResult = onImage;
                } else
                    throw new NotSupportedException();
            } else {
                strangeResult = new BaseCommandResponse(response);
                Logger.Instance.Log(LogContent.Error, "ReconnectStreamAsyncResult.OnCommand",
                    "Wrong processing response object attached to this command kind: " +
                    response.GetCommandKind().ToString(), null);
            }

            return strangeResult;
        }
    }
}
