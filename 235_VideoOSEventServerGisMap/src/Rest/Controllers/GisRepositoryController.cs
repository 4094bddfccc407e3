/*
 * Exposes repository configuration over REST: GET by id, plus POST add and update. Every action
 * first awaits the user authorization service, then opens a RepositoryComponent in a using block,
 * so the component is disposed once the awaited work ends, including on exceptions. Add and update
 * build an IRepository from the request's Data through DatagramClassFactory and return an empty
 * response object. Get wraps the repository's WcfObject in a DTO.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using VideoOS.EventServer.Common.RestApi.Services;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Repositories;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.EventServer.GisMap.Rest.Dto;
using VideoOS.GisMapSharedData.CommandExceptions;

namespace VideoOS.EventServer.GisMap.Rest.Controllers
{
    /// <summary>
    /// This controller controls repository configurations
    /// </summary>
    [Route(Resource)]
    [OpenApiTag("Repositories")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class GisRepositoryController : ControllerBase
    {
        /// <summary>
        /// Combined with each action's template, this gives /repositories/{repositoryId},
        /// /repositories/add and /repositories/update.
        /// </summary>
        internal const string Resource = "/repositories";
        private readonly IUserAuthorization _userAuthorization;

        /// <summary>
        /// This controller controls repository configurations
        /// </summary>
        /// <param name="userAuthorization"></param>
        public GisRepositoryController(IUserAuthorization userAuthorization)
        {
            _userAuthorization = userAuthorization;
        }

        /// <summary>
        /// Gets configuration information for a repository
        /// </summary>
        /// <param name="repositoryId"></param>
        /// <returns></returns>
        [HttpGet("{repositoryId}", Name = "GetGisMapRepositoryById")]
        public async Task<ActionResult<GetGisMapRepositoryResponse>> GetByIdAsync(Guid repositoryId)
        {
            // Awaited before any repository access, so the user lookup always comes before the
            // query.
            await _userAuthorization.GetUserAsync();

            using (RepositoryComponent component = new RepositoryComponent())
            {
                try
                {
                    IRepository repository = await component.QueryRepositoryByRepositoryId(repositoryId);
                    // A missing repository and one without a WcfObject both give 404, since the
                    // DTO is built from WcfObject.
                    if (repository?.WcfObject == null)
                    {
                        return NotFound();
                    }

                    var response = new GetGisMapRepositoryResponse {Repository = new GisMapRepositoryDto(repository.WcfObject)};
                    return response;
                }
                catch (MapCommandRepositoryNotFoundException)
                {
                    // A missing repository reported by exception also maps to 404; other
                    // exceptions propagate out of the action.
                    return NotFound();
                }
            }
        }

        /// <summary>
        /// Adds a repository to configuration information
        /// </summary>
        /// <param name="addRequest"></param>
        /// <returns></returns>
        [HttpPost("add", Name = "AddGisMapRepository")]
        public async Task<ActionResult<AddGisMapRepositoryResponse>> AddAsync([FromBody] AddGisMapRepositoryRequest addRequest)
        {
            await _userAuthorization.GetUserAsync();


            // [ApiController] has already rejected a body that fails model binding. Here the
            // payload's Data becomes a business object before the component opens.
            IRepository repository = DatagramClassFactory<IRepository>.CreateBusinessObject(addRequest.Repository.Data);
            using (RepositoryComponent component = new RepositoryComponent())
            {
                // The response is created only after AddRepository completes, so a thrown error
                // surfaces instead of an empty success body.
                await component.AddRepository(repository);
                return new AddGisMapRepositoryResponse();
            }
        }

        /// <summary>
        /// Updates a repository in configuration information
        /// </summary>
        /// <param name="updateRequest"></param>
        /// <returns></returns>
        [HttpPost("update", Name = "UpdateGisMapRepository")]
        public async Task<ActionResult<UpdateGisMapRepositoryResponse>> UpdateAsync([FromBody] UpdateGisMapRepositoryRequest updateRequest)
        {
            await _userAuthorization.GetUserAsync();


            IRepository repository = DatagramClassFactory<IRepository>.CreateBusinessObject(updateRequest.Repository.Data);
            using (RepositoryComponent component = new RepositoryComponent())
            {
                // As with add, the empty response is returned only once UpdateRepository completes
                // without throwing.
                await component.UpdateRepository(repository);
                return new UpdateGisMapRepositoryResponse();
            }
        }
    }
}
