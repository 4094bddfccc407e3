/*
 * Carries the previous building for Changed audits and the default level whose name goes into the
 * audit entry.
 */
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    public class BuildingAuditParameters
    {
        public IBuilding OldBuilding { get; set; }
        public ILevel DefaultLevel { get; set; }
    }
}
