/*
 * Exposes a REST API for managing users, open only to callers meeting the IdpManagementPolicy.
 * Each action loads or builds a VmsUser through VmsUserManager, maps between entities and DTO or
 * model types with AutoMapper, and turns failed identity results into 400 responses carrying their
 * errors. Get, GetUsers and Patch pass the Claims and Logins member names to the manager's
 * lookups, while Delete passes only the id. Patch runs its own guards and password validation
 * before applying the JSON patch to an update model and copying that model back onto the entity.
 */
using System.Linq.Expressions;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Helper;
using VideoOS.IdentityServer.Model;
using VideoOS.IdentityServer.Model.Requests;
using VideoOS.IdentityServer.Model.Responses;
using VideoOS.IdentityServer.Repositories;
using VideoOS.IdentityServer.ResourceParameters;

namespace VideoOS.IdentityServer.Controllers
{
    [Authorize(Policy = "IdpManagementPolicy")]
    [Route("api/[controller]")]
    [ApiController]
    public class UsersController : BaseController
    {
        private readonly VmsUserManager _userManager;
        private readonly IMapper _mapper;

        public UsersController(VmsUserManager userManager, IMapper mapper)
        {
            _userManager = userManager;
            _mapper = mapper;
        }

        /// <summary>
        /// Get a user
        /// </summary>
        /// <param name="id">User identifier</param>
        /// <returns>
        /// 200 - Returns the matching user
        /// 404 - User not found
        /// </returns>
        [HttpGet("{id}", Name = "GetUser")]
        public async Task<ActionResult<UserDto>> Get(string id)
        {
            // This is the same lookup that Patch uses, and a null result means no user has this
            // id.
            var userEntity = await _userManager.FindByIdAsync(id,nameof(VmsUser.Claims),nameof(VmsUser.Logins));

            if (userEntity == null)
            {
                return UserNotFound(id);
            }

            var userDto = _mapper.Map<UserDto>(userEntity);
            return Ok(userDto);
        }


        /// <summary>
        /// Get a list of users
        /// </summary>
        /// <param name="filter">Optional filter to search users</param>
        /// <param name="resourceParameters">The query string resourceParameters</param>
        /// <returns>200 - Returns the matching user(s)</returns>
        [HttpGet(Name = "GetUsers")]
        public async Task<ActionResult<IEnumerable<UserDto>>> GetUsers([ModelBinder(BinderType = typeof(FilterModelBinder))] Expression<Func<VmsUser, bool>> filter, [FromQuery] UsersResourceParameters resourceParameters)
        {
            // A bound filter expression takes precedence, and the query-string resource parameters
            // are used only when the binder yields null, so the two are never combined.
            var users = filter != null
                ? await _userManager.FindByFilterAsync(filter, nameof(VmsUser.Claims), nameof(VmsUser.Logins))
                : await _userManager.FindByFilterAsync(resourceParameters, nameof(VmsUser.Claims), nameof(VmsUser.Logins));

            var userDto = _mapper.Map<IEnumerable<UserDto>>(users);

            return Ok(userDto);
        }

        /// <summary>
        /// Create a new user
        /// </summary>
        /// <param name="createUserModel">User creation model</param>
        /// <returns>201 - Created user</returns>
        [HttpPost(Name ="CreateUser")]
        public async Task<ActionResult<UserDto>> CreateUser(UserForCreationModel createUserModel)
        {
            // Rejects a lockout end date when lockout is disabled for new users, before anything
            // is mapped or stored.
            if (createUserModel.LockoutEnd.HasValue && !_userManager.Options.Lockout.AllowedForNewUsers)
            {
                return BadRequest(new ApiError(_userManager.ErrorDescriber.UserLockoutNotEnabled()));
            }

            var userEntity = _mapper.Map<VmsUser>(createUserModel);

            // A null or empty Password creates the user without one; otherwise the manager also
            // takes the password, so the identity result can carry password errors.
            var identityResult = string.IsNullOrEmpty(createUserModel.Password)
                ? await _userManager.CreateAsync(userEntity)
                : await _userManager.CreateAsync(userEntity, createUserModel.Password);

            if (!identityResult.Succeeded)
            {
                return BadRequest(identityResult.Errors);
            }

            var userDto = _mapper.Map<UserDto>(userEntity);

            // Mapping after CreateAsync lets the DTO reflect the entity as the manager left it,
            // and the Location header targets the GetUser route with that Id.
            return CreatedAtRoute("GetUser", new { userDto.Id }, userDto);
        }

        /// <summary>
        /// Update a user
        /// </summary>
        /// <param name="id">The id of the user</param>
        /// <param name="userPatchDocument">Modify a user object by using the JSON patch format</param>
        [HttpPatch("{id}")]
        public async Task<ActionResult<UserDto>> Patch(string id, JsonPatchDocument<UserForUpdateModel> userPatchDocument)
        {
            var userEntity = await _userManager.FindByIdAsync(id, nameof(VmsUser.Claims), nameof(VmsUser.Logins));

            if (userEntity == null)
            {
                return UserNotFound(id);
            }
                
            // A user with any external login may not have password fields patched; for example, a
            // patch replacing /password on such a user returns 400 before anything changes.
            var logins = userEntity.Logins.Count();

            if (logins > 0)
            {
                // These path checks ignore case, as do the lockout and password lookups
                // below.
                if (userPatchDocument.Operations.Any(s => s.path.Equals("/Password", StringComparison.OrdinalIgnoreCase)) ||
                    userPatchDocument.Operations.Any(s => s.path.Equals("/CanChangePassword", StringComparison.OrdinalIgnoreCase)) ||
                    userPatchDocument.Operations.Any(s => s.path.Equals("/ForcePasswordChange", StringComparison.OrdinalIgnoreCase)))
                {
                    return BadRequest(new ApiCodes().NotAllowed("Not allowed to modify password fields for a user with external provider"));
                }     
            }
            
            // Two operations on the same path make SingleOrDefault throw instead of returning 400;
            // a remove operation with a null value passes this check.
            var lockoutEndOperation = userPatchDocument.Operations.SingleOrDefault(o => o.path.Equals("/LockoutEnd", StringComparison.OrdinalIgnoreCase));
            if (lockoutEndOperation != null && lockoutEndOperation.value != null && !_userManager.Options.Lockout.AllowedForNewUsers)
            {
                return BadRequest(new ApiError(_userManager.ErrorDescriber.UserLockoutNotEnabled()));
            }

            // Each registered password validator checks the raw new value before the patch is
            // applied; the first failure returns its errors and the remaining validators are
            // skipped.
            var passwordOperation = userPatchDocument.Operations.SingleOrDefault(o => o.path.Equals("/Password", StringComparison.OrdinalIgnoreCase));
            if (passwordOperation?.value != null)
            {
                var newPassword = passwordOperation.value.ToString();
                foreach (var validator in _userManager.PasswordValidators)
                {
                    var validationResult = await validator.ValidateAsync(_userManager, userEntity, newPassword);
                    if (!validationResult.Succeeded)
                    {
                        return BadRequest(validationResult.Errors);
                    }
                }
            }

            // The patch acts on an update model built from the current entity, so fields it does
            // not touch keep their stored values; ApplyTo records bad paths or values in
            // ModelState instead of throwing.
            var userForUpdate = _mapper.Map<UserForUpdateModel>(userEntity);
            userPatchDocument.ApplyTo(userForUpdate, ModelState);

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Mapping into the existing instance means UpdateAsync receives the same object that
            // was loaded, not a new one.
            userEntity = _mapper.Map(userForUpdate, userEntity);
            var identityResult = await _userManager.UpdateAsync(userEntity);

            if (!identityResult.Succeeded)
            {
                return BadRequest(identityResult.Errors);
            }

            var userDto = _mapper.Map<UserDto>(userEntity);

            return Ok(userDto);
        }

        /// <summary>
        /// Delete a user
        /// </summary>
        /// <param name="id">The id of the user</param>
        [HttpDelete("{id}")]
        public async Task<ActionResult> Delete(string id)
        {
            // Unlike Get and Patch, this lookup passes only the id.
            var userEntity = await _userManager.FindByIdAsync(id);

            if (userEntity == null)
            {
                return UserNotFound(id);
            }

            var identityResult = await _userManager.DeleteAsync(userEntity);

            if (!identityResult.Succeeded)
            {
                return BadRequest(identityResult.Errors);
            }

            // Success returns 204 with no body.
            return NoContent();
        }

    }
}
