/*
 * A Level marked as IUnknownObject and mapped to UnknownMapLevelData. The contract constructor
 * still copies properties and items, but conversion for clients throws and auditing does nothing.
 */
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects.Logger;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    [Datagram(typeof(UnknownMapLevelData))]
    public class UnknownLevel : Level, IUnknownObject
    {
        public UnknownLevel()
        {
        }

        public UnknownLevel(MapLevelData level)
            : base(level)
        {
        }

        /// <summary>
        /// Always throws, so an unknown level can't be sent to a client as MapLevelData.
        /// </summary>
        public override MapLevelData WcfObject
        {
            get
            {
                throw new System.InvalidOperationException("This method should never be called, never return an unknown level to a client");
            }
        }

        #region Unknown - no audit
        /// <summary>
        /// Completes at once, without checking arguments or writing audit entries.
        /// </summary>
        public override Task AuditLogAsync(IServiceContainer serviceContainer, UserId[] userIds, AuditAction auditAction, LevelAuditParameters parameters)
        {
            return Task.FromResult(true);
        }
        #endregion
    }
}
