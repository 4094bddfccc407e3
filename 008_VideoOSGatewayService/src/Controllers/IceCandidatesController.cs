/*
 * Exchanges WebRTC ICE candidates for one streaming session, which is identified by a GUID in the
 * path. GET returns the server's candidates, read from the session handler and wrapped in an
 * IceCandidates model. POST passes the client's candidates to the session handler. Before that,
 * POST registers the request's remote IP with the first candidate that carries a ".local" mDNS
 * hostname. Both actions require a bearer token to be present. Failures are logged and reported
 * with status 400, not thrown.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using VideoOS.GatewayService.DataModels;
using VideoOS.GatewayService.Helpers;
using VideoOS.GatewayService.JsonResultBuilders;
using VideoOS.WebRTC;

namespace VideoOS.GatewayService.Controllers
{
    /// <summary>
    /// Controller for handling ICE candidates - GET, POST and possibly PUT. This controller is managing ICE handling of server side communications with clients.
    /// WebRTC refers to client -> server as "iceCandidates" and server -> client as "remoteIceCandidates".
    /// </summary>
    [Route("REST/v1/webRTC/[controller]")]
    [ApiController]
    public class IceCandidatesController : VideoOSBaseController
    {
        /// <summary>
        /// This handler stores the candidates of both sides of each session.
        /// </summary>
        private ISessionHandler _sessionHandler;
        private ILogger _logger;
        public IceCandidatesController(ISessionHandler sessionHandler, ILogger<IceCandidatesController> logger, IHttpContextUtilities httpContextUtilities) : base(httpContextUtilities)
        {
            _sessionHandler = sessionHandler;
            _logger = logger;
        }
        /// <summary>
        /// GET - retrieves list of server ICE candidates to give to client
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns>List of ICE candidates</returns>
#pragma warning disable DE0001 // ActionResult is neither obsolete nor timebomb
        [HttpGet("{sessionId}", Name = "getServerICECandidates")]
        public ActionResult<IceCandidates> Get([FromHeader] string authorization, Guid sessionId)
        {
            if (!_contextUtilites.GetBearerToken(authorization, out var token))
            {
                return Unauthorized();
            }
            try
            {
                // Any exception here, including an unknown sessionId if the handler throws for it,
                // lands in the catch below.
                var candidates = _sessionHandler.GetServerIceCandidates(sessionId);
                IceCandidates dataModel = new IceCandidates() { SessionId = sessionId, Candidates = candidates };
                return new JsonResult(dataModel);
            }
            catch (Exception e)
            {
                // The status is set on the response directly, because the action goes on to return
                // a JsonResult after the catch.
                HttpContext.Response.StatusCode = 400;
                _logger.LogError("Failed to handle 'GET' IceCandidates", e);
            }
            // This point is reached only after an exception. The argument is a string, so the body
            // is a JSON string value rather than an object with an Error field.
            return new JsonResult("{Error:Unexpected error, check log}");
        }
#pragma warning restore DE0001 // ActionResult is neither obsolete nor timebomb
        /// <summary>
        /// POST with client ICE candidates giving sessin id so web server is able to send candidates to right PliT.
        /// The Must match the session id that was created to use this communication link
        /// </summary>
        /// <param name="sessionId"></param>
        ///<param name="value">List of ICE candidates</param>
        [HttpPost("{sessionId}", Name = "postClientICECandidates")]
        public ActionResult Post([FromHeader] string authorization, Guid sessionId, [FromBody] IceCandidates value)
        {
            if (!_contextUtilites.GetBearerToken(authorization, out var token))
            {
                return Unauthorized();
            }
            try
            {
                // Only the first candidate that contains ".local" is used for the mDNS mapping. If
                // value or its Candidates list is null, the exception is caught and the response
                // is 400.
                var mdnsBasedIce = value.Candidates.FirstOrDefault(x => x.Contains(".local"));
                if (!string.IsNullOrEmpty(mdnsBasedIce))
                {
                    // The remote IP of this request is stored with the mDNS hostname, which
                    // doesn't resolve across networks.
                    var remoteIP = _contextUtilites.GetRequestIP(HttpContext);
                    _sessionHandler.AddMdnsBasedIceClient(sessionId, remoteIP, mdnsBasedIce);
                }

                // When the session handler rejects the candidates and returns false, the response
                // is 400 with no body.
                if (_sessionHandler.AddClientIceCandidates(sessionId, value.Candidates))
                {
                    Response.StatusCode = 200;
                }
                else
                {
                    Response.StatusCode = 400;
                }
            }
            catch (Exception e)
            {
                HttpContext.Response.StatusCode = 400;
                _logger.LogError("Failed to handle 'POST' IceCandidates", e);
            }

            // The status code set above is what the client sees; the body is always empty.
            return new EmptyResult();
        }
    }
}
