/*
 * Exposes the REST endpoints that recorders call on the server, each scoped by the recorder's
 * service id from the route, and forwards every request to the injected recorder communication
 * manager. Each action answers a null body with 400 and turns RecorderNotFoundException from the
 * manager into 404. Otherwise it returns 200, and the track-id filter returns the manager's result
 * as the body. The controller keeps no state of its own beyond the manager reference set once in
 * the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.WebApi;
using VideoOS.Common.Integration.WebApi.Models.Server;
using VideoOS.Server.WebApi.Customizations;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server.WebApi
{
    /// <summary>
    /// The guid constraint means a malformed service id fails routing and never reaches an action,
    /// and every action binds the value to its serviceId parameter.
    /// </summary>
    [RoutePrefix("api/recorders/{serviceid:guid}")]
    public sealed class RecorderController : ApiController
    {
        // NOTE This is an internal class and only the creation of this class is considered non-breaking.
        //      The remaining methods are part of the external rest API used by all recorders.

        private IRecorderCommManager _communicationManager;

        /// <summary>
        /// Creating this controller class can only make the assumption that all members of the communication manager interface exists.
        /// That is not true of every constructor in the manager class, but it must be true for the one client that uses this manager.
        /// </summary>
        /// <param name="communicationManager">The communication manager to use</param>
        internal RecorderController(IRecorderCommManager communicationManager)
        {
            // Stored without a null check, and every action dereferences it, so whoever creates
            // the controller must supply a manager.
            _communicationManager = communicationManager;
        }

        // PATCH: api/recorders/{serviceId}/patchrecorder
        [HttpPatch]
        [Route("patchrecorder")]
        public IHttpActionResult PatchRecorder(Guid serviceId, [FromBody] PatchRecorderModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            try
            {
                // Only a present EventSubscription value changes state, so a body without it still
                // returns 200 without calling the manager.
                if (model.EventSubscription.HasValue)
                {
                    _communicationManager.UpdateEventSubscriptionState(serviceId, model.EventSubscription.Value);
                }
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            return Ok();
        }

        // POST api/recorders/{serviceId}/{storageId}/promotenewencryptionpassword
        [HttpPost]
        [Route("{storageid:guid}/promotenewencryptionpassword")]
        public IHttpActionResult PromoteNewEncryptionPassword(Guid serviceId, Guid storageId)
        {
            try
            {
                _communicationManager.PromoteNewEncryptionPassword(serviceId, storageId);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            return Ok();
        }

        // PATCH: api/recorders/{serviceId}/updaterecorderstatusdata
        [HttpPatch]
        [Route("updaterecorderstatusdata")]
        public IHttpActionResult UpdateRecorderStatusData(Guid serviceId, [FromBody] UpdateRecorderStatusDataModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            try
            {
                _communicationManager.UpdateRecorderStatusData(serviceId, model.InfoType, model.Data);
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            return Ok();
        }

        // POST: api/recorders/{serviceId}/log
        [HttpPost]
        [Route("log")]
        public IHttpActionResult Log(Guid serviceId, [FromBody] LogEntriesModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            try
            {
                // Audit, rule and system entries are merged into one list in that order, each
                // converted to LogEntry, and any null group is skipped; for example, 2 audit
                // entries and 1 system entry give a 3-element array.
                var logEntries = new List<LogEntry>();
                if (model.AuditLogEntries != null)
                {
                    logEntries.AddRange(model.AuditLogEntries.Select(l => LogEntryModelConverter.ToLogEntry(l)));
                }
                if (model.RuleLogEntries != null)
                {
                    logEntries.AddRange(model.RuleLogEntries.Select(l => LogEntryModelConverter.ToLogEntry(l)));
                }
                if (model.SystemLogEntries != null)
                {
                    logEntries.AddRange(model.SystemLogEntries.Select(l => LogEntryModelConverter.ToLogEntry(l)));
                }

                // Called even when every group was null, in which case the manager receives an
                // empty array.
                _communicationManager.Log(serviceId, logEntries.ToArray());
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }

            return Ok();
        }

        // POST api/recorders/{serviceId}/filtertrackidstothosethatshouldnothavemediaonrecorder
        [HttpPost]
        [Route("filtertrackidstothosethatshouldnothavemediaonrecorder")]
        public IHttpActionResult FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid serviceId, [FromBody] FilterTrackIdsModel model)
        {
            if (model == null)
            {
                return BadRequest();
            }

            try
            {
                // The manager's filtered ids become the 200 body, and TargetRecorderId is passed
                // through unchanged alongside the route's serviceId.
                return Ok(_communicationManager.FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(serviceId, model.TargetRecorderId, model.TrackIds.ToArray()));
            }
            catch (RecorderNotFoundException)
            {
                return NotFound();
            }
        }
    }
}
