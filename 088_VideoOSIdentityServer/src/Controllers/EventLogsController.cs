/*
 * Returns a page of event log entries to callers who satisfy the IdpAuditEventPolicy policy.
 * FilterModelBinder builds the filter expression from the request, and skip and top come from the
 * query string. All three go straight to the repository's FilterLogs, and its result is returned
 * with 200.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Helper;
using VideoOS.IdentityServer.ResourceParameters;
using VideoOS.IdentityServer.Repositories.Interfaces;

namespace VideoOS.IdentityServer.Controllers
{
    [Authorize("IdpAuditEventPolicy")]
    [Route("api/[controller]")]
    [ApiController]
    public class EventLogsController : BaseController
    {
        private readonly IEventLogRepository _eventLogRepository;

        public EventLogsController(IEventLogRepository eventLogRepository)
        {
            _eventLogRepository = eventLogRepository;
        }

        [HttpGet]
        public async Task<IActionResult> Get(
            [ModelBinder(BinderType = typeof(FilterModelBinder))]
            Expression<Func<EventLog, bool>> filter,
            [FromQuery] PaginationParameters paginationParameters)
        {
            // Skip and Top are nullable, and .Value throws InvalidOperationException if either is
            // still null at this point.
            var response = await _eventLogRepository.FilterLogs(filter, paginationParameters.Skip.Value, paginationParameters.Top.Value);
            return Ok(response);
        }
    }
}
