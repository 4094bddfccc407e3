using System;

using System.Web.Http;

using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.WebApi
{
    /// <summary>
    /// Exposes methods for retrieving security tokens. The security tokens may be used when calling other methods of the Server API and ConfigurationAPI.
    /// </summary>
    [RoutePrefix("api/recorders/{serviceid:guid}/tokens")]
    public sealed class SecurityTokenController : ApiController
    {
        /// <summary>
        /// Set once by the internal constructor; the activator registered in Startup supplies it.
        /// </summary>
        private IRecorderCommManager _communicationManager;

        internal SecurityTokenController(IRecorderCommManager communicationManager)
        {
            _communicationManager = communicationManager;
        }

        /// <summary>
        /// Retrieves a replacement security token.
        /// </summary>
        /// <param name="serviceId">The ServiceId of the Recording Server.</param>
        /// <param name="replacementToken">The replacement token.</param>
        /// <returns>The replacement token</returns>
        [HttpPost, Route("replacement")]
        public IHttpActionResult Replacement(Guid serviceId, [FromBody] ReplacementTokenModel replacementToken)
        {
            // A missing body binds to null; answer 400 before asking for a token.
            if (replacementToken == null)
            {
                return BadRequest();
            }

            VideoOS.Common.Integration.Communication.SecurityTokenWithServerTimeDto2 securityToken = null;

            try
            {
                // The caller's replacement token is exchanged for a new token that carries the
                // server time.
                securityToken = _communicationManager.GetSecurityToken(serviceId, replacementToken.ReplacementToken);
            }
            catch (RecorderNotFoundException)
            {
                // An unknown serviceId is answered with 404, not 500.
                return NotFound();
            }

            // Wrapped in SecurityTokenModel so the response shape matches the model the clients
            // bind.
            return Ok(new SecurityTokenModel
            {
                Token = securityToken
            });
        }
    }
}
