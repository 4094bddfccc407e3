/*
 * Provides bulk user endpoints under api/user-collections, guarded by IdpManagementPolicy. GET
 * loads the users for a list of ids, passing "Claims" and "Logins" to the lookup, and maps them to
 * DTOs. POST creates several users in one call. It then re-reads them by user name to obtain their
 * ids and answers 201, with a Location to the GET route that carries those ids joined by commas. A
 * failed creation is turned into ApiErrorException instead of an action result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Exceptions;
using VideoOS.IdentityServer.Helper;
using VideoOS.IdentityServer.Model.Requests;
using VideoOS.IdentityServer.Model.Responses;
using VideoOS.IdentityServer.Repositories;
using VideoOS.IdentityServer.ResourceParameters;

namespace VideoOS.IdentityServer.Controllers
{
    [Route("api/user-collections")]
    [ApiController]
    [Authorize(Policy = "IdpManagementPolicy")]
    public class UserCollectionsController : BaseController
    {
        private readonly VmsUserManager _userManager;
        private readonly IMapper _mapper;

        public UserCollectionsController(VmsUserManager userManager, IMapper mapper)
        {
            _userManager = userManager;
            _mapper = mapper;
        }

        [HttpGet(Name = "GetUserCollection")]
        public async Task<ActionResult<IEnumerable<UserDto>>> GetUserCollection(
            [ModelBinder(BinderType = typeof(ArrayModelBinder))] IEnumerable<string> ids)
        {
            // An existing array is reused. Any other sequence is enumerated once into a new array.
            var idArray = ids as string[] ?? ids.ToArray();
            var users = await _userManager.FindByIdsAsync(idArray, 
                "Claims", 
                "Logins");
            var toReturn = _mapper.Map<IEnumerable<UserDto>>(users);
            return Ok(toReturn);
        }

        [HttpPost]
        public async Task<ActionResult<IEnumerable<UserDto>>> CreateUserCollection(
            IEnumerable<UserForCreationModel> userCollection)
        {
            var userForCreationModels = userCollection as List<UserForCreationModel> ?? userCollection.ToList();
            // Validation and storage of the whole batch happen inside the user manager, and only
            // the combined result comes back here.
            var result = await _userManager.CreateUsersAsync(userForCreationModels);

            if (!result.Succeeded)
            {
                // this forces error response to be created and added with additional fields from the result into exception
                throw new ApiErrorException(result.Errors);
            }

            var userNames = userForCreationModels.Select(c => c.UserName);

            // The users are read back by name because the creation result carries no user ids.
            var createdUsers = await _userManager.FindByNamesAsync(userNames, "Claims", "Logins");

            var toReturn = _mapper.Map<IEnumerable<UserDto>>(createdUsers);

            // For example, created ids a1 and b2 give "a1,b2", which becomes the ids value in the
            // GetUserCollection Location.
            var ids = string.Join(",", createdUsers.Select(a => a.Id));

            return CreatedAtRoute(
                "GetUserCollection",
                new { ids },
                toReturn);
        }
    }
}
