/*
 * Represents a full map that arrives as UnknownGisMapData. It derives from BrowseMap, not Map, so
 * it holds no layers, position, settings or viewpoints, it never converts back to a contract, and
 * it writes no audit entries.
 */
using System;
using VideoOS.EventServer.GisMap.BusinessObjects.Attributes;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Map;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Maps
{
    [DatagramAttribute(typeof(UnknownGisMapData))]
    public class UnknownMap : BrowseMap, Interfaces.IUnknownObject
    {
        public UnknownMap() : base()
        {

        }
        public UnknownMap(UnknownGisMapData map) : base(map)
        {
        }

        /// <summary>
        /// Overrides the browse-level getter, so every read throws instead of building a contract.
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
        /// Completes at once without logging.
        /// </summary>
        public override async System.Threading.Tasks.Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, AuditAction auditAction, MapAuditParameters parameters)
        {
             // Dont log for unknown
            await System.Threading.Tasks.Task.FromResult(true);
        }
    }
}
