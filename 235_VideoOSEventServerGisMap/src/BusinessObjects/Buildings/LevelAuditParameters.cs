/*
 * Carries the owning building, which every level audit needs, and the previous level for Changed
 * audits.
 */
namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    public class LevelAuditParameters
    {
        public IBuilding Building { get; set; }
        public ILevel OldLevel { get; set; }
    }
}
