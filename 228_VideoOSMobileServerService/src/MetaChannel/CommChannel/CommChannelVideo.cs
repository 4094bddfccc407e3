/*
 * Handles a client request to open a video-related stream. The command input is parsed into video
 * parameters, corrected, checked, and then tested against configuration and feature flags to see
 * whether the requested output kind is switched off. Only after all of that passes does the
 * request get a new stream id and get dispatched by signal type. Outgoing signals go to the shared
 * CommChannelStream with a flag value chosen by stream type, and audio-in goes to
 * ProcessCommandRequestStreamIn. Every failure, including any exception, becomes an ErrorCodes
 * result, and the command is always marked for logging.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.VideoChannel;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.Utilities;
using VideoOS.Mobile.Server.Service.VideoSource;

using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Server.Service.VideoSource.Controllers;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal partial class CommChannelVideo
    {
        /// <summary>
        /// Shared stream handler supplied by the caller; live, playback, audio and metadata
        /// requests are handed to it rather than handled here.
        /// </summary>
        private readonly CommChannelStream _commChannelStream;

        public CommChannelVideo(CommChannelStream commChannelStream)
        {
            _commChannelStream = commChannelStream;
        }

        /// <summary>
        /// Checks if the requested stream output of the client is disabled 
        /// </summary>
        /// <param name="streamType"> StreamType for the resquest</param>
        /// <returns>
        /// ErrorCodes.ProcomErrorStreamingOutDisabled if the requested stream output is disabled, otherwise OK code. 
        /// </returns>
        private ErrorCodes CheckRequestVideoStreamOutIsDisabled(VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamType streamType)
        {
            // HTTPS-JPEG is disabled
            if ((streamType == VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamType.HTTPS && !DrarivelConfiguration.Instance.TranscodedStreamingEnabled) ||
                // Direct streaming for Live is disabled
                (streamType == VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamType.Http && !ServerFeaturesFlags.DirectStreamingLiveEnabled()))
            {
                return ErrorCodes.ProcomErrorStreamingOutDisabled;
            }
            // Tcp, and any stream type other than HTTPS and Http, always passes this check.
            return ErrorCodes.OK;
        }
        public ErrorCodes ProcessCommandRequestStream(Command tCommand, string tChannelID, VideoOS.Mobile.MetaChannel.IInputResponse iResponse)
        {
            var responseCode = ErrorCodes.OK;
            var logStrings = new List<string>();

            // Tags the request with the video stream data type; it is appended to InputParams
            // before ConvertToDictionary is called on the input params.
            tCommand.InputParams.Add(new Parameter("StreamDataType", VideoOS.Mobile.Portable.Utilities.EnumsHelper.GetDescription(VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamDataType.Video)));
            tCommand.ConvertToDictionary(Command.ParamsType.Input);
            try
            {
                var videoParams = new VideoParams(tCommand, 368705531u, true);

                Log.Instance.LogDebug("MetaChannel.ProcessCommandRequestStream {DestWidth} x {Destheight}", videoParams.DestWidth, videoParams.DestHeight);

                VideoParams correctedVideoParams = videoParams;
                correctedVideoParams.CorrectRequestParams();

                VideoChannelParams channelParams = new VideoChannelParams();
                channelParams.InitiliazeFromVideoParams(correctedVideoParams);
                channelParams.InitiliazeFromInputResponse(iResponse);

                // The checks form a chain: CheckStreamParams, then the disabled-output check, then
                // ValidateParams below, each run only while the previous result is OK, so the
                // first failure is the one returned.
                responseCode = correctedVideoParams.CheckStreamParams(32u);
                if (responseCode == ErrorCodes.OK)
                {
                    // HTTPS-JPEG stream/Direct Streaming for Live is disabled
                    responseCode = CheckRequestVideoStreamOutIsDisabled(correctedVideoParams.StreamType);
                }

                // The value is 97 by default and 7267 for Tcp or HTTPS streams; it is computed
                // even after a failed check but only used in the dispatch below.
                uint flagsForItem = 97u;
                if (correctedVideoParams.StreamType == VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamType.Tcp
                    || correctedVideoParams.StreamType == VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.StreamType.HTTPS)
                {
                    flagsForItem = 7267u;
                }

                if (responseCode == ErrorCodes.OK)
                {
                    responseCode = correctedVideoParams.ValidateParams();
                }

                if (responseCode == ErrorCodes.OK)
                {
                    // One new Guid serves as both the video id and the channel stream id, and it
                    // is later added to the log strings.
                    correctedVideoParams.VideoId = channelParams.StreamId = Guid.NewGuid();

                    switch (correctedVideoParams.SignalType)
                    {
                        case VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.SignalType.Live:
                        case VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.SignalType.Playback:
                        case VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.SignalType.Audio:
                        case VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.SignalType.Metadata:
                            responseCode = _commChannelStream.ProcessCommandRequestStreamOut(tCommand, correctedVideoParams, channelParams, VideoChannelOut.CreateChannel, flagsForItem);
                            break;

                        case VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper.SignalType.AudioIn:
                            responseCode = ProcessCommandRequestStreamIn(tCommand, correctedVideoParams, channelParams);
                            break;

                        // Live and playback video, audio, metadata and audio-in signals open a
                        // channel. Any other signal type is rejected as invalid.
                        default:
                            responseCode = ErrorCodes.ProcomErrorParamInvalid;
                            break;
                    }
                }

                // A ResourceNotFound from either dispatch path reaches the client as
                // VideoStreamItemNotFound.
                if (responseCode == ErrorCodes.ProcomErrorResourceNotFound)
                {
                    responseCode = ErrorCodes.ProcomErrorVideoStreamItemNotFound;
                }

                if (responseCode == ErrorCodes.OK)
                {
                    // Thumbnail request parameters are added to the command only when the stream
                    // was opened successfully.
                    ThumbnailManager.Instance.FillRequestParams(correctedVideoParams.ItemId, tCommand);
                }

                // Runs whether or not the request succeeded, so failed requests are logged with
                // their ids too.
                logStrings.Add(correctedVideoParams.VideoId.ToString());
                logStrings.Add(correctedVideoParams.ItemId.ToString());
            }
            catch (Exception exc)
            {
                // Any exception in the try block yields ProcomErrorInternal; if it is thrown
                // before the ids are added, the log strings stay empty.
                Log.Instance.LogError(exc, "CommChannelVideo.ProcessCommandRequestStream");
                responseCode = ErrorCodes.ProcomErrorInternal;
            }

            // Set after the try/catch so that every outcome, success or failure, is logged.
            tCommand.LogCommand = true;
            tCommand.LogStrings = logStrings;

            return responseCode;
        }
    }
}
