/*
 * Handles JSON-RPC style ONVIF WebRTC signaling for one websocket connection. Incoming text is
 * classified by its method field as a register, connect or trickle request. Text without a method
 * is read as an invite response carrying the client's SDP answer. Each message becomes zero or
 * more outgoing JSON strings, sent through the response processor, which must be set before the
 * first message. Connect starts a session through the session handler, replies with the session id
 * and ICE servers, then sends an invite with the server offer and remembers the invite id so the
 * later answer reaches that session; server ICE candidates are pushed back as trickle requests
 * through session events.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TinyJson;
using Microsoft.Extensions.Logging;
using VideoOS.Common.WebSockets;
using VideoOS.Platform.Login;
using VideoOS.Utilities.Security;
using VideoOS.WebRTC.DataModel;
using VideoOS.WebRTC.DataModel.Internal;
using VideoOS.WebRTC.DataModel.Onvif;
using VideoOS.WebRTC.DataModels;

namespace VideoOS.WebRTC.Websocket
{
    public class OnvifSignalingMessageProcessor : IIncomingServerMessageProcessor<string, string>
    {
        /// <summary>
        /// Cached logging delegate for the deprecation warning, invoked for each incoming message
        /// that still carries an ApiVersion value.
        /// </summary>
        private static readonly Action<ILogger, Exception?> _logApiVersionDeprecated = LoggerMessage.Define(
            LogLevel.Warning,
            new EventId(0, nameof(OnvifSignalingMessageProcessor)),
            "ONVIF signaling: ApiVersion property is deprecated, use jsonrpc instead");

        /// <summary>
        /// Pairs the session an invite belongs to with the authorization token from the connect
        /// request, so HandleMessage can pass both to UpdateSession when the answer arrives.
        /// </summary>
        private class SessionInfo
        {
            public SessionInfo(Guid sessionId, string token)
            {
                this.SessionId = sessionId;
                this.Token = token;
            }

            public Guid SessionId { get; set; } = Guid.Empty;

            public string Token { get; set; } = "";
        }

        /// <summary>
        /// Keyed by the invite message id that Connect generates; an invite response's Id is looked
        /// up here, and the map is per processor, so per connection.
        /// </summary>
        private Dictionary<string, SessionInfo> _messageIdToSessionInfo = new Dictionary<string, SessionInfo>();

        /// <summary>
        /// Sink for all outgoing messages; null until SetResponseMessageProcessor is called.
        /// </summary>
        private IMessageProcessor<string> _outgoingProcessor;

        private ISessionHandler _sessionHandler;

        private ILogger _logger;

        public OnvifSignalingMessageProcessor(ISessionHandler sessionHandler, ILogger logger)
        {
            _sessionHandler = sessionHandler;
            _logger = logger;
        }

        #region IIncomingServerMessageProcessor
        public async Task ProcessMessageAsync(string message, CancellationToken cancellationToken)
        {
            // Replies go through the response processor, so a message arriving before
            // SetResponseMessageProcessor fails with an exception instead of being dropped.
            if (_outgoingProcessor == null)
            {
                throw new ArgumentNullException("Response message processor has not been set");
            }
             
            // Null means the text could not be classified; an OnvifError means parsing threw and
            // it carries the exception text.
            var onvifRequest = ConvertOnvifRequest(message);
            if (onvifRequest == null)
            {
                OnvifError response = Error(null, "Unidentified incoming message", "1000");

                await _outgoingProcessor.ProcessMessageAsync(JsonConvert.SerializeObject(response), cancellationToken);
                return;
            }

            if (onvifRequest.ApiVersion != null)
                _logApiVersionDeprecated(_logger, null);

            // Replies are sent in array order, so for connect the connect response always precedes
            // the invite.
            if (onvifRequest is SignalingRequest signalingRequest && !(onvifRequest is OnvifError))
            {
                var responseMessages = ExecuteRequest(signalingRequest);
                foreach (var response in responseMessages)
                {
                    await _outgoingProcessor.ProcessMessageAsync(response, cancellationToken);
                }

                return;
            }

            // Anything else that is not an error goes to HandleMessage, which accepts only an
            // InviteResponse.
            if (onvifRequest is not OnvifError)
            {
                var responseMessages = HandleMessage(onvifRequest);
                foreach (var response in responseMessages)
                {
                    await _outgoingProcessor.ProcessMessageAsync(response, cancellationToken);
                }

                return;
            }

            // A deserialization failure is echoed to the client as the error built in
            // ConvertOnvifRequest.
            await _outgoingProcessor.ProcessMessageAsync(JsonConvert.SerializeObject(onvifRequest), cancellationToken);
        }

        /// <summary>
        /// Dispatch on method is case-insensitive, so "Connect" and "connect" both give a
        /// ConnectRequest; an unknown method returns null.
        /// </summary>
        private static OnvifApiMessage? ConvertOnvifRequest(string message)
        {
            try
            {
                var jsonNode = JsonNode.Parse(message);
                if (jsonNode == null)
                    return null;

                // GetValue throws if method is not a JSON string; the catch below turns that, and
                // invalid JSON from Parse, into an error.
                var method = jsonNode["method"]?.GetValue<string>();
                if (string.IsNullOrEmpty(method))
                {
                    //Needs to be either a request or a valid response
                    if(message.IndexOf("answer", StringComparison.OrdinalIgnoreCase) > 0)
                    {
                        // Text without a method counts as an invite response only if it contains
                        // "answer", in any case, at an index greater than zero.
                        return JsonConvert.DeserializeObject<InviteResponse>(message);
                    }

                    return null;
                }

                if (string.Equals(method, "connect", StringComparison.OrdinalIgnoreCase))
                {
                    return JsonConvert.DeserializeObject<ConnectRequest>(message);
                }

                if (string.Equals(method, "register", StringComparison.OrdinalIgnoreCase))
                {
                    return JsonConvert.DeserializeObject<RegisterRequest>(message);
                }

                if (string.Equals(method, "trickle", StringComparison.OrdinalIgnoreCase))
                {
                    return JsonConvert.DeserializeObject<TrickleRequest>(message);
                }
            }
            catch (Exception e)
            {
                // Exceptions become an OnvifError with code 1000 instead of propagating.
                return Error(null, $"Exception occurred deserializing message: {e.Message}", "1000");
            }

            return null;
        }

        /// <summary>
        /// Matches a client's invite response to the session recorded by Connect and forwards the
        /// SDP answer; success sends nothing back.
        /// </summary>
        private string[] HandleMessage(OnvifApiMessage message)
        {
            if (message is not InviteResponse response)
            {
                var errorResponse = Error(null, "ONVIF message not understood", "1000");
                return new string[] { JsonConvert.SerializeObject(errorResponse) };
            }

            // The response Id must equal an invite id created by Connect on this same processor.
            if (!_messageIdToSessionInfo.TryGetValue(response.Id, out var sessionInfo) || sessionInfo is null)
            {
                var errorResponse = Error(null, "Session ID not found", "1000");
                return new string[] { JsonConvert.SerializeObject(errorResponse) };
            }

            try
            {
                // The raw SDP is wrapped as a JSON object with type "answer" and the sdp, then
                // passed to UpdateSession with the stored token.
                string answer = JsonConvert.SerializeObject(new { type = "answer", sdp = response.Result.Answer });
                _sessionHandler.UpdateSession(sessionInfo.SessionId, answer, sessionInfo.Token);
            }
            catch (Exception e)
            {
                // The error carries the session id and echoes the response Id so the client can
                // correlate it.
                var errorResponse = Error(sessionInfo?.SessionId.ToString(), $"Exception occurred updating session: {e.Message}", "1000", response.Id);
                return new string[] { JsonConvert.SerializeObject(errorResponse) };
            }

            return Array.Empty<string>();
        }

        public Task ClientDisconnectedAsync()
        {
            return Task.CompletedTask;
        }

        public void Dispose()
        {
        }
        #endregion

        #region IMessageProcessor
        public void SetResponseMessageProcessor(IMessageProcessor<string> responseMessageProcessor)
        {
            _outgoingProcessor = responseMessageProcessor;
        }
        #endregion

        #region ISupportConnectionManagement
        /// <summary>
        /// The disconnect callback is ignored, so this processor never asks the server to close the
        /// connection.
        /// </summary>
        public void SetServerDisconnect(Func<CloseStatus, Task>? requestDisconnect)
        {
        }
        #endregion

        #region ISupportValidation
        /// <summary>
        /// Every client is accepted: the headers are not read and the result is always success.
        /// </summary>
        public Task<HttpStatus> ValidateClientAsync(NameValueCollection headers, CancellationToken cancellationToken)
        {
            return Task.FromResult(HttpStatus.Success);
        }
        #endregion

        #region Message implementation

        /// <summary>
        /// Method is lowercased before matching, mirroring the case-insensitive dispatch in
        /// ConvertOnvifRequest.
        /// </summary>
        private string[] ExecuteRequest(SignalingRequest request)
        {
            switch (request.Method.ToLower())
            {
                case "register":
                    return Register(request);
                case "connect":
                    return Connect(request);
                case "trickle":
                    return Trickle(request);
                default:
                    return new[] { JsonConvert.SerializeObject(Error(null, $"Unknown message method {request.Method}", "1000")) };
            }
        }

        /// <summary>
        /// Forwards one client ICE candidate to the session named in params; an empty array means
        /// it was accepted.
        /// </summary>
        private string[] Trickle(SignalingRequest request)
        {
            if (request is not TrickleRequest trickleRequest)
            {
                return new[] { JsonConvert.SerializeObject(Error(null, "Malformed Trickle message", "1003")) };
            }

            try
            {
                // The candidate object is re-serialized with TinyJson into the single JSON string
                // passed in the handler's list.
                var candidateStr = JSONWriter.ToJson(trickleRequest.Params.Candidate);
                // Guid.Parse throws on a malformed session string, and the catch below reports
                // that with code 1000.
                var sessionId = Guid.Parse(trickleRequest.Params.Session);
                var success = _sessionHandler.AddClientIceCandidates(sessionId, new List<string> { candidateStr });
                if (!success)
                {
                    // A false result from the handler becomes code 1003 with the session id.
                    return new[] { JsonConvert.SerializeObject(Error(sessionId.ToString(), "Candidate not added", "1003")) };
                }
            }
            catch (Exception e)
            {
                return new[] { JsonConvert.SerializeObject(Error(trickleRequest.Params.Session, $"Error occurred {e.Message}", "1000")) };
            }

            return Array.Empty<string>();
        }

        /// <summary>
        /// Starts a camera session and returns two messages: the connect response, then an invite
        /// carrying the server offer.
        /// </summary>
        private string[] Connect(SignalingRequest request)
        {
            // A missing Id is rejected because the reply must echo it.
            if (request is not ConnectRequest connectRequest || string.IsNullOrEmpty(connectRequest.Id))
            {
                return new[] { JsonConvert.SerializeObject(Error(null, "ONVIF connect message incomplete", "1000")) };
            }

            IEnumerable<IceServer> iceServers = Array.Empty<IceServer>();
            WebRTCSession? session;

            var parameters = connectRequest.Params;
            try
            {
                var rawList = parameters.IceServers;
                // Client ICE servers keep their credential as a SecureString; a missing list
                // becomes empty so that the defaults are used below.
                iceServers = rawList?.Select(x => new IceServer(x.Urls, x.Username, x.Credential.ToSecureString())) ?? new List<IceServer>();
                // Peer must be the camera GUID, and StreamID, when present, a GUID; new Guid
                // throws on bad text, which the catch reports.
                var cameraId = new Guid(parameters.Peer);
                Guid? streamId = parameters.StreamID != null ? new Guid(parameters.StreamID) : null;
                var playbackSpeed = parameters.PlaybackSpeed;
                session = _sessionHandler.InitiateSession(cameraId, parameters.Authorization, iceServers, streamId, parameters.PlaybackTime, parameters.SkipGaps, playbackSpeed, parameters.IncludeAudio);
            }
            catch (Exception e)
            {
                // Errors here echo the connect Id; GetOffer below runs outside this try, so its
                // ArgumentException leaves ProcessMessageAsync as an exception.
                return new[] { JsonConvert.SerializeObject(Error(null, $"Error initiating session: {e.Message}", "1000", connectRequest.Id)) };
            }

            // Handlers are attached before the reply is built so that server ICE candidates for
            // this session are pushed to this connection.
            SetupListeners(session);

            var response = new ConnectResponse()
            {
                Id = connectRequest.Id
            };

            response.Result.Session = session.SessionId.ToString();
            // If the client sent no ICE servers, the handler's defaults are returned instead;
            // passwords are decrypted to plain text for the JSON response.
            response.Result.IceServers = (iceServers.Any() ? iceServers : _sessionHandler.GetDefaultIceServers())
                                            .Select(x => new IceServerParameter()
                                            {
                                                Urls = x.Url,
                                                Username = x.UserName,
                                                Credential = SecureStringUtil.DecryptSecureString(x.Password)
                                            }).ToList();

            var invite = new InviteRequest();
            // A fresh GUID id lets HandleMessage recognise the client's answer to this invite.
            invite.Id = Guid.NewGuid().ToString();
            invite.Params.Session = session.SessionId.ToString();
#pragma warning disable CS0618 // Type or member is obsolete
            // OfferSDP holds a JSON object whose sdp field is sent; an empty offer is sent when
            // the session has none.
            invite.Params.Offer = session.OfferSDP != null ? GetOffer(session.OfferSDP) : "";
#pragma warning restore CS0618 // Type or member is obsolete
            invite.Method = "invite";

            // Recorded only after session creation succeeds, so a failed connect leaves no map
            // entry.
            _messageIdToSessionInfo[invite.Id] = new SessionInfo(session.SessionId, parameters.Authorization);

            return new[] { JsonConvert.SerializeObject(response), JsonConvert.SerializeObject(invite) };

            // Throws ArgumentException when parsing yields null or the sdp member is null.
            static string GetOffer(string offerSDP)
            {
                dynamic offerObject = JsonConvert.DeserializeObject(offerSDP);

                if (offerObject is not null)
                {
                    string sdp = offerObject.sdp;

                    if (sdp is not null)
                        return sdp;
                }

                throw new ArgumentException("Offer SDP is not in the expected format.");
            }
        }

        /// <summary>
        /// The handlers stay attached until ConnectionClosed fires for the session.
        /// </summary>
        private void SetupListeners(WebRTCSession session)
        {
            session.OnNewIceCandidate += NewIceCandidate;
            session.OnConnectionClose += ConnectionClosed;
        }

        /// <summary>
        /// Detaches both handlers when the handler still has the session, so a closed session stops
        /// calling back into this processor.
        /// </summary>
        private void ConnectionClosed(Guid sessionId)
        {
            var session = _sessionHandler.GetSession(sessionId);
            if (session != null)
            {
                session.OnNewIceCandidate -= NewIceCandidate;
                session.OnConnectionClose -= ConnectionClosed;
            }
        }

        /// <summary>
        /// Pushes a server-side candidate to the client as a trickle request, but only while the
        /// session handler still returns the session.
        /// </summary>
        private void NewIceCandidate(TrickleIceCandidate trickeIceCandidate)
        {
            var sessionId = trickeIceCandidate.SessionId;
            var candidate = trickeIceCandidate.IceCandidate;
            var session = _sessionHandler.GetSession(sessionId);
            if (session != null)
            {
                // The candidate string is parsed with TinyJson into IceCandidate, then the whole
                // request is serialized with Newtonsoft.
                var request = new TrickleRequest(sessionId.ToString(), JSONParser.FromJson<IceCandidate>(trickeIceCandidate.IceCandidate));
                request.Method = "trickle";
                // Fire-and-forget: the send task is discarded, so its failures are not observed
                // here, and nothing is sent while no response processor is set.
                _ = _outgoingProcessor?.ProcessMessageAsync(JsonConvert.SerializeObject(request), CancellationToken.None);
            }
        }

        /// <summary>
        /// Register keeps no state: it echoes the request Id and returns a new random GUID as the
        /// result id.
        /// </summary>
        private static string[] Register(SignalingRequest request)
        {
            if (request is not RegisterRequest registerRequest || string.IsNullOrEmpty(registerRequest.Id))
            {
                return new[] { JsonConvert.SerializeObject(Error(null, "ONVIF message incomplete", "1000")) };
            }

            var response = new RegisterResponse()
            {
                Id = registerRequest.Id
            };

            response.Result.Id = Guid.NewGuid().ToString();
            return new[] { JsonConvert.SerializeObject(response) };
        }

        /// <summary>
        /// Builds the error envelope; messageId defaults to an empty string when no request Id is
        /// echoed.
        /// </summary>
        private static OnvifError Error(string session, string message, string code, string messageId = "")
        {
            var error = new OnvifError();
            error.Id = messageId;
            error.Error.Session = session;
            error.Error.Message = message;
            error.Error.Code = code;
            return error;
        }

        #endregion
    }
}
