/*
 * Manages the links between users and external logins through VmsUserManager. GET lists the logins
 * matching the query parameters. POST links a login to an existing user and returns 201 pointing
 * back at a filtered GET. DELETE requires both provider id and provider key, expects at most one
 * match and unlinks it from the owning user. Every action needs the IdpManagementPolicy policy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using VideoOS.IdentityServer.Model.Requests;
using VideoOS.IdentityServer.Model.Responses;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.ResourceParameters;
using VideoOS.IdentityServer.Repositories;
using VideoOS.IdentityServer.Model;

namespace VideoOS.IdentityServer.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = "IdpManagementPolicy")]
    public class LoginsController : BaseController
    {
        private readonly VmsUserManager _userManager;
        private readonly IMapper _mapper;

        public LoginsController(VmsUserManager userManager, IMapper mapper)
        {
            _userManager = userManager;
            _mapper = mapper;
        }

        [HttpGet(Name = "GetLogins")]
        public async Task<ActionResult<LoginDto>> GetLogins([FromQuery] LoginsResourceParameters resourceParameters)
        {
            // The filter values come from the query string through LoginsResourceParameters.
            var logins = await _userManager.GetLoginsAsync(resourceParameters);
            return Ok(_mapper.Map<IEnumerable<LoginDto>>(logins));
        }
        
        [HttpPost]
        public async Task<ActionResult<LoginDto>> AddLogin(LoginForCreationModel loginModel)
        {
            // The mapped entity supplies the user id, provider id, provider key and display name
            // used below.
            var login = _mapper.Map<Entities.Login>(loginModel);
            var user = await _userManager.FindByIdAsync(login.UserId);
            if (user == null)
            {
                return UserNotFound(loginModel.UserId);
            }

            // The UserLoginInfo arguments are, in order, the provider id, the provider key and the
            // display name. Identity errors are returned as the 400 body.
            var result = await _userManager.AddLoginAsync(user, new UserLoginInfo
            (login.LoginProviderId, login.ProviderKey, login.ProviderDisplayName));
            if (!result.Succeeded)
            {
                return BadRequest(result.Errors);
            }

            var toReturn = _mapper.Map<LoginDto>(login);

            // The Location header points to GetLogins filtered to exactly this provider id and
            // key.
            var loginParams = new LoginsResourceParameters()
            { LoginProviderId = login.LoginProviderId, ProviderKey = login.ProviderKey } ;

            return CreatedAtRoute(
                "GetLogins",
                loginParams,
                toReturn);
        }

        [HttpDelete]
        public async Task<ActionResult> DeleteLogin([FromQuery]LoginsResourceParameters resourceParameters)
        {
            // Both values are required, so a delete cannot fall through to an unfiltered or partly
            // filtered query.
            if (string.IsNullOrWhiteSpace(resourceParameters.LoginProviderId) ||
                string.IsNullOrWhiteSpace(resourceParameters.ProviderKey))
            {
                return BadRequest(new ApiCodes().NotAllowed($"DeleteLogin without path parameters"));
            }

            var loginCollection = await _userManager.GetLoginsAsync(resourceParameters);
            // SingleOrDefault gives null when nothing matches, which leads to 404. It throws when
            // more than one login matches.
            var login = loginCollection.SingleOrDefault();
            if (login == null)
            {
                return NotFound();
            }

            var user = await _userManager.FindByIdAsync(login.UserId);
            if (user == null)
            {
                return NotFound();
            }

            // The login's own provider and key identify which link to remove from the user.
            var result = await _userManager.RemoveLoginAsync(user, login.LoginProvider, login.ProviderKey);
            if (!result.Succeeded)
            {
                return BadRequest(result.Errors);
            }

            return NoContent();
        }
    }
}
