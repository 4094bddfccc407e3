// Stand-in for the WebRTC stack that VideoOS.WebRTC (239) names (VideoOS.WebRTC.Core.*), which
// stands in no part and no registry serves. The peer connection does the signalling half for
// real: it writes the offer from its tracks and data channels (ICE credentials, the SHA-256
// fingerprint of its own self-signed certificate), gathers host candidates on a UDP socket of
// this machine, parses the remote answer, negotiates the formats and takes remote candidates
// (resolving ".local" names through the RTP channel's resolver). It has no media transport: no
// ICE connectivity checks, DTLS, SRTP or SCTP, so its connection state stays "new" until it is
// closed, and samples handed to it only advance their track's RTP timestamp.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using SIPSorceryMedia.Abstractions;
using VideoOS.WebRTC.Core.Sys;

namespace VideoOS.WebRTC.Core.Net
{
    public delegate void OnDataChannelMessageDelegate(RTCDataChannel dc, DataChannelPayloadProtocols protocol, byte[] data);

    public class RTCDataChannel
    {
        public string label { get; }
        public string protocol { get; }
        public ushort? id { get; internal set; }

        public event OnDataChannelMessageDelegate onmessage;

        /// <summary>Messages sent while no SCTP association carries them.</summary>
        public List<byte[]> PendingMessages { get; } = new List<byte[]>();

        public RTCDataChannel(string label, RTCDataChannelInit init = null)
        {
            this.label = label;
            protocol = init?.protocol ?? string.Empty;
        }

        public void send(string message)
        {
            PendingMessages.Add(Encoding.UTF8.GetBytes(message ?? string.Empty));
        }
    }

    /// <summary>The RTP channel of a peer connection: here only its resolver of mDNS host names.</summary>
    public class RTPChannel
    {
        public Func<string, Task<IPAddress[]>> MdnsGetAddresses { get; set; }
    }

    public class RTCPeerConnection : IDisposable
    {
        private readonly RTCConfiguration _configuration;
        private readonly List<MediaStreamTrack> _tracks = new List<MediaStreamTrack>();
        private readonly List<RTCDataChannel> _dataChannels = new List<RTCDataChannel>();
        private readonly RTPChannel _rtpChannel = new RTPChannel();
        private readonly string _iceUfrag = Crypto.GetRandomIceString(4);
        private readonly string _icePwd = Crypto.GetRandomIceString(24);
        private readonly ulong _sessionId = Crypto.GetRandomULong();
        private readonly string _fingerprint;
        private UdpClient _rtpSocket;
        private int _sessionVersion;

        public RTCSessionDescriptionInit localDescription { get; private set; }
        public RTCSessionDescriptionInit remoteDescription { get; private set; }
        public RTCPeerConnectionState connectionState { get; private set; } = RTCPeerConnectionState.@new;
        public RTCIceGatheringState iceGatheringState { get; private set; } = RTCIceGatheringState.@new;
        public List<RTCIceCandidate> RemoteCandidates { get; } = new List<RTCIceCandidate>();
        public IReadOnlyList<RTCIceServer> IceServers => _configuration.iceServers;

        public event Action<RTCPeerConnectionState> onconnectionstatechange;
        public event Action<RTCIceCandidate> onicecandidate;
        public event Action<RTCIceCandidate, string> onicecandidateerror;
        public event Action<RTCIceConnectionState> oniceconnectionstatechange;
        public event Action<RTCIceGatheringState> onicegatheringstatechange;
        public event Action onnegotiationneeded;
        public event Action<RTCDataChannel> ondatachannel;
        public event Action<List<VideoFormat>> OnVideoFormatsNegotiated;
        public event Action<List<AudioFormat>> OnAudioFormatsNegotiated;

        public RTCPeerConnection(RTCConfiguration configuration)
        {
            _configuration = configuration ?? new RTCConfiguration();
            using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var request = new CertificateRequest("CN=WebRTC", key, HashAlgorithmName.SHA256);
            using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30));
            _fingerprint = "sha-256 " + string.Join(":", SHA256.HashData(certificate.RawData).Select(b => b.ToString("X2")));
        }

        public RTPChannel GetRtpChannel() => _rtpChannel;

        public void addTrack(MediaStreamTrack track)
        {
            _tracks.Add(track);
            onnegotiationneeded?.Invoke();
        }

        public Task<RTCDataChannel> createDataChannel(string label, RTCDataChannelInit init)
        {
            var channel = new RTCDataChannel(label, init) { id = (ushort)(_dataChannels.Count * 2) };
            _dataChannels.Add(channel);
            onnegotiationneeded?.Invoke();
            return Task.FromResult(channel);
        }

        /// <summary>An offer with one section a track, then one for the data channels.</summary>
        public RTCSessionDescriptionInit createOffer(RTCOfferOptions options)
        {
            var sdp = new SDP { SessionId = _sessionId, SessionVersion = _sessionVersion++, IceUfrag = _iceUfrag, IcePwd = _icePwd, Fingerprint = _fingerprint };
            foreach (var track in _tracks)
            {
                var media = new SDPMediaAnnouncement
                {
                    Media = track.Kind,
                    Transport = "UDP/TLS/RTP/SAVPF",
                    MediaID = sdp.Media.Count.ToString(),
                    Direction = track.StreamStatus,
                    Setup = "actpass"
                };
                if (track.Kind == "video")
                {
                    media.Formats.AddRange(track.VideoFormats.Select(f => new SDPMediaFormat { ID = f.FormatID, Name = f.FormatName, ClockRate = f.ClockRate, Parameters = f.Parameters }));
                }
                else
                {
                    media.Formats.AddRange(track.AudioFormats.Select(f => new SDPMediaFormat { ID = f.FormatID, Name = f.FormatName, ClockRate = f.ClockRate, Channels = f.ChannelCount }));
                }
                media.FormatIds.AddRange(media.Formats.Select(f => f.ID.ToString()));
                sdp.Media.Add(media);
            }
            if (_dataChannels.Count > 0)
            {
                var application = new SDPMediaAnnouncement { Media = "application", Transport = "UDP/DTLS/SCTP", MediaID = sdp.Media.Count.ToString(), Setup = "actpass", SctpPort = 5000 };
                application.FormatIds.Add("webrtc-datachannel");
                sdp.Media.Add(application);
            }
            sdp.Bundle.AddRange(sdp.Media.Select(m => m.MediaID));
            return new RTCSessionDescriptionInit { type = RTCSdpType.offer, sdp = sdp.ToString() };
        }

        /// <summary>Keeps the description and gathers this machine's host candidates on one UDP socket.</summary>
        public Task setLocalDescription(RTCSessionDescriptionInit init)
        {
            localDescription = init;
            if (iceGatheringState != RTCIceGatheringState.@new)
            {
                return Task.CompletedTask;
            }
            SetGatheringState(RTCIceGatheringState.gathering);
            // Only host candidates from this machine's IPv4 interfaces are produced. The ICE
            // servers in the configuration are never contacted, so no server-reflexive or relay
            // candidates appear, as they would from an ICE agent that uses STUN or TURN servers.
            _rtpSocket = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
            int port = ((IPEndPoint)_rtpSocket.Client.LocalEndPoint).Port;
            var addresses = GetLocalAddresses();
            for (int i = 0; i < addresses.Count; i++)
            {
                var candidate = new RTCIceCandidate
                {
                    foundation = Foundation("host", addresses[i]),
                    component = 1,
                    protocol = "udp",
                    // RFC 8445 5.1.2.1: type preference 126 for host, local preference by order.
                    priority = (uint)((126 << 24) + ((65535 - i) << 8) + (256 - 1)),
                    address = addresses[i].ToString(),
                    port = port,
                    type = "host",
                    sdpMid = "0",
                    sdpMLineIndex = 0,
                    usernameFragment = _iceUfrag
                };
                onicecandidate?.Invoke(candidate);
            }
            SetGatheringState(RTCIceGatheringState.complete);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Takes the remote answer: checks that it answers this offer section by section and hands
        /// the formats both sides share to the negotiation events.
        /// </summary>
        public SetDescriptionResultEnum setRemoteDescription(RTCSessionDescriptionInit init)
        {
            // Only an answer to a local offer is accepted. A remote offer gives WrongSdpType here,
            // whereas a WebRTC peer may also take the answering role.
            if (init?.type != RTCSdpType.answer || localDescription?.type != RTCSdpType.offer)
            {
                return SetDescriptionResultEnum.WrongSdpType;
            }
            SDP remote;
            SDP local;
            try
            {
                remote = SDP.ParseSDPDescription(init.sdp);
                local = SDP.ParseSDPDescription(localDescription.sdp);
            }
            catch (FormatException)
            {
                return SetDescriptionResultEnum.Error;
            }
            if (remote.Media.Count != local.Media.Count)
            {
                return SetDescriptionResultEnum.MediaCountMismatch;
            }
            var videoFormats = new List<VideoFormat>();
            var audioFormats = new List<AudioFormat>();
            for (int i = 0; i < remote.Media.Count; i++)
            {
                var answered = remote.Media[i];
                var offered = local.Media[i];
                if (answered.Media != offered.Media)
                {
                    return SetDescriptionResultEnum.NoMatchingMediaType;
                }
                if (answered.Port == 0 || answered.Direction == MediaStreamStatusEnum.Inactive || answered.Media == "application")
                {
                    continue;
                }
                // A format is shared where the answer keeps the offer's payload type and encoding name.
                var shared = answered.FormatIds
                    .Select(id => offered.Formats.FirstOrDefault(f => f.ID.ToString() == id))
                    .Where(f => f != null && answered.Formats.Any(a => a.ID == f.ID && string.Equals(a.Name, f.Name, StringComparison.OrdinalIgnoreCase)))
                    .ToList();
                if (answered.Media == "video")
                {
                    var track = _tracks.First(t => t.Kind == "video");
                    videoFormats.AddRange(shared.Select(f => track.VideoFormats.First(v => v.FormatID == f.ID)));
                    if (videoFormats.Count == 0)
                    {
                        return SetDescriptionResultEnum.VideoIncompatible;
                    }
                }
                else if (answered.Media == "audio")
                {
                    var track = _tracks.First(t => t.Kind == "audio");
                    audioFormats.AddRange(shared.Select(f => track.AudioFormats.First(a => a.FormatID == f.ID)));
                    if (audioFormats.Count == 0)
                    {
                        return SetDescriptionResultEnum.AudioIncompatible;
                    }
                }
                foreach (var candidate in answered.Candidates)
                {
                    addIceCandidate(new RTCIceCandidateInit { candidate = candidate, sdpMid = answered.MediaID, sdpMLineIndex = i });
                }
            }
            remoteDescription = init;
            if (videoFormats.Count > 0)
            {
                OnVideoFormatsNegotiated?.Invoke(videoFormats);
            }
            if (audioFormats.Count > 0)
            {
                OnAudioFormatsNegotiated?.Invoke(audioFormats);
            }
            return SetDescriptionResultEnum.OK;
        }

        /// <summary>Adds a remote candidate; a ".local" host is resolved through the RTP channel's resolver.</summary>
        public void addIceCandidate(RTCIceCandidateInit candidateInit)
        {
            var candidate = new RTCIceCandidate();
            if (!RTCIceCandidate.TryParseAttribute(candidateInit?.candidate, candidate))
            {
                onicecandidateerror?.Invoke(candidate, "Could not parse the remote candidate.");
                return;
            }
            candidate.sdpMid = candidateInit.sdpMid;
            candidate.sdpMLineIndex = candidateInit.sdpMLineIndex ?? 0;
            if (candidate.address.EndsWith(".local", StringComparison.OrdinalIgnoreCase) && _rtpChannel.MdnsGetAddresses != null)
            {
                var resolved = _rtpChannel.MdnsGetAddresses(candidate.address).Result;
                if (resolved.Length == 0)
                {
                    onicecandidateerror?.Invoke(candidate, "Could not resolve the mDNS host name.");
                    return;
                }
                candidate.address = resolved[0].ToString();
            }
            RemoteCandidates.Add(candidate);
        }

        public void SendVideo(uint durationRtpUnits, byte[] sample) => Send("video", durationRtpUnits);

        public void SendAudio(uint durationRtpUnits, byte[] sample) => Send("audio", durationRtpUnits);

        private void Send(string kind, uint durationRtpUnits)
        {
            var track = _tracks.FirstOrDefault(t => t.Kind == kind);
            if (track != null)
            {
                track.Timestamp += durationRtpUnits;
            }
        }

        /// <summary>Closes once: the socket is released and the state change reported.</summary>
        public void Close(string reason)
        {
            if (connectionState == RTCPeerConnectionState.closed)
            {
                return;
            }
            connectionState = RTCPeerConnectionState.closed;
            _rtpSocket?.Dispose();
            _rtpSocket = null;
            oniceconnectionstatechange?.Invoke(RTCIceConnectionState.closed);
            onconnectionstatechange?.Invoke(RTCPeerConnectionState.closed);
        }

        public void Dispose() => Close("disposed");

        private void SetGatheringState(RTCIceGatheringState state)
        {
            iceGatheringState = state;
            onicegatheringstatechange?.Invoke(state);
        }

        private static List<IPAddress> GetLocalAddresses()
        {
            var addresses = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Select(u => u.Address)
                .Where(a => a.AddressFamily == AddressFamily.InterNetwork)
                .ToList();
            if (addresses.Count == 0)
            {
                addresses.Add(IPAddress.Loopback);
            }
            return addresses;
        }

        /// <summary>The same foundation for candidates of one type, base address and protocol (RFC 8445 5.1.1.3).</summary>
        private static string Foundation(string type, IPAddress address)
        {
            uint hash = 2166136261;
            foreach (byte b in Encoding.ASCII.GetBytes(type + address + "udp"))
            {
                hash = (hash ^ b) * 16777619;
            }
            return hash.ToString();
        }
    }
}
