/*
 * Creates, tracks and tears down WebRTC sessions that stream a camera, a microphone or both.
 * InitiateSession logs a user context in with the caller's token and resolves the device id to a
 * camera (plus its first related microphone when audio is wanted) or to a microphone. It then
 * builds the media sources through the injected factory and stores the new session, with an
 * RTCPeerConnection, in a dictionary keyed by SessionId. Later calls find the session by that id:
 * UpdateSession applies the client's SDP answer and refreshed tokens, the ICE methods exchange
 * candidates, and CloseSession closes the connection, logs the user context out and drops the
 * entry. The dictionary is the shared state, and every read and write of its entries goes through
 * _sessionsLock.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Net;
using VideoOS.Platform;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.SDK.OAuth;
using VideoOS.WebRTC.DataModels;
using VideoOS.WebRTC.Helpers;
using VideoOS.Platform.Client;
using VideoOS.Platform.SDK.Platform;
using VideoOS.WebRTC.Core.Net;
using VideoOS.WebRTC.Core.Sys;
using VideoOS.WebRTC.DataModel;
using VideoOS.Platform.Login;

namespace VideoOS.WebRTC
{
    public class SessionHandler : ISessionHandler
    {
        /// <summary>
        /// Live sessions keyed by WebRTCSession.SessionId. Dictionary is not thread-safe, so
        /// entries are added by SetupSession and removed by CloseSession only under _sessionsLock.
        /// </summary>
        private Dictionary<Guid, WebRTCSession> _sessions;
        private ISIPSorcerySourceFactory _sourceFactory;
        private ILogger<SessionHandler> _logger;
        private ILogger<VideoSource> _videoSourceLogger;
        private ILogger<LiveAudioSource> _liveAudioSourceLogger;
        private ILogger<PlaybackAudioSource> _playbackAudioSourceLogger;
        private ILogger<WebRTCSession> _webRTCSessionLogger;
        private ILogger<VideoOSCommandsProtocolHandler> _webRTCCommandsProtocolHandler;
        private readonly IMultiUserEnvironmentWrapper _multiUserEnvironmentWrapper;
        private readonly IManualDrarivelTokenCacheFactory _drarivelTokenCacheFactory;
        private readonly IConfigurationProvider _configurationProvider;
        private readonly ICodecCache _codecCache;

        /// <summary>
        /// Uses the default MultiUserEnvironmentWrapper and ManualDrarivelTokenCacheFactory; the
        /// second constructor accepts both so they can be replaced.
        /// </summary>
        public SessionHandler(IConfigurationProvider configurationProvider, ISIPSorcerySourceFactory videoSourceFactory, ICodecCache codecCache, ILoggerFactory loggerFactory) 
            : this(configurationProvider, 
                   videoSourceFactory, 
                   codecCache, 
                   loggerFactory, 
                   new MultiUserEnvironmentWrapper(), 
                   new ManualDrarivelTokenCacheFactory())
        {
        }

        /// <summary>
        /// Guards every read and write of _sessions entries. It is held only for the dictionary
        /// operation itself, never while logging or calling out.
        /// </summary>
        private object _sessionsLock = new object();
        public SessionHandler(IConfigurationProvider configurationProvider, 
                              ISIPSorcerySourceFactory sourceFactory, 
                              ICodecCache codecCache, 
                              ILoggerFactory loggerFactory, 
                              IMultiUserEnvironmentWrapper multiUserEnvironmentWrapper, 
                              IManualDrarivelTokenCacheFactory drarivelTokenCacheFactory)
        {
            _configurationProvider = configurationProvider;
            _sourceFactory = sourceFactory; 
            _sessions = new Dictionary<Guid, WebRTCSession>();
            // Loggers are created once here and handed to every source, session and protocol
            // handler this class builds.
            _logger = loggerFactory.CreateLogger<SessionHandler>();
            _videoSourceLogger = loggerFactory.CreateLogger<VideoSource>();
            _liveAudioSourceLogger = loggerFactory.CreateLogger<LiveAudioSource>();
            _playbackAudioSourceLogger = loggerFactory.CreateLogger<PlaybackAudioSource>();
            _webRTCSessionLogger = loggerFactory.CreateLogger<WebRTCSession>();
            _webRTCCommandsProtocolHandler = loggerFactory.CreateLogger<VideoOSCommandsProtocolHandler>();
            _codecCache = codecCache;
            _multiUserEnvironmentWrapper = multiUserEnvironmentWrapper;
            _drarivelTokenCacheFactory = drarivelTokenCacheFactory;
        }


        /// <summary>
        /// Initiates a session capable to do WebRTC calls, 
        /// based on media devices discovered based on the oauth token.
        /// </summary>
        /// <param name="token">Token to be used for authentication to the "management server".</param>
        /// <param name="deviceId">Camera or microphone id the stream should be sourced from.</param> 
        /// <param name="playbackTime">UTC time stamp if a playback session is needed.</param> 
        /// <returns>The created session, including an unique sessionId.</returns>
        public WebRTCSession InitiateSession(Guid deviceId, 
                                             string token, 
                                             IEnumerable<IceServer> iceCandidateServers, 
                                             Guid? streamId, 
                                             DateTime? playbackTime, 
                                             bool? skipGaps, 
                                             double? speed, 
                                             bool includeAudio)
        {
            _logger.LogDebug($"Initiating session for deviceId: {deviceId}");
            // Checks run before any login. An empty token or empty deviceId throws
            // ArgumentNullException, and an uninitialised multi-user environment throws, so no
            // user context is created for a request that fails validation.
            VerifyParameter(token);

            VerifyParameter(deviceId);
            VerifyMultiUserEnvironmentStatus();

            // Throws if the user context cannot be logged in to the configured management server.
            // From here on the context is logged in and has to be logged out on any failure.
            UserContext userContext = LoginUserContext(token, _configurationProvider.ManagementServerUri, deviceId);

            // A null or empty ICE server list falls back to the configured defaults from
            // GetDefaultIceServers.
            if (iceCandidateServers == null || !iceCandidateServers.Any())
            {
                iceCandidateServers = GetDefaultIceServers();
            }

            WebRTCSession webrtcSession;
            try
            {
                webrtcSession = SetupSession(userContext, iceCandidateServers, deviceId, streamId, playbackTime, skipGaps, speed, includeAudio);
            }
            catch
            {
                // A failure while building the session logs the user context out before
                // rethrowing, because no stored session exists for CloseSession to log it out
                // later.
                _multiUserEnvironmentWrapper.Logout(userContext);
                throw;
            }

            _logger.LogDebug($"Session initiated for deviceId: {deviceId} sessionId: {webrtcSession.SessionId} streamId: {streamId}");
            
            return webrtcSession;
        }

        private void VerifyMultiUserEnvironmentStatus()
        {
            if (!_multiUserEnvironmentWrapper.InitializeLoggedIn)
            {
                _logger.LogError("MultiUserEnvironment has not been initialized.");
                throw new Exception("MultiUserEnvironment not initialized.");
            }
        }

        private void VerifyParameter(Guid parameter)
        {
            if (parameter == Guid.Empty)
            {
                _logger.LogError("Invalid input");
                throw new ArgumentNullException("The provided input is incorrect.");
            }
        }

        private void VerifyParameter(string parameter)
        {
            if (string.IsNullOrEmpty(parameter))
            {
                _logger.LogError("Invalid input");
                throw new ArgumentNullException("The provided input is incorrect.");
            }
        }

        private WebRTCSession SetupSession(UserContext userContext, 
                                           IEnumerable<IceServer> iceCandidateServers, 
                                           Guid deviceId, 
                                           Guid? streamId, 
                                           DateTime? startTime, 
                                           bool? skipGaps,
                                           double? speed,
                                           bool includeAudio)
        {
            // False means the id matched neither a camera nor a microphone. A microphone id with
            // includeAudio false throws inside TryGetDevice instead of returning false.
            if (!TryGetDevice(userContext, deviceId, includeAudio, out Guid? cameraId, out Guid? microphoneId))
            {
                _logger.LogError("Could not find device with id: {DeviceId}", deviceId);
                throw new Platform.InvalidParameterDRARIVELException("Could not find device with id: " + deviceId);
            }

            try
            {
                // Video is created first because a playback audio source takes the video source's
                // playback controller ID. For a microphone-only id, videoSource stays null.
                IDrarivelVideoSource videoSource = cameraId.HasValue ? _sourceFactory.CreateVideoSource(userContext, cameraId.Value, streamId, startTime, skipGaps, speed, _codecCache, _videoSourceLogger) : null;

                // microphoneId is set only when a camera has a related microphone and audio was
                // requested, or when the id itself is a microphone and includeAudio is true.
                SIPSorceryMedia.Abstractions.IAudioSource audioSource = microphoneId.HasValue ? CreateAudioSource(userContext, microphoneId.Value, startTime, skipGaps, speed, videoSource) : null;
                var videoOSCommandsProtocolHandler = new VideoOSCommandsProtocolHandler(_webRTCCommandsProtocolHandler);
                WebRTCSession session = new WebRTCSession(_webRTCSessionLogger, videoSource, audioSource, this, CreatePeerConnection(iceCandidateServers), videoOSCommandsProtocolHandler);
                // Placeholder until UpdateSession applies the client's answer. The session keeps
                // the user context so CloseSession can log it out.
                session.AnswerSDP = "Uninitialised";
                session.UserContext = userContext;
                session.PlaybackTime = startTime;
                
                // Safely add to sessions collection
                lock (_sessionsLock)
                {
                    _sessions.Add(session.SessionId, session);
                }
                
                return session;
            }
            catch (Exception ex)
            {
                // The user context is logged out by InitiateSession's catch, not here; this only
                // logs and rethrows.
                _logger.LogError(ex, "Could not initiate a session for device: {DeviceId}", deviceId);
                throw;
            }
        }

        private SIPSorceryMedia.Abstractions.IAudioSource CreateAudioSource(UserContext userContext, Guid microphoneId, DateTime? startTime, bool? skipGaps, double? speed, IDrarivelVideoSource videoSource)
        {
            // No start time means live streaming with a live audio source. A start time selects
            // playback from that instant, with the same skipGaps and speed as the video.
            if (!startTime.HasValue)
            {
                return _sourceFactory.CreateLiveAudioSource(userContext, microphoneId, _liveAudioSourceLogger);
            }
            else
            {
                // With no video source the controller ID is null, as in an audio-only playback
                // session started from a microphone id.
                return _sourceFactory.CreatePlaybackAudioSource(userContext, microphoneId, startTime.Value, skipGaps, speed, _playbackAudioSourceLogger, videoSource?.GetPlaybackControllerID());
            }
        }

        private bool TryGetDevice(UserContext userContext, Guid deviceId, bool includeAudio, out Guid? cameraId, out Guid? microphoneId)
        {
            cameraId = null;
            microphoneId = null;

            try
            {
                // The camera lookup comes first, so an id that resolves as a camera never reaches
                // the microphone lookup.
                Item item = userContext.Configuration.GetItem(deviceId, Kind.Camera);
                if (item != null)
                {
                    cameraId = item.FQID.ObjectId;
                    // When audio is wanted, the first related item of kind Microphone is paired
                    // with the camera. A camera with no related microphone still returns true,
                    // giving a video-only session.
                    if (includeAudio)
                    {
                        var relatedMicrophones = item.GetRelated();
                        if (relatedMicrophones != null)
                        {
                            Item relatedMicrophone = relatedMicrophones.FirstOrDefault(r => r.FQID.Kind == Kind.Microphone);
                            if (relatedMicrophone != null)
                            {
                                microphoneId = relatedMicrophone.FQID.ObjectId;
                            }
                        }
                    }
                    return true;
                }

                // Example: a microphone id with includeAudio true returns cameraId null and
                // microphoneId set, giving an audio-only session. The same id with includeAudio
                // false throws InvalidParameterDRARIVELException.
                Item microphone = userContext.Configuration.GetItem(deviceId, Kind.Microphone);
                if (microphone != null && !includeAudio)
                {
                    throw new Platform.InvalidParameterDRARIVELException("DeviceId corresponds to a microphone, but audio inclusion is disabled (includeAudio is set to false)");
                }

                if (microphone != null && includeAudio)
                {
                    microphoneId = microphone.FQID.ObjectId;
                    return true;
                }

                // Neither kind matched; SetupSession turns this into an exception.
                return false;
            }
            catch (Exception ex)
            {
                // Lookup failures and the microphone rule above are logged and rethrown unchanged.
                _logger.LogError($"Could not initiate a session for device: {deviceId}", ex);
                throw;
            }
        }

        private UserContext LoginUserContext(string token, Uri managementServerUri, Guid deviceId)
        {
            // The token is wrapped in a token cache that backs the new user context. UpdateToken
            // later refreshes the access token through the context's login settings when their
            // cache is a ManualDrarivelTokenCache.
            IDrarivelTokenCache tokenCache = _drarivelTokenCacheFactory.GetTokenCache(token);
            UserContext userContext = _multiUserEnvironmentWrapper.CreateUserContext(tokenCache);
            _multiUserEnvironmentWrapper.LoginUserContext(userContext);

            // Login is confirmed against the configured management server URI, and a failed check
            // throws.
            if (!_multiUserEnvironmentWrapper.IsLoggedIn(userContext, managementServerUri))
            {
                _logger.LogError($"Could not initiate a session for device: {deviceId}. Failed to log in the user context to {managementServerUri}.");
                throw new Exception("Failed to log in the user context.");
            }

            return userContext;
        }

        private static RTCPeerConnection CreatePeerConnection(IEnumerable<IceServer> iceCandidateServers)
        {
            // Each IceServer maps to one RTCIceServer, and the password is read back through
            // NetworkCredential.Password before being set as the credential.
            return new RTCPeerConnection(new RTCConfiguration
            {
                iceServers = iceCandidateServers.Select(ics => new RTCIceServer
                    {
                        urls = ics.Url,       
                        username = ics.UserName,   
                        credential = new NetworkCredential(string.Empty, ics.Password).Password
                    }).ToList()
            });
        }

        public void CloseSession(Guid sessionId, string reason)
        {
            _logger.LogDebug($"Closing session: {sessionId}");
            // An unknown id is logged by GetSession, and the call then does nothing else.
            WebRTCSession session = GetSession(sessionId);

            if (session != null)
            {
                try
                {
                    if (session.PeerConnection != null)
                    {
                        session.PeerConnection.Close(reason);
                    }

                    // Skips the logout when the session's LogOutInProgress flag is already set,
                    // and sets the flag before logging out.
                    if (!session.LogOutInProgress)
                    {
                        session.LogOutInProgress = true;
                        _multiUserEnvironmentWrapper.Logout(session.UserContext);
                    }
                }
                finally
                {
                    // Safely remove from sessions collection
                    lock (_sessionsLock)
                    {
                        _sessions.Remove(sessionId);
                    }
                    _logger.LogDebug($"Removed session: {sessionId}");
                }
            }
        }

        public WebRTCSession UpdateSession(Guid sessionId, string answerSDP, string token)
        {
            _logger.LogDebug($"Updating session for sessionId: {sessionId} - answerSDP: {answerSDP}, token supplied: {!string.IsNullOrEmpty(token)}");
            WebRTCSession session = GetSession(sessionId);

            // Unknown id: GetSession has already logged it, and the caller gets null.
            if (session == null)
            {
                return null;
            }

            // An empty answer or token skips that step, so a call can refresh only the token. The
            // answer is applied before the token.
            if (!string.IsNullOrEmpty(answerSDP))
            {
                UpdateAnswerSDP(session, answerSDP);
            }

            if (!string.IsNullOrEmpty(token))
            {
                UpdateToken(session, token);
            }
            return session;
        }

        private void UpdateToken(WebRTCSession session, string token)
        {
            // Only a login settings cache whose exact type is ManualDrarivelTokenCache is updated.
            // A subclass, a null user context or an empty login settings list only logs a warning.
            LoginSettings loginSettings = session.UserContext?.LoginSettings.FirstOrDefault();
            if (loginSettings != null && loginSettings.IdentityTokenCache.GetType() == typeof(ManualDrarivelTokenCache))
            {
                (loginSettings.IdentityTokenCache as ManualDrarivelTokenCache)?.UpdateAccessToken(token);
            }
            else
            {
                _logger.LogWarning($"Failed to update token on session: {session.SessionId}");
            }
        }

        private void UpdateAnswerSDP(WebRTCSession session, string answerSDP)
        {
            // Throws when the session has no peer connection, so an answer cannot be applied.
            if (session.PeerConnection == null)
            {
                throw new Exception("Session not initialized");
            }

            RTCSessionDescriptionInit answerDesc;
            // The answer must parse, must not reject video and must be accepted by
            // setRemoteDescription; each of these failures throws.
            if (RTCSessionDescriptionInit.TryParse(answerSDP, out answerDesc))
            {
                if (IsOfferRejected(answerDesc, session.SessionId))
                {
                    throw new Exception("Offer is rejected with this answer: " + answerSDP);
                }
                
                // AnswerSDP is stored before setRemoteDescription, so it holds the new answer even
                // if that call then fails.
                session.AnswerSDP = answerSDP;
                SetDescriptionResultEnum result = session.PeerConnection.setRemoteDescription(answerDesc);

                if (result != SetDescriptionResultEnum.OK)
                {
                    _logger.LogError($"Failed to set remote description. SetDescriptionResult: {result}");
                    throw new Exception("Failed to set remote description SetDescriptionResult: " + result);
                }
            }
            else
            {
                _logger.LogError($"Failed to update session, expect invalid SDP. SessionId: {session.SessionId} answerSDP: {answerSDP}");
                throw new Exception("Invalid answerSDP: " + answerSDP);
            }
        }

        public bool IsOfferRejected(RTCSessionDescriptionInit answerDesc, Guid sessionId)
        {
            // The answer is searched as the string produced by toJSON. An answer without a video
            // section passes, so an audio-only answer is never counted as rejected here.
            string answerJson = answerDesc.toJSON();

            // if video is not present, there is nothing to check
            if (!answerJson.Contains("m=video", StringComparison.InvariantCulture))
            {
                return false;
            }

            return IsVideoRejected(answerJson, sessionId);
        }

        private bool IsVideoRejected(string answerJson, Guid sessionId)
        {
            // split answerSDPString at the first "m=" after "m=video"
            // this gives the section that is only about video

            int videoStart = answerJson.IndexOf("m=video", StringComparison.Ordinal);
            // The search starts one character past videoStart so the section ends at the next
            // media line, or runs to the end if there is none. Example: m=video at 100 and the
            // next m= at 250 give Substring(100, 150).
            int videoEnd = answerJson.IndexOf("m=", videoStart + 1, StringComparison.Ordinal);
            if (videoEnd == -1)
            {
                videoEnd = answerJson.Length;
            }
            string videoSection = answerJson.Substring(videoStart, videoEnd - videoStart);

            // check if video is rejected/inactive; m=video 0 ? ?; a=inactive
            bool isVideoInactive = videoSection.Contains("a=inactive", StringComparison.Ordinal);

            // check if codec is rejected; m=video ? ? 0; a=rtpmap:0 VP8/90000
            bool isVideoVP8Inactive = videoSection.Contains("VP8/90000", StringComparison.Ordinal);

            // check if video is rejected/inactive; m=video 0 ? ?; a=inactive
            bool invalidPort = videoSection.Contains("port:0", StringComparison.Ordinal);

            // Any one marker found in the video section counts as rejection: a=inactive, any
            // occurrence of VP8/90000, or port:0. Only the first match, in that order, is logged.
            if (isVideoInactive)
            {
                _logger.LogDebug($"Invalid parameter: a=inactive. Session: {sessionId}");
            }
            else if (isVideoVP8Inactive)
            {
                _logger.LogDebug($"Invalid parameter: a=rtpmap:? VP8/90000. Session: {sessionId}");
            }
            else if (invalidPort)
            {
                _logger.LogDebug($"Invalid parameter: port:0. Session: {sessionId}");
            }

            if (isVideoInactive || isVideoVP8Inactive || invalidPort)
            {
                return true;
            }
             
            return false;
        }

        public WebRTCSession GetSession(Guid sessionId)
        {
            // The lookup happens under the lock; a miss is logged outside it and returns null,
            // which every caller in this class checks.
            lock (_sessionsLock)
            {
                if (_sessions.ContainsKey(sessionId))
                {
                    return _sessions[sessionId];
                }
            }

            _logger.LogError($"Failed to find session: {sessionId}");
            return null;
        }

        public bool AddClientIceCandidates(Guid sessionId, IEnumerable<string> candidates)
        {
            _logger.LogDebug($"AddClientIceCandidates: {sessionId}");

            WebRTCSession session = GetSession(sessionId);

            // Fails without a session or a peer connection, before any candidate is looked at.
            if (session == null || session.PeerConnection == null)
            {
                _logger.LogError($"Adding client ICE candidates failed for sessionId {sessionId}");
                return false;
            }

            // Candidates are applied one at a time. The first one that fails to parse stops the
            // loop and returns false, but candidates before it stay added to the peer connection
            // and recorded in ClientIceCandidates. An empty list returns true.
            foreach (var candidate in candidates)
            {
                RTCIceCandidateInit candidateInit;
                if (RTCIceCandidateInit.TryParse(candidate, out candidateInit))
                {
                    LogCandidateMessage(LogLevel.Debug, sessionId, candidate, "Added candidate");
                    session.PeerConnection.addIceCandidate(candidateInit);
                    session.ClientIceCandidates.Add(candidate);
                }
                else
                {
                    LogCandidateMessage(LogLevel.Warning, sessionId, candidate, "Failed to parse candidate");
                    return false;
                }
            }

            return true;
        }

        public bool AddMdnsBasedIceClient(Guid sessionId, string ipAddress, string mDNSIceCandidate)
        {
            IPAddress address = null;
            // A string that is not an IP leaves address null. IPv6 is refused next, so only an
            // IPv4 address replaces the candidate's address.
            IPAddress.TryParse(ipAddress, out address);

            if (address == null)
            {
                LogCandidateMessage(LogLevel.Warning, sessionId, mDNSIceCandidate, "received IP could not be parsed. IP: " + ipAddress);
                return false;
            }

            if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
            {
                LogCandidateMessage(LogLevel.Warning, sessionId, mDNSIceCandidate, "received IPv6 which is currently not supported. IP: " + ipAddress);
                return false;
            }

            RTCIceCandidateInit candidateInit;
            if (RTCIceCandidateInit.TryParse(mDNSIceCandidate, out candidateInit))
            {
                RTCIceCandidate iceCandidate = new RTCIceCandidate(candidateInit)
                {
                    address = ipAddress
                };
                // The candidate keeps its other parsed fields, takes the supplied IP as its
                // address and gets "ip" appended to its foundation.
                iceCandidate.foundation += "ip";
                // Increase priority by 1 to override other ICE candidates and move this to the top
                iceCandidate.priority++;
                var candidateString = iceCandidate.toJSON();
                // The rewritten candidate is serialised and fed through AddClientIceCandidates, so
                // it is parsed, added and recorded like any other client candidate.
                return AddClientIceCandidates(sessionId, new List<string> { candidateString });
            }

            // A candidate that does not parse returns false without logging.
            return false;
        }

        private void LogCandidateMessage(LogLevel loglevel, Guid sessionId, string candidate, string message)
        {
            _logger.Log(loglevel, $"ClientIceCandidate: sessionId {sessionId} - {message} - candidate: {candidate}");
        }

        public IEnumerable<string> GetServerIceCandidates(Guid sessionId)
        {
            _logger.LogDebug($"GetServerIceCandidates: {sessionId}");
            WebRTCSession session = GetSession(sessionId);

            // Unknown ids give an empty sequence, unlike GetSessionIceCandidates, which throws.
            if (session == null)
            {
                return Enumerable.Empty<string>();
            }

            return session.ServerIceCandidates;
        }

        public IEnumerable<string> GetSessionIceCandidates(Guid sessionId)
        {
            _logger.LogDebug($"GetSessionIceCandidates: {sessionId}");
            var session = GetSession(sessionId);
            if (session != null)
            {
                // Returns the session's collection of client candidates recorded by
                // AddClientIceCandidates.
                return session.ClientIceCandidates;
            }
            throw new Exception("WebRTC sessionId invalid: " + sessionId.ToString()); 
        }

        public IEnumerable<IceServer> GetDefaultIceServers()
        {
            // Supplies the configured ICE servers that InitiateSession falls back to when the
            // caller gives none.
            return _configurationProvider.ConfigurationIceCandidateServers;
        }
    }
}
