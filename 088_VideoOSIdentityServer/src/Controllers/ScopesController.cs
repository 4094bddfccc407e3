/*
 * Returns the valid scope names held by the configuration repository, wrapped in a BaseResponse.
 * The class declares no authorization policy, and the single action is marked AllowAnonymous, so
 * it can be called without authentication.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using VideoOS.IdentityServer.Exceptions;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Model.Responses;
using VideoOS.IdentityServer.Repositories.Interfaces;

namespace VideoOS.IdentityServer.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ScopesController : BaseController
    {
        private readonly IConfigurationRepository _configurationRepository;

        public ScopesController( IConfigurationRepository configurationRepository)
        {
            _configurationRepository = configurationRepository;
        }

        [HttpGet]
        [AllowAnonymous]
        [ProducesResponseType(typeof(BaseResponse<IEnumerable<string>>), StatusCodes.Status200OK)]
        public async Task<IActionResult> GetScopes()
        {
            // The repository call goes through the project's IgnoreContext extension before it is
            // awaited.
            var response = await _configurationRepository.GetAllValidScopesAsync().IgnoreContext();
            // The 200 response type declared above describes this wrapper around the string list.
            return Ok(new BaseResponse(response));
        }
    }
}
