/*
 * Serves a bearer-authenticated GET endpoint that reports which roles are explicitly permitted to
 * read one alarm. It resolves the caller's identities through the REST authorization helper and
 * then loads the alarm through the repository using those identities. It answers 404 when no alarm
 * comes back and 403 when a resolved VMS user fails the alarm read check. Otherwise it asks the
 * security manager for the role ids permitted on the alarm's source object and returns them as
 * resource paths.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmAuthorizedRoles;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Services;

namespace VideoOS.EventServer.Alarms.RestApi.Controllers
{
    [Route(Resource)]
    [OpenApiTag("Alarm Authorized Roles")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class AlarmAuthorizedRolesController : ControllerBaseExt
    {
        /// <summary>
        /// Base route for the controller; the action's "{id}/authorizedRoles" template is appended
        /// to it, giving /alarms/{id}/authorizedRoles.
        /// </summary>
        internal const string Resource = "/alarms";

        private readonly IUserAuthorization _userAuthorization;
        private readonly IAlarmAuthorization _alarmAuthorization;
        private readonly IAlarmRepository _alarmRepository;
        private readonly IAlarmSecurityManager _alarmSecurityManager;
        private readonly IRestApiAuthorization _restApiAuthorizationHelper;

        public AlarmAuthorizedRolesController(IUserAuthorization userAuthorization, IAlarmAuthorization alarmAuthorization, IAlarmRepository alarmRepository, IAlarmSecurityManager alarmSecurityManager, IRestApiAuthorization restApiAuthorizationHelper)
        {
            _userAuthorization = userAuthorization;
            _alarmAuthorization = alarmAuthorization;
            _alarmRepository = alarmRepository;
            _alarmSecurityManager = alarmSecurityManager;
            _restApiAuthorizationHelper = restApiAuthorizationHelper;
        }

        /// <summary>
        /// Fetches permitted roles assigned to an alarm
        /// </summary>
        /// <param name="id">The alarm id</param>
        /// <returns>The requested alarm authorized roles</returns>
        [HttpGet("{id}/authorizedRoles", Name = "GetAlarmByIdAuthorizedRoles")]
        [ProducesResponseType(typeof(GetAlarmAuthorizedRolesResponse), StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status404NotFound)]
        [ProducesResponseType(StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(StatusCodes.Status403Forbidden)]
        [ProducesResponseType(StatusCodes.Status400BadRequest)]
        public async Task<ActionResult<GetAlarmAuthorizedRolesResponse>> GetByIdAsync(Guid id)
        {
            // The tuple feeds two different checks: querierVmsUsers, isMasterServer and
            // requestViaOAuth scope the repository lookup, while vmsUser is used for the per-alarm
            // read check below.
            var (requestViaOAuth, isMasterServer, vmsUser, querierVmsUsers) = await _restApiAuthorizationHelper.ResolveUsers();
            
            // A null result from the scoped lookup is reported as 404.
            var alarm = await _alarmRepository.GetAlarmByIdAsync(id, querierVmsUsers, isMasterServer, requestViaOAuth);
            if (alarm == null)
            {
                return NotFound();
            }

            // The read check runs only when a single VMS user was resolved; when vmsUser is null,
            // access rests on the repository lookup alone.
            if ((null != vmsUser) && !_alarmAuthorization.CanRead(new[] { vmsUser }, alarm))
            {
                return Forbid();
            }
            
            // Only checking permitted roles (not considering alarm administrator roles)
            var permittedRoleIds = alarm.EventHeader?.Source?.FQID?.ObjectId is { } sourceId
                ? _alarmSecurityManager.GetPermittedRoleIds(sourceId.ToString())
                : _alarmSecurityManager.GetPermittedRoleIds(null);
            
            // Each permitted role id becomes a "roles/{id}" path, so a role id R is returned as
            // "roles/R". When any link from EventHeader to the source ObjectId is null, the ids
            // come from GetPermittedRoleIds(null).
            return new GetAlarmAuthorizedRolesResponse()
            {
                Data = new AlarmAuthorizedRolesDto()
                {
                    CanRead = permittedRoleIds.Select(roleId => $"roles/{roleId}").ToArray()
                }
            };
        }
    }
}
