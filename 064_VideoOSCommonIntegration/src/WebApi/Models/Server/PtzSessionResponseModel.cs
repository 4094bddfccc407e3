/*
 * Shared response for PTZ session calls, extended by the reserve and release responses. It reports
 * the device, the patrolling profile ids, the owner identity, state flags, priority and licensing.
 * Only DeviceId carries a validation attribute, so OwnerIdentity may be null.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class PtzSessionResponseModel : ResponseModel
    {
        [RequiredNonemptyGuid]
        public Guid DeviceId { get; set; }

        public Guid PatrollingProfileId { get; set; }
        public Guid ManualPatrollingProfileId { get; set; }

        public VideoOS.Management.Common.Identity OwnerIdentity { get; set; }
        public bool IsLocked { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsPaused { get; set; }
        public bool IsActive { get; set; }
        public int Priority { get; set; }
        public bool IsLicensed { get; set; }
    }
}
