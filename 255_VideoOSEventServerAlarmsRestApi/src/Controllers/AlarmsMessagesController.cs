/*
 * Returns one page of alarm messages for the calling users. The REST authorization helper resolves
 * the users and says whether the caller is a VMS administrator or a service user. Those facts,
 * along with the page and size from the query, go to the message repository. The resulting array
 * is returned with pagination links built from the query, the item count and this controller's
 * resource path.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmMessages;
using VideoOS.EventServer.Alarms.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Dto;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Services;


namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    [Route("/alarmMessages")]
    [OpenApiTag("Alarm Messages")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmsMessagesController : ControllerBase
    {
        /// <summary>
        /// RequestUri path for this endpoint.
        /// </summary>
        internal const string Resource = @"/alarmMessages";

        private readonly IUserAuthorization _userAuthorization;
        private readonly IAlarmMessageRepository _messageRepository;
        private readonly IRestApiAuthorization _restApiAuthorizationHelper;
        /// <summary>
        /// The dependencies are stored without null checks.
        /// </summary>
        public AlarmsMessagesController(IUserAuthorization userAuthorization, IAlarmMessageRepository messageRepository, IRestApiAuthorization restApiAuthorizationHelper)
        {
            _userAuthorization = userAuthorization;
            _messageRepository = messageRepository;
            _restApiAuthorizationHelper = restApiAuthorizationHelper;
        }
        /// <summary>
        /// Endpoint to get alarm messages.
        /// </summary>
        /// <param name="query"><see cref="GetQueryWithPagination"/> is the query for options on the requested data. Page and size should always be set </param>
        /// <returns><see cref="GetAlarmMessagesResponse"/>.</returns>
        /// <response code="200">Success. Returns <see cref="GetAlarmMessagesResponse"/> with the requested data.</response>
        /// <response code="400">Bad request. <see cref="ErrorResponse"/> provides details.Page, Size parameters are mandatory, minimum 0 </response>
        /// <response code="403">Forbidden. Active user does not have enough privileges</response>
        /// <response code="401">Unauthorized. Missing or bad access token. Not following RFC 6750. No guarantee for response format.</response>
        [HttpGet("", Name = "GetAlarmMessage")]
        [ProducesResponseType(typeof(GetAlarmMessagesResponse), 200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(403)]
        [ProducesResponseType(401)]

        public async Task<ActionResult<GetAlarmMessagesResponse>> GetMessagesAsync([FromQuery] GetQueryWithPagination query)
        {
            // The resolved users and both role flags feed the repository call below.
            var resolved = await _restApiAuthorizationHelper.ResolveUsers();
            var isServiceUser = resolved.isServiceUser;
            var isVmsAdministrator = resolved.isVmsAdministrator;
            var users = resolved.users;

            var user = await _userAuthorization.GetUserAsync();
            // The repository gets a single flag that is true when the caller is either a VMS
            // administrator or a service user. Its result is turned into an array so the page
            // length can be counted.
            var list = await _messageRepository.GetMessagesAsync(users, query.Page, query.Size, isVmsAdministrator || isServiceUser)
                                           .ContinueWith(x => x.Result.ToArray()); ;

            // The links are worked out from the query's page and size, the count of items actually
            // returned, and the /alarmMessages resource path; only the links go into the response,
            // not the Pagination object itself.
            return new ActionResult<GetAlarmMessagesResponse>(new GetAlarmMessagesResponse()
            {
                Array = list,
                PaginationLinks = new Pagination()
                {
                    ItemsInCurrentPage = list.Length,
                    Query = query,
                    Resource = Resource,
                }.Links
            });
        }
    }
}
