/*
 * Represents a browse map that arrives as UnknownGisMapBrowseData. It is built through the
 * BrowseMap copy logic, but it refuses to become a contract again and it writes no audit entries.
 */
using System;
using VideoOS.EventServer.GisMap.BusinessObjects.Attributes;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Map;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Maps
{
    [DatagramAttribute(typeof(UnknownGisMapBrowseData))]
    public class UnknownBrowseMap : BrowseMap, Interfaces.IUnknownObject
    {
        public UnknownBrowseMap() : base()
        {

        }
        public UnknownBrowseMap(UnknownGisMapBrowseData map) : base(map)
        {
        }

        /// <summary>
        /// Every read throws InvalidOperationException, so any path that tries to convert this map
        /// for a client fails at once.
        /// </summary>
        public override GisMapBrowseData WcfObject
        {
            get
            {
                // Make sure we cant return anything
                throw new InvalidOperationException("This method should never be called, never return an unknown map to a client");
            }
        }

        /// <summary>
        /// Returns a completed task whatever the action, so no audit entry is written.
        /// </summary>
        public override async System.Threading.Tasks.Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, AuditAction auditAction, MapAuditParameters parameters)
        {
             // Dont log for unknown
            await System.Threading.Tasks.Task.FromResult(true);
        }
    }
}
