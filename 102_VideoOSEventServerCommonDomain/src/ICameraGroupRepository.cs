extern alias Integration;
using System;
using System.Collections.Generic;
using Integration::VideoOS.Shared.ServerAPI;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Contract between EventServerPlugin and the XPCO Specific Corrporate Plugin.
    /// </summary>
    public interface ICameraGroupRepository : IDisposable
    {
        /// <summary>
        /// Passes over the XPCO CamreaGroup Configuration to the 
        /// </summary>
        /// <param name="config"></param>
        void UpdateCameraGroup(ServerConfiguration config);

        /// <summary>
        /// Retrieve a list on *activated* cameras that lives inside a CamerGroup
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        IReadOnlyCollection<Guid> GetCameraIdsByGroupId(Guid groupId);
    }
}
