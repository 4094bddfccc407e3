/*
 * An abstract host contract for finding a legacy map by server id and map id for given users. A
 * host subclass publishes itself through the protected Instance setter, and Instance is null until
 * then.
 */
using VideoOS.EventServer.GisMap.Interface.Data;

namespace VideoOS.EventServer.GisMap.Interface
{
    public abstract class LegacyMapManager
    {
        private static LegacyMapManager _instance;
        public static LegacyMapManager Instance
        {
            get => _instance;
            protected set => _instance = value;
        }

        protected LegacyMapManager()
        {
        }

        public abstract ILegacyMapItem GetMapByMapId(UserId[] userIds, System.Guid serverId, System.Guid mapId);
    }
}
