/*
 * Immutable pair linking an output's deactivated icon id to its activated icon id, both fixed at
 * construction.
 */
using System;
using System.Runtime.CompilerServices;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.GisMapData.resources
{
    internal sealed class OutputIconState : IOutputIconState
    {
        public Guid DeactivatedIconId { get; }

        public Guid ActivatedIconId { get; }

        public OutputIconState(Guid deactivatedIconId, Guid activatedIconId)
        {
            this.DeactivatedIconId = deactivatedIconId;
            this.ActivatedIconId = activatedIconId;
        }
    }
}
