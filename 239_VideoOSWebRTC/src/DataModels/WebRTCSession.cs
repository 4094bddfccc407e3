/*
 * Runs one server-side WebRTC session that sends video, audio or both from the given sources to a
 * remote peer. The constructor wires the peer connection events, creates the server data channel
 * and installs an mDNS resolver. It then starts a 60-second initiation timer and builds the SDP
 * offer, which adds send-only tracks and starts ICE gathering. Gathered candidates are kept in
 * ServerIceCandidates and pushed through OnNewIceCandidate. Connection state changes start or stop
 * the media sources and close the session through the session handler. Client data channels using
 * the commands protocol pass JSON to VideoOSCommandsProtocolHandler and receive its Response.
 */
using Microsoft.Extensions.Logging;
using SIPSorceryMedia.Abstractions;
using System.Net;
using VideoOS.WebRTC.Core.Net;
using VideoOS.WebRTC.DataModel;
using VideoOS.WebRTC.DataModel.Commands;
using VideoOS.WebRTC.DataModel.Internal;
using VideoOS.WebRTC.Exceptions;
using VideoOS.WebRTC.Helpers;

namespace VideoOS.WebRTC.DataModels;

public class WebRTCSession
{
    private Microsoft.Extensions.Logging.ILogger<WebRTCSession> _logger;
    private readonly ISessionHandler _sessionHandler;
    private readonly IDrarivelVideoSource _videoSource;
    private readonly IAudioSource _audioSource;
    /// <summary>
    /// Client channels are keyed by label, so a later channel with the same label replaces the
    /// earlier one.
    /// </summary>
    private Dictionary<string, RTCDataChannel> _clientDataChannels = new ();
    /// <summary>
    /// Set by the first connection state change of any kind; the initiation timer checks only this
    /// flag.
    /// </summary>
    private bool _initiationStarted = false;
    private System.Threading.Timer? _initiationTimer;
    /// <summary>
    /// 60,000 ms, so a session that sees no connection state change within a minute is closed.
    /// </summary>
    private readonly int _initiationTimeout = 60_000;
    private VideoOSCommandsProtocolHandler _protocolHandler;
    public Guid SessionId { get; }
    public string OfferSDP { get; }
    public string AnswerSDP { get; set; }
    public string Resolution { get { return "NotInUse"; } }

    public List<string> ServerIceCandidates { get; set; }
    public List<string> ClientIceCandidates { get; set; }
    public RTCDataChannel ServerDataChannel { get; }
    public RTCPeerConnection PeerConnection { get; }
    public IDrarivelVideoSource VideoSource { get => _videoSource;  }
    public IAudioSource AudioSource { get => _audioSource;  }
    public VideoOS.Platform.UserContext? UserContext { get; set; }
    public DateTime? PlaybackTime { get; set; }
    
    
    /// <summary>
    /// Backing delegate for OnNewIceCandidate; the custom accessors change it under
    /// _onIceCandidateLock.
    /// </summary>
    private event Action<TrickleIceCandidate>? _onNewIceCandidate;
    private object _onIceCandidateLock = new object();
    /// <summary>
    /// Cleared on the first subscription so that buffered candidates are replayed only once.
    /// </summary>
    private bool _isFirstSubscriber = true;
    public event Action<TrickleIceCandidate>? OnNewIceCandidate
    {
        add
        {
            lock (_onIceCandidateLock)
            {
                if (_onNewIceCandidate == null)
                {
                    _onNewIceCandidate += value;
                }

                // Gathering starts in the constructor, before anyone can subscribe. Candidates
                // found by then are replayed here to the first subscriber.
                if (_isFirstSubscriber)
                {
                    _isFirstSubscriber = false;
                    // Send previously picked up ice candidates
                    foreach (var iceCandidate in ServerIceCandidates!)
                    {
                        _onNewIceCandidate?.Invoke(new TrickleIceCandidate
                        {
                            SessionId = SessionId, IceCandidate = iceCandidate
                        });
                    }
                }
            }
        }
        remove
        {
            lock (_onIceCandidateLock)
            {
                if (_onNewIceCandidate != null)
                {
                    _onNewIceCandidate -= value;
                }
            }
        }
    }


    public event Action<Guid>? OnConnectionClose;

    /// <summary>
    /// Audio-only session: delegates with a null video source.
    /// </summary>
    public WebRTCSession(ILogger<WebRTCSession> logger, 
        IAudioSource audioSource,
        ISessionHandler sessionHandler,
        RTCPeerConnection peerConnection, VideoOSCommandsProtocolHandler protocolHandler) : this(logger, null, audioSource, sessionHandler, peerConnection, protocolHandler)
    {
    }
    
    /// <summary>
    /// Video-only session: delegates with a null audio source.
    /// </summary>
    public WebRTCSession(ILogger<WebRTCSession> logger, 
        IDrarivelVideoSource? videoSource,
        ISessionHandler sessionHandler,
        RTCPeerConnection peerConnection, VideoOSCommandsProtocolHandler protocolHandler) : this(logger, videoSource, null, sessionHandler, peerConnection, protocolHandler)
    {
    }
    
    public WebRTCSession(
        ILogger<WebRTCSession> logger, 
        IDrarivelVideoSource? videoSource,
        IAudioSource? audioSource,
        ISessionHandler sessionHandler,
        RTCPeerConnection peerConnection, VideoOSCommandsProtocolHandler protocolHandler)
    {
        // The lists are created before the events are wired, because the candidate handler appends
        // to ServerIceCandidates.
        ServerIceCandidates = new ();
        ClientIceCandidates = new ();
        SessionId = Guid.NewGuid();
        _logger = logger;
        _sessionHandler = sessionHandler;
        _videoSource = videoSource;
        _audioSource = audioSource;
        PeerConnection = peerConnection;
        // Events are attached before the offer starts gathering, so no candidate or state change
        // is missed.
        SetupPeerConnectionEvents();
        // Waits synchronously for the server channel, which is created before the offer is built.
        ServerDataChannel = PeerConnection.createDataChannel("DataChannel_server", null).Result;
        _protocolHandler = protocolHandler;
        // Lets the RTP channel resolve ".local" host names from the peer through ParseMdnsAsync.
        PeerConnection.GetRtpChannel().MdnsGetAddresses = ParseMdnsAsync;
        // Fires once after _initiationTimeout ms; Timeout.Infinite as the period disables repeats.
        _initiationTimer = new Timer(OnInitiationTimeout, null, _initiationTimeout, Timeout.Infinite);
        
        try
        {
            // Waits synchronously; a failure is logged and rethrown as SessionException, so no
            // session object is returned without an offer.
            OfferSDP = CreateOfferSDP().Result;
        }
        catch (Exception e)
        {
            _logger.LogCritical("Could not create an offer.", e);
            throw new SessionException("Could not create an offer", e);
        }
    }

    /// <summary>
    /// If no connection state change has arrived by the timeout, the session handler closes the
    /// session. In either case the timer is disposed and dropped.
    /// </summary>
    private void OnInitiationTimeout(object? state)
    {
        if (_initiationStarted == false)
        {
            _sessionHandler.CloseSession(SessionId, "Initiation stalled");
        }

        _initiationTimer?.Dispose();
        _initiationTimer = null;
    }

    private void SetupPeerConnectionEvents()
    {
        if (PeerConnection == null)
        {
            throw new InvalidOperationException("Session not initialized");
        }

        // Only the connection state, candidate and data channel handlers act; the other handlers
        // only log.
        PeerConnection.onconnectionstatechange += _peerConnection_onconnectionstatechange;
        PeerConnection.onicecandidate += iceCandidate =>
            _logger.LogDebug($"OnServerIceCandidate sessionId: {SessionId}, {iceCandidate}");
        PeerConnection.onicecandidate += _peerConnection_onicecandidate;
        PeerConnection.onicecandidateerror += (iceCandidate, message) =>
            _logger.LogWarning($"OnClientIceCandidateError sessionId: {SessionId}, {iceCandidate}, message - {message}");
        PeerConnection.oniceconnectionstatechange += iceConnectionState =>
            _logger.LogDebug($"IceConnectionStateChanged sessionId: {SessionId}, {iceConnectionState}");
        PeerConnection.onicegatheringstatechange += gatheringState =>
            _logger.LogDebug($"GatheringState sessionId: {SessionId}, {gatheringState}");
        PeerConnection.onnegotiationneeded += () => _logger.LogDebug("NegotiationNeeded sessionId: {SessionId}", SessionId);
        PeerConnection.ondatachannel += _peerConnection_ondatachannel;
    }

    /// <summary>
    /// Every state change, failed included, marks initiation as started, so the timer no longer
    /// closes the session.
    /// </summary>
    private async void _peerConnection_onconnectionstatechange(RTCPeerConnectionState connectionState)
    {
        _initiationStarted = true;
        _logger.LogDebug($"ConnectionStateChange sessionId: {SessionId}, {connectionState}");
        switch (connectionState)
        {
            // Starts the sources that are present at the same time and waits for both.
            case RTCPeerConnectionState.connected:
                var startTasks = new List<Task>();
                if (_videoSource != null)
                {
                    startTasks.Add(_videoSource.StartVideo());
                }

                if (_audioSource != null)
                {
                    startTasks.Add(_audioSource.StartAudio());
                }
                await Task.WhenAll(startTasks).ConfigureAwait(true);
                break;
            // Failed closes the session without stopping the sources here, then raises
            // OnConnectionClose.
            case RTCPeerConnectionState.failed:
                _sessionHandler.CloseSession(SessionId, "ice disconnection");
                OnConnectionClose?.Invoke(SessionId);
                break;
            // Closed and disconnected both stop the sources first, then close the session and
            // raise OnConnectionClose, so a disconnect is treated as final.
            case RTCPeerConnectionState.closed:
            case RTCPeerConnectionState.disconnected:
                var closeTasks = new List<Task>();
                if (_videoSource != null)
                {
                    closeTasks.Add(_videoSource.CloseVideo());
                }

                if (_audioSource != null)
                {
                    closeTasks.Add(_audioSource.CloseAudio());
                }
                await Task.WhenAll(closeTasks).ConfigureAwait(true);
                _sessionHandler.CloseSession(SessionId, "Connection closed");
                OnConnectionClose?.Invoke(SessionId);
                break;
        }        
    }

    private void _peerConnection_ondatachannel(RTCDataChannel clientChannel)
    {
        _clientDataChannels[clientChannel.label] = clientChannel;
        // Only channels whose protocol is "videoos-commands" get a message handler; other channels
        // are only stored.
        if(clientChannel.protocol == "videoos-commands") // PTZCommand
        {
            clientChannel.onmessage += onVideoOSCommands;
        }
    }
    private void _peerConnection_onicecandidate(RTCIceCandidate obj)
    {
        // Each candidate goes to the current subscriber and is also kept, so a first subscriber
        // who arrives later still receives it in the replay.
        _onNewIceCandidate?.Invoke(new TrickleIceCandidate
        {
            SessionId = SessionId, IceCandidate = obj.toJSON() });
        ServerIceCandidates!.Add(obj.toJSON());
    }

    private void onVideoOSCommands(RTCDataChannel dc, DataChannelPayloadProtocols protocol, byte[] data)
    {
        // Without a video source, commands are dropped and nothing is sent back.
        if (_videoSource == null)
        {
            return;
        }
        try
        {
            var stringJson = System.Text.Encoding.UTF8.GetString(data);
            // Malformed JSON or a top level that is not an object throws here. The text "null"
            // gives a null object, which HandleProtocolCommand rejects by throwing. In each case
            // the error is logged below and no reply is sent.
            var obj = System.Text.Json.JsonSerializer.Deserialize<System.Text.Json.Nodes.JsonObject>(stringJson);
            var result = _protocolHandler.HandleProtocolCommand(_videoSource, obj);
            // The reply goes back on the same channel as Newtonsoft JSON of the Response.
            dc.send(Newtonsoft.Json.JsonConvert.SerializeObject(result));
        }
        catch (Exception e)
        {
            _logger.LogError(e, $"Failed to handle command message sessionId: {SessionId}");
        }
    }

    private async Task<string> CreateOfferSDP()
    {
        try
        {
            // Tracks are added before createOffer so that their media sections appear in the
            // offer.
            if (_videoSource != null)
            {
                var videoTrack = new MediaStreamTrack(
                    _videoSource.GetVideoSourceFormats(), MediaStreamStatusEnum.SendOnly);
                PeerConnection.addTrack(videoTrack);
                // Encoded samples from the source are forwarded straight to the peer connection.
                _videoSource.OnVideoSourceEncodedSample += PeerConnection.SendVideo;
                _videoSource.OnVideoSourceError += VideoSource_OnVideoSourceError;
                // After negotiation, the first format in the negotiated list becomes the source's
                // output format; audio below works the same way.
                PeerConnection.OnVideoFormatsNegotiated += (videoformats) =>
                    _videoSource.SetVideoSourceFormat(videoformats[0]);
            }

            if (_audioSource != null)
            {
                var audioTrack = new MediaStreamTrack(
                    _audioSource.GetAudioSourceFormats(), MediaStreamStatusEnum.SendOnly);
                PeerConnection.addTrack(audioTrack);
                _audioSource.OnAudioSourceEncodedSample += PeerConnection.SendAudio;
                _audioSource.OnAudioSourceError += AudioSource_OnAudioSourceError;
                PeerConnection.OnAudioFormatsNegotiated += (audioformats) =>
                    _audioSource.SetAudioSourceFormat(audioformats[0]);
            }

            var offerSDP = PeerConnection.createOffer(null);
            await PeerConnection.setLocalDescription(offerSDP).ConfigureAwait(false);// Start ICE candidate gathering process
                
            // The offer is returned as JSON text and stored as OfferSDP.
            return offerSDP.toJSON();
        }
        catch (Exception e)
        {
            _logger.LogError("Failed to create SDP offer", e);
            throw new SessionException("Failed to create SDP offer", e);
        }
    }

    /// <summary>
    /// Video errors close the video source before closing the session, while audio errors below
    /// only close the session.
    /// </summary>
    private void VideoSource_OnVideoSourceError(string errorMessage)
    {
        _logger.LogError(errorMessage);
        if (_videoSource != null)
        {
            _videoSource.CloseVideo();
        }
        _sessionHandler.CloseSession(SessionId, errorMessage);
    }
    
    private void AudioSource_OnAudioSourceError(string errorMessage)
    {
        _logger.LogError("Audio source error: " + errorMessage);
        _sessionHandler.CloseSession(SessionId, errorMessage);
    }

    /// <summary>
    /// Resolves only names that end in ".local"; any other input, and any failure, yields an empty
    /// array.
    /// </summary>
    public async Task<IPAddress[]> ParseMdnsAsync(string unknownAddress)
    {
        _logger.LogDebug("Resolving mDNS address: " + unknownAddress);
        if (string.IsNullOrEmpty(unknownAddress))
        {
            return [];
        }
        
        if (unknownAddress.EndsWith(".local"))
        {
            try
            {
                var mdnsResolver = new MdnsProvider.NativeMdnsResolver();
                // The result is treated as dotted text, and each part becomes one byte. Four parts
                // give an IPv4 address. A part above 255, or a byte count other than 4 or 16,
                // throws and is caught below.
                var ipAddressStr = mdnsResolver.ResolveMdns(unknownAddress);
                if (!string.IsNullOrEmpty(ipAddressStr))
                {
                    List<byte> byteArray = new List<byte>();
                    foreach (var numStr in ipAddressStr.Split('.'))
                    {
                        byteArray.Add(byte.Parse(numStr));
                    }
                    var ipAddress = new IPAddress(byteArray.ToArray());
                    _logger.LogDebug($"Resolved mDNS address {unknownAddress} to {ipAddress}");

                    return [ipAddress];
                }
            }
            catch (Exception e)
            {
                _logger.LogError("Failed to resolve mDNS address " + unknownAddress, e);
            }
        }

        return [];
    }

    public bool LogOutInProgress { get; set; } = false;
}
