// Stand-in for the WebRTC stack that VideoOS.WebRTC (239) names (VideoOS.WebRTC.Core.*), which
// stands in no part and no registry serves. The configuration, state and description types that
// 239 uses; own code written from its callers.
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using SIPSorceryMedia.Abstractions;

namespace VideoOS.WebRTC.Core.Net
{
    public enum RTCPeerConnectionState { closed, failed, disconnected, @new, connecting, connected }

    public enum RTCIceConnectionState { closed, failed, disconnected, @new, checking, connected }

    public enum RTCIceGatheringState { @new, gathering, complete }

    public enum RTCSdpType { answer, offer, pranswer, rollback }

    public enum MediaStreamStatusEnum { SendRecv, SendOnly, RecvOnly, Inactive }

    public enum DataChannelPayloadProtocols { WebRTC_String, WebRTC_Binary }

    /// <summary>What setRemoteDescription made of the remote description.</summary>
    public enum SetDescriptionResultEnum
    {
        OK,
        Error,
        WrongSdpType,
        MediaCountMismatch,
        AudioIncompatible,
        VideoIncompatible,
        NoMatchingMediaType
    }

    public class RTCIceServer
    {
        public string urls { get; set; }
        public string username { get; set; }
        public string credential { get; set; }
    }

    public class RTCConfiguration
    {
        public List<RTCIceServer> iceServers { get; set; } = new List<RTCIceServer>();
    }

    public class RTCOfferOptions
    {
    }

    public class RTCDataChannelInit
    {
        public bool? ordered { get; set; }
        public string protocol { get; set; }
    }

    /// <summary>A track to send or receive, with the formats it offers.</summary>
    public class MediaStreamTrack
    {
        public string Kind { get; }
        public List<VideoFormat> VideoFormats { get; } = new List<VideoFormat>();
        public List<AudioFormat> AudioFormats { get; } = new List<AudioFormat>();
        public MediaStreamStatusEnum StreamStatus { get; }

        /// <summary>RTP timestamp of the next sample, advanced by each sample's duration.</summary>
        public uint Timestamp { get; internal set; }

        public MediaStreamTrack(List<VideoFormat> formats, MediaStreamStatusEnum streamStatus)
        {
            Kind = "video";
            VideoFormats.AddRange(formats);
            StreamStatus = streamStatus;
        }

        public MediaStreamTrack(List<AudioFormat> formats, MediaStreamStatusEnum streamStatus)
        {
            Kind = "audio";
            AudioFormats.AddRange(formats);
            StreamStatus = streamStatus;
        }
    }

    /// <summary>A session description as the browser API hands it: {"type": ..., "sdp": ...}.</summary>
    public class RTCSessionDescriptionInit
    {
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public RTCSdpType type { get; set; }
        public string sdp { get; set; }

        public string toJSON()
        {
            return JsonSerializer.Serialize(this);
        }

        /// <summary>Reads the JSON form; false when it is no JSON object or holds no SDP text.</summary>
        public static bool TryParse(string json, out RTCSessionDescriptionInit init)
        {
            init = null;
            try
            {
                init = JsonSerializer.Deserialize<RTCSessionDescriptionInit>(json, JsonOptions.CaseInsensitive);
            }
            catch (JsonException)
            {
                return false;
            }
            return init != null && !string.IsNullOrWhiteSpace(init.sdp);
        }
    }

    internal static class JsonOptions
    {
        internal static readonly JsonSerializerOptions CaseInsensitive = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            Converters = { new JsonStringEnumConverter() }
        };
    }
}
