/*
 * Creates and updates WebRTC sessions over REST, and both operations require a bearer token. A
 * POST validates the device or camera id, the optional stream id, the playback settings and the
 * ICE servers. It then asks the WebRTC session handler to start a session and returns the session
 * id, offer and answer SDP, plus the playback settings and ICE servers. A PATCH passes the
 * client's answer SDP and token to the handler for an existing session. Exceptions inside either
 * try block are logged and returned as a 400 JSON message.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.Tokens;

using System;
using System.Linq;
using System.Text.RegularExpressions;

using VideoOS.GatewayService.DataModels;
using VideoOS.GatewayService.Helpers;
using VideoOS.WebRTC;

using SessionDataModels = VideoOS.WebRTC.DataModels;

namespace VideoOS.GatewayService.Controllers
{
    /// <summary>
    /// Manages sessions between client and server
    /// </summary>
    [Route("REST/v1/webRTC/[controller]")]
    [ApiController]
    public class SessionController : VideoOSBaseController
    {
        private readonly ISessionHandler _sessionHandler;
        private Microsoft.Extensions.Logging.ILogger _logger;

        public SessionController(WebRTC.ISessionHandler sessionHandler, Microsoft.Extensions.Logging.ILogger<SessionController> logger, IHttpContextUtilities contextUtilities)
            : base(contextUtilities)
        {
            _sessionHandler = sessionHandler;
            _logger = logger;
        }

        /// <summary>
        /// Creates a WebRTC session.
        /// </summary>
        /// <param name="authorization">The authentication token</param>
        /// <returns>WebRTCSession</returns>
        [HttpPost(Name = "createWebRTCSession")]
        public ActionResult<WebRTCSession?> Post([FromHeader] string? authorization, [FromBody] WebRTCSession? value)
        {
            if (!_contextUtilites.GetBearerToken(authorization, out string token))
            {
                return Unauthorized();
            }

            // Handle both deviceId and cameraId
            Guid deviceId;
            // DeviceId wins whenever it is not null, so an empty DeviceId throws "DeviceId is
            // required" instead of falling back to CameraId.
            if (value.DeviceId != null)
            {
                deviceId = ValidateAndExtractRequiredGuid(value.DeviceId, "DeviceId");
            }
            else
            {
                deviceId = ValidateAndExtractRequiredGuid(value.CameraId, "CameraId");
            }

            // These id checks run before the try block, so their FormatException leaves the method
            // rather than becoming the 400 response built in the catch.
            Guid? streamId = ValidateAndExtractGuid(value.StreamId, "StreamId");

            try
            {
                PlaybackTimeNode? playbackParameters = value.PlaybackTimeNode;
                // All three outputs stay null when no PlaybackTimeNode is sent.
                ExtractPlaybackParameters(playbackParameters, out DateTime? playbackDateTime, out bool? skipGaps, out double? speed);

                // The returned sequence is deferred, so validation, and any FormatException it
                // throws, happens on enumeration, at the latest in ToList below, which is still
                // inside this try.
                var iceCandidates = ExtractIceCandidateServers(value);
                // Each server is mapped to the WebRTC data model, with its credential converted to
                // a SecureString by the platform login utility.
                var sessionIceCandidates = iceCandidates.Select(iceServer => new VideoOS.WebRTC.DataModel.IceServer(iceServer.Url, iceServer.UserName, VideoOS.Platform.Login.Util.ToSecureString(iceServer.Credential)));

                SessionDataModels.WebRTCSession session = _sessionHandler.InitiateSession(deviceId, token, sessionIceCandidates, streamId, playbackDateTime, skipGaps, speed, value.IncludeAudio);
                var webRTCSession = new WebRTCSession()
                {
                    SessionId = session.SessionId.ToString(),
                    AnswerSDP = session.AnswerSDP,
                    OfferSDP = session.OfferSDP,
                    PlaybackTimeNode = playbackParameters,
                    IceServers = iceCandidates.ToList(),
                };
                return new JsonResult(webRTCSession);
            }
            catch (Exception ex)
            {
                Response.StatusCode = 400;
                _logger.LogError("Failed to handle 'Post' SessionController", ex);
                return new JsonResult(ex.Message + ex.InnerException);
            }
        }

        /// <summary>
        /// Returns an empty sequence when the request or its IceServers list is null. Otherwise it
        /// returns a deferred projection that validates each entry and copies its Url, UserName and
        /// Credential into a new IceServer.
        /// </summary>
        private IEnumerable<IceServer> ExtractIceCandidateServers(WebRTCSession? value)
        {
            var iceServers = value?.IceServers;
            return iceServers?.Select(iceServer =>
            {
                ValidateIceCandidateServerParameters(iceServer);
                return new IceServer()
                {
                    Url = iceServer.Url,
                    UserName = iceServer.UserName,
                    Credential = iceServer.Credential,
                };
            }) ?? Enumerable.Empty<IceServer>();
        }

        /// <summary>
        /// Url must be non-empty, and a non-empty UserName requires a Credential; a Credential
        /// without a UserName passes.
        /// </summary>
        private void ValidateIceCandidateServerParameters(IceServer server)
        {
            if (server.Url.IsNullOrEmpty())
            {
                throw new FormatException("Input: Url is not valid URL");
            }

            if (!server.UserName.IsNullOrEmpty() && server.Credential.IsNullOrEmpty())
            {
                throw new FormatException("Input: Credential is is not specified");
            }
        }

        class iceServer
        {
            public string url { get; set; }
        }

        /// <summary>
        /// Updates a WebRTC session.
        /// </summary>
        /// <param name="authorization">The authentication token</param>
        /// <param name="sessionId">The session ID.</param>
        /// <returns>WebRTCSession</returns>
        [HttpPatch("{sessionId}", Name = "updateWebRTCSession")]
        public ActionResult<WebRTCSession?> Patch([FromHeader] string? authorization, Guid sessionId, [FromBody] WebRTCSession? value)
        {
            if (!_contextUtilites.GetBearerToken(authorization, out string token))
            {
                return Unauthorized();
            }

            try
            {
                PlaybackTimeNode? playbackParameters = value!.PlaybackTimeNode;
                // Only the answer SDP and the token go to the handler; the playback settings are
                // simply echoed back.
                SessionDataModels.WebRTCSession session = _sessionHandler.UpdateSession(sessionId, value.AnswerSDP, value.Token);
                var webRTCSession = new WebRTCSession()
                {
                    SessionId = session.SessionId.ToString(),
                    AnswerSDP = session.AnswerSDP,
                    OfferSDP = session.OfferSDP,
                    PlaybackTimeNode = playbackParameters
                };

                // The token is copied to the response only when the client supplied a non-empty
                // one.
                if (!string.IsNullOrEmpty(value.Token))
                {
                    webRTCSession.Token = value.Token;
                }
                return new JsonResult(webRTCSession);
            }
            catch (Exception ex)
            {
                Response.StatusCode = 400;
                _logger.LogError("Failed to handle 'Patch' SessionController", ex);
                return new JsonResult(ex.Message + ex.InnerException);
            }
        }

        /// <summary>
        /// Outputs are reset to null so every path assigns them. Time and speed are validated
        /// before parsing, and RoundtripKind makes a trailing Z parse as a UTC DateTime.
        /// </summary>
        private static void ExtractPlaybackParameters(PlaybackTimeNode? playbackParameters, out DateTime? playbackDateTime, out bool? skipGaps, out double? speed)
        {
            playbackDateTime = null;
            skipGaps = null;
            speed = null;
            if (playbackParameters != null)
            {
                ValidatePlaybackTime(playbackParameters.PlaybackTime);
                ValidateSpeed(playbackParameters.Speed);

                playbackDateTime = !playbackParameters.PlaybackTime.IsNullOrEmpty() ? DateTime.Parse(playbackParameters.PlaybackTime, null, System.Globalization.DateTimeStyles.RoundtripKind) : null;
                skipGaps = playbackParameters.SkipGaps;
                speed = playbackParameters.Speed;
            }
        }

        private static void ValidateSpeed(double? speed)
        {
            if (speed != null)
            {
                // Accepted speeds lie in (0, 32]: 0 and negative values fail, 0.5 and 32 pass,
                // 32.1 fails; null skips the check.
                if (speed.Value <= 0 || speed.Value > 32)
                    throw new FormatException("input: Speed is invalid. Range is 0-32");
            }
        }

        private static void ValidatePlaybackTime(string startTime)
        {
            // Requires a four-digit year, then two-digit month, day, hour, minute and second, a T
            // separator, optional fractional seconds and a trailing Z. Offsets such as +01:00 are
            // rejected, and null or empty skips the check.
            if (!startTime.IsNullOrEmpty() && !Regex.Match(startTime, "^\\d{4}-\\d\\d-\\d\\dT\\d\\d:\\d\\d:\\d\\d(\\.\\d+)?Z$").Success)
            {
                throw new FormatException("input: PlaybackTime has wrong format");
            }
        }

        /// <summary>
        /// Null or empty input means the optional id is absent and yields null; any other text must
        /// parse as a Guid or a FormatException naming the parameter is thrown.
        /// </summary>
        private static Guid? ValidateAndExtractGuid(string? guidAsString, string parameterName)
        {
            if (string.IsNullOrEmpty(guidAsString))
            {
                return null;
            }

            if (Guid.TryParse(guidAsString, out Guid parsedGuid))
            {
                return parsedGuid;
            }

            throw new FormatException("input: " + parameterName + " is invalid Guid");
        }

        /// <summary>
        /// Also treats an absent value as an error, so callers get a real Guid or an exception.
        /// </summary>
        private static Guid ValidateAndExtractRequiredGuid(string? guidAsString, string parameterName)
        {
            var guid = ValidateAndExtractGuid(guidAsString, parameterName);

            if (guid == null)
            {
                throw new FormatException("input: " + parameterName + " is required");
            }

            return guid.Value;
        }

        /// <summary>
        /// Validates the model using the base implementation.
        /// </summary>
        /// <param name="model">The input to validate.</param>
        /// <returns>A Boolean.</returns>
        public override bool TryValidateModel(object model)
        {
            return base.TryValidateModel(model);
        }
    }
}
