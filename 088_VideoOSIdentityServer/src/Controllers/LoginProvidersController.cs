/*
 * Exposes create, read, update and delete endpoints for login providers, keeping the repository
 * and the external provider manager in step. Create and update share one static semaphore, so
 * their duplicate checks and saves never interleave with each other within the process. Each write
 * is saved to the repository first, and the external provider manager is told afterwards, outside
 * the lock. If the manager rejects the scopes on create, the saved row is deleted again. Delete
 * takes no lock: it removes the row, saves, and then removes the provider from the manager by id
 * string and display name.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using VideoOS.IdentityServer.Model;
using VideoOS.IdentityServer.Model.Requests;
using VideoOS.IdentityServer.Model.Responses;
using VideoOS.IdentityServer.Repositories;
using VideoOS.IdentityServer.Repositories.Interfaces;
using VideoOS.IdentityServer.Services;

namespace VideoOS.IdentityServer.Controllers
{
    /// <summary>
    /// The [controller] token resolves to "LoginProviders", so the routes sit under
    /// api/LoginProviders. Every action needs the IdpManagementPolicy authorization policy.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(Policy = "IdpManagementPolicy")]
    public class LoginProvidersController : BaseController
    {
        private readonly ILoginProviderRepository _repository;
        private readonly IMapper _mapper;
        private readonly ILoginProviderRestrictions _restrictions;

        /// <summary>
        /// Keeps the runtime set of external providers in step with the stored rows, once the
        /// database changes are saved.
        /// </summary>
        private readonly IExternalProviderManager _externalProvidersManager;
   
        public LoginProvidersController(ILoginProviderRepository repository,  ILoginProviderRestrictions restrictions, IMapper mapper, IExternalProviderManager externalProvidersManager)
        {
            _repository = repository;
            _restrictions = restrictions;
            _mapper = mapper;
            _externalProvidersManager = externalProvidersManager;
        }

        /// <summary>
        /// Named route "GetLoginProvider" is the target of the Location header that
        /// CreateLoginProvider builds.
        /// </summary>
        [HttpGet("{providerId}", Name = "GetLoginProvider")]
        public async Task<ActionResult<LoginProviderDto>> GetLoginProvider(Guid providerId)
        {
            var provider = await _repository.GetLoginProvider(providerId);
            if (provider == null)
            {
                // The 404 body comes from ApiCodes and carries the requested id.
                return NotFound(new ApiCodes().LoginProviderNotFound(providerId));
            }

            return Ok(_mapper.Map<LoginProviderDto>(provider));
        }
        
        [HttpGet(Name = "GetLoginProviders")]
        public async Task<ActionResult<IEnumerable<LoginProviderDto>>> GetLoginProviders()
        {
            var providers = await _repository.GetLoginProviders();
            var toReturn = _mapper.Map<IEnumerable<LoginProviderDto>>(providers);
            return Ok(toReturn);
        }

        /// <summary>
        /// The field is static, so a single count-1 semaphore is shared by every controller
        /// instance, not just one request. At most one create or update can be between its checks
        /// and its save at any time.
        /// </summary>
        private static readonly SemaphoreSlim createAndupdateLock = new SemaphoreSlim(1, 1);
        [HttpPost(Name = "CreateLoginProvider")]
        public async Task<ActionResult<LoginProviderDto>> CreateLoginProvider(
            LoginProviderForCreationModel loginProviderModel)
        {
            // The wait comes before the duplicate checks, so two concurrent creates with the same
            // Id or display name cannot both pass the checks and then both insert.
            await createAndupdateLock.WaitAsync();

            // The same entity instance is saved, handed to AddProvider, removed on scope failure
            // and mapped for the response.
            var loginProviderEntity = _mapper.Map<Entities.LoginProvider>(loginProviderModel);

            try
            {
                // Checks run in this order: Id, display name, authority, then the single-provider
                // restriction. The first one that fails returns 400 and the rest are skipped.
                if (await _repository.HasAny(loginProviderModel.Id))
                {
                    return BadRequest(new ApiCodes().DuplicateLoginProvider(loginProviderModel.Id));
                }

                if (await _repository.HasAnyWithDisplayName(loginProviderModel.DisplayName))
                {
                    return BadRequest(new ApiCodes().DuplicateDisplayName(loginProviderModel.DisplayName));
                }
                if (await _repository.HasAnyWithAuthority(loginProviderModel.Authority))
                {
                    return BadRequest(new ApiCodes().DuplicateAuthority(loginProviderModel.Authority));
                }


                // When the restriction is on, any existing provider blocks creation. For example,
                // with one stored provider a second POST gets ThereCanBeOnlyOne.
                if (_restrictions.AllowOnlyOneProvider &&
                    await _repository.HasAny())
                {
                    return BadRequest(new ApiCodes().ThereCanBeOnlyOne());
                }

                _repository.CreateLoginProvider(loginProviderEntity);
                await _repository.SaveChangesAsync();
            }
            finally
            {
                // Runs on every exit from the try block, including the early BadRequest returns,
                // so the semaphore count goes back to 1.
                createAndupdateLock.Release();
            }

            // Runs after the lock is released and the entity is saved. An invalid scopes format
            // here returns 400, and the stored provider is removed again.
            try
            {
                _externalProvidersManager.AddProvider(loginProviderEntity);
            }
            catch (ScopesFormatInvalidException)
            {
                _repository.DeleteLoginProvider(loginProviderEntity);
                await _repository.SaveChangesAsync();
                return BadRequest(new ApiCodes().InvalidScopes());

            }

            var toReturn = _mapper.Map<LoginProviderDto>(loginProviderEntity);

            // Returns 201 with a Location built from the GetLoginProvider route and the new Id,
            // and the DTO as the body.
            return CreatedAtRoute(
                "GetLoginProvider",
                new { providerId = toReturn.Id },
                toReturn);
        }

        /// <summary>
        /// Applies a JSON Patch to the provider under the same lock as create.
        /// </summary>
        [HttpPatch("{providerId}", Name = "UpdateLoginProvider")]
        public async Task<ActionResult> UpdateLoginProvider(Guid providerId, JsonPatchDocument<LoginProviderForUpdateModel> loginProviderPatchDocument)
        {
            Entities.LoginProvider loginProviderEntity;
            await createAndupdateLock.WaitAsync();
            try
            {
                loginProviderEntity = await _repository.GetLoginProvider(providerId);
                if (loginProviderEntity == null)
                {
                    return NotFound(new ApiCodes().LoginProviderNotFound(providerId));
                }

                // The entity is overwritten in place at the Map call below, so the old names are
                // captured first for the uniqueness checks.
                var before = (loginProviderEntity.DisplayName, loginProviderEntity.Authority);

                // The patch is applied to an update-model copy, not the entity, so invalid input
                // is rejected before the entity is touched.
                var loginModelToPatch = _mapper.Map<LoginProviderForUpdateModel>(loginProviderEntity);

                // For some reason ApplyTo does not report errors in values against
                // propane property attribute e.g. MaxLength
                // Ref https://stackoverflow.com/a/37715390
                loginProviderPatchDocument.ApplyTo(loginModelToPatch, ModelState);
                // ApplyTo records failures such as a bad path or an unconvertible value in
                // ModelState.
                if (!ModelState.IsValid)
                {
                    return BadRequest(ModelState);
                }

                if (!TryValidateModel(loginModelToPatch))
                {
                    return BadRequest(ModelState);
                }

                // Map(source, destination) copies the patched values into the loaded entity and
                // returns that same instance.
                loginProviderEntity = _mapper.Map(loginModelToPatch, loginProviderEntity);

                // The lookup runs only when the name really changed, ignoring case. Otherwise the
                // provider would match its own row. For example, renaming "Corp" to "corp" skips
                // the lookup entirely.
                if (!string.Equals(loginProviderEntity.DisplayName, before.DisplayName, StringComparison.OrdinalIgnoreCase) &&
                    await _repository.HasAnyWithDisplayName(loginProviderEntity.DisplayName))
                {
                    return BadRequest(new ApiCodes().DuplicateDisplayName(loginProviderEntity.DisplayName));
                }


                if (!string.Equals(loginProviderEntity.Authority, before.Authority, StringComparison.OrdinalIgnoreCase)&&
                    await _repository.HasAnyWithAuthority(loginProviderEntity.Authority))
                {
                    return BadRequest(new ApiCodes().DuplicateAuthority(loginProviderEntity.Authority));
                }

                // A scopes-format failure returns 400 before SaveChangesAsync is reached in this
                // request.
                try
                {
                    _repository.UpdateLoginProvider(loginProviderEntity);
                }
                catch (ScopesFormatInvalidException)
                {
                    return BadRequest(new ApiCodes().InvalidScopes());
                }
                await _repository.SaveChangesAsync();
            }
            finally
            {
                createAndupdateLock.Release();
            }
            // The manager is updated only after a successful save, using the entity that was
            // saved.
            _externalProvidersManager.UpdateProvider(loginProviderEntity);
            return Ok(_mapper.Map<LoginProviderDto>(loginProviderEntity));
        }

        [HttpDelete("{providerId}", Name = "DeleteLoginProvider")]
        public async Task<ActionResult> DeleteLoginProvider(Guid providerId)
        {
            var loginProviderEntity = await _repository.GetLoginProvider(providerId);
            if (loginProviderEntity == null)
            {
                return NotFound(new ApiCodes().LoginProviderNotFound(providerId));
            }

            _repository.DeleteLoginProvider(loginProviderEntity);
            await _repository.SaveChangesAsync();
            // The manager is given the id as a string together with the display name.
            _externalProvidersManager.RemoveProvider(loginProviderEntity.Id.ToString(),loginProviderEntity.DisplayName);

            return NoContent();
        }
    }
}
