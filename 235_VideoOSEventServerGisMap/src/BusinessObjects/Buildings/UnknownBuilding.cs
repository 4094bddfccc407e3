/*
 * A Building marked as IUnknownObject and mapped to UnknownMapBuildingData by its Datagram
 * attribute. It is constructed like any building, including the outline polygon, but it can't be
 * converted for a client and it skips auditing.
 */
using Microsoft.SqlServer.Types;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    [Datagram(typeof(UnknownMapBuildingData))]
    public class UnknownBuilding : Building, IUnknownObject
    {
        public UnknownBuilding()
        {
        }

        public UnknownBuilding(MapBuildingData building)
            : base(building)
        {
        }

        /// <summary>
        /// Reading this always throws, so an unknown building can never become a MapBuildingData,
        /// even though the base conversion exists.
        /// </summary>
        public override MapBuildingData WcfObject
        {
            get
            {
                throw new System.InvalidOperationException("This method should never be called, never return an unknown building to a client");
            }
        }

        #region Unknown - no audit
        /// <summary>
        /// Returns a completed task without touching the arguments, so no null checks run and
        /// nothing is logged.
        /// </summary>
        public override Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, AuditAction auditAction, BuildingAuditParameters parameters)
        {
            return Task.FromResult(true);
        }
        #endregion
    }
}
