/*
 * Push (upload) audio stream that also turns device-state replies into a per-speaker status map.
 * The constructor points the base's _pushStreamSub.GetDeviceState delegate at GetDeviceState,
 * which reads the reply stream, parses its headers and hands a dictionary of item id to error code
 * to whoever set GetSpeakerState.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Audio
{
    public class PushToTalk : PushStream<AudioParams, MicrophoneCapabilities, AudioStreamControl, PushStreamData>
    {
        /// <summary>
        /// Receives the speaker map built in GetDeviceState; left null, the map is built and then
        /// dropped.
        /// </summary>
        public Action<Dictionary<Guid, int>> GetSpeakerState;
        internal PushToTalk(RequestStreamResponseUpload response, IConnection iConnection, IOnVideoStream onVideoStream = null, string alias = "MeltaLioMobile/Audio")
            : base(response, iConnection, onVideoStream, alias)
        {
            // Whatever invokes this delegate on the base's subscription object passes its response
            // stream into GetDeviceState below.
            _pushStreamSub.GetDeviceState = GetDeviceState;
        }

        internal override AudioStreamControl CreateStreamControl(IConnection connection, Guid streamId)
        {
            // Unlike the live and playback audio types, no change-success callback is passed here.
            return new AudioStreamControl(connection, streamId, null);
        }

        public void GetDeviceState(Stream responseStream)
        {
            var bytes = new byte[0];
            using (var memoryStream = new MemoryStream())
            {
                // The whole stream is buffered first because ByteBuffer works on a byte array with
                // offset and length.
                responseStream.CopyTo(memoryStream);
                bytes = memoryStream.ToArray();
            }
            // An empty reply produces no callback at all, not an empty dictionary.
            if (bytes.Length == 0)
            {
                return;
            }

            var buffer = new ByteBuffer(bytes, 0, bytes.Length);
            // The main header must be read first; ExtractHeader takes it as input to read the
            // following header from the same buffer.
            var mainHeader = FrameExtractor.ExtractMainHeader(buffer, false);
            var extractHeader = FrameExtractor.ExtractHeader(buffer, mainHeader, false);
            Dictionary<Guid, int> speakerState = new Dictionary<Guid, int>();
            foreach (var info in extractHeader.DeviceStateInfoList)
            {
                // Dictionary.Add throws on a repeated key, so two entries with the same ItemID end
                // parsing with an exception. Each ErrorCode is stored as its integer value.
                speakerState.Add(info.ItemID, (int)info.ErrorCode);
            }
            GetSpeakerState?.Invoke(speakerState);
        }
    }
}
