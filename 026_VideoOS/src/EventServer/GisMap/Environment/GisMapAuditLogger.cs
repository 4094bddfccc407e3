/*
 * Adapts the map module's audit logging to the event server's ILogger. Every override converts the
 * map-side user ids back to server UserId objects through GisMapUserIdConverter. It then forwards
 * the remaining arguments unchanged to the ILogger method of the same name. Initialize installs
 * one instance as the shared base Instance, and later calls keep the first logger. Because
 * conversion happens before forwarding, a null array or any user id that is not a GisMapUserId
 * throws, and nothing reaches the audit log for that event.
 */
namespace VideoOS.EventServer.GisMap.Environment
{
    using VideoOS.Event.Server.Utils.AuditLog;
    using VideoOS.EventServer.GisMap.Environment.Utilities;
    using VideoOS.EventServer.GisMap.Interface;
    using VideoOS.EventServer.GisMap.Interface.Data;

    public class GisMapAuditLogger : AuditLogger
    {
        /// <summary>
        /// Target of every forwarded call. It is set once in the constructor and not checked for
        /// null.
        /// </summary>
        private ILogger _auditLogger;

        public GisMapAuditLogger(ILogger auditLogger)
        {
            _auditLogger = auditLogger;
        }

        /// <summary>
        /// Only a call made while Instance is still null installs a logger. A second call with a
        /// different ILogger is ignored without any error.
        /// </summary>
        public static void Initialize(ILogger auditLogger)
        {
            if (Instance == null)
                Instance = new GisMapAuditLogger(auditLogger);
        }

        /// <summary>
        /// Example: two GisMapUserId entries become a two-element server UserId array, each element
        /// deserialized from its XML, before LogMapCreated is called with the same id and name.
        /// </summary>
        public override void LogMapCreated(UserId[] userIds, System.Guid id, string name)
        {
            _auditLogger.LogMapCreated(GisMapUserIdConverter.ConvertUserId(userIds), id, name);
        }

        /// <summary>
        /// The old name comes before the new name in the forwarded call, so the entry keeps the
        /// direction of the rename.
        /// </summary>
        public override void LogMapRenamed(UserId[] userIds, System.Guid id, string oldName, string newName)
        {
            _auditLogger.LogMapRenamed(GisMapUserIdConverter.ConvertUserId(userIds), id, oldName, newName);
        }

        /// <summary>
        /// Map change, display and delete entries share the id and name shape of LogMapCreated and
        /// differ only in the ILogger method called.
        /// </summary>
        public override void LogMapChanged(UserId[] userIds, System.Guid id, string name)
        {
            _auditLogger.LogMapChanged(GisMapUserIdConverter.ConvertUserId(userIds), id, name);
        }

        public override void LogMapDisplayed(UserId[] userIds, System.Guid id, string name)
        {
            _auditLogger.LogMapDisplayed(GisMapUserIdConverter.ConvertUserId(userIds), id, name);
        }

        public override void LogMapDeleted(UserId[] userIds, System.Guid id, string name)
        {
            _auditLogger.LogMapDeleted(GisMapUserIdConverter.ConvertUserId(userIds), id, name);
        }

        /// <summary>
        /// Camera, location and link entries take the containing map's name as their last argument
        /// and forward it in the same position.
        /// </summary>
        public override void LogCameraAdded(UserId[] userIds, System.Guid id, string name, string mapName)
        {
            _auditLogger.LogCameraAdded(GisMapUserIdConverter.ConvertUserId(userIds), id, name, mapName);
        }

        public override void LogCameraRemoved(UserId[] userIds, System.Guid id, string name, string mapName)
        {
            _auditLogger.LogCameraRemoved(GisMapUserIdConverter.ConvertUserId(userIds), id, name, mapName);
        }

        /// <summary>
        /// Layer entries carry no map name, only the entry's own id and name.
        /// </summary>
        public override void LogLayerCreated(UserId[] userIds, System.Guid id, string name)
        {
            _auditLogger.LogLayerCreated(GisMapUserIdConverter.ConvertUserId(userIds), id, name);
        }

        public override void LogLayerRemoved(UserId[] userIds, System.Guid id, string name)
        {
            _auditLogger.LogLayerRemoved(GisMapUserIdConverter.ConvertUserId(userIds), id, name);
        }

        public override void LogLinkCreated(UserId[] userIds, System.Guid id, string targetLocationName, string mapName)
        {
            _auditLogger.LogLinkCreated(GisMapUserIdConverter.ConvertUserId(userIds), id, targetLocationName, mapName);
        }

        public override void LogLinkRemoved(UserId[] userIds, System.Guid id, string targetLocationName, string mapName)
        {
            _auditLogger.LogLinkRemoved(GisMapUserIdConverter.ConvertUserId(userIds), id, targetLocationName, mapName);
        }

        /// <summary>
        /// Legacy links are logged by target map name. The child-server variants below pass the
        /// target's host name and map Guid in its place.
        /// </summary>
        public override void LogLegacyLinkCreated(UserId[] userIds, System.Guid id, string targetMapName, string mapName)
        {
            _auditLogger.LogLegacyLinkCreated(GisMapUserIdConverter.ConvertUserId(userIds), id, targetMapName, mapName);
        }

        public override void LogLegacyLinkToChildServerCreated(UserId[] userIds, System.Guid id, string targetMapHostName, System.Guid targetMapId, string mapName)
        {
            _auditLogger.LogLegacyLinkToChildServerCreated(GisMapUserIdConverter.ConvertUserId(userIds), id, targetMapHostName, targetMapId, mapName);
        }

        public override void LogLegacyLinkRemoved(UserId[] userIds, System.Guid id, string targetMapName, string mapName)
        {
            _auditLogger.LogLegacyLinkRemoved(GisMapUserIdConverter.ConvertUserId(userIds), id, targetMapName, mapName);
        }

        public override void LogLegacyLinkToChildServerRemoved(UserId[] userIds, System.Guid id, string targetMapHostName, System.Guid targetMapId, string mapName)
        {
            _auditLogger.LogLegacyLinkToChildServerRemoved(GisMapUserIdConverter.ConvertUserId(userIds), id, targetMapHostName, targetMapId, mapName);
        }

        public override void LogLocationAdded(UserId[] userIds, System.Guid id, string name, string mapName)
        {
            _auditLogger.LogLocationAdded(GisMapUserIdConverter.ConvertUserId(userIds), id, name, mapName);
        }

        public override void LogLocationRemoved(UserId[] userIds, System.Guid id, string name, string mapName)
        {
            _auditLogger.LogLocationRemoved(GisMapUserIdConverter.ConvertUserId(userIds), id, name, mapName);
        }

        /// <summary>
        /// Building add, remove and change entries follow the map pattern of id plus name, with no
        /// containing item.
        /// </summary>
        public override void LogBuildingAdded(UserId[] userIds, System.Guid id, string name)
        {
            _auditLogger.LogBuildingAdded(GisMapUserIdConverter.ConvertUserId(userIds), id, name);
        }

        public override void LogBuildingRemoved(UserId[] userIds, System.Guid id, string name)
        {
            _auditLogger.LogBuildingRemoved(GisMapUserIdConverter.ConvertUserId(userIds), id, name);
        }

        public override void LogBuildingChanged(UserId[] userIds, System.Guid id, string name)
        {
            _auditLogger.LogBuildingChanged(GisMapUserIdConverter.ConvertUserId(userIds), id, name);
        }

        public override void LogBuildingRenamed(UserId[] userIds, System.Guid id, string oldName, string newName)
        {
            _auditLogger.LogBuildingRenamed(GisMapUserIdConverter.ConvertUserId(userIds), id, oldName, newName);
        }

        /// <summary>
        /// The level name comes before the building name, matching the forwarded call order.
        /// </summary>
        public override void LogBuildingDefaultChanged(UserId[] userIds, System.Guid id, string levelName, string buildingName)
        {
            _auditLogger.LogBuildingDefaultChanged(GisMapUserIdConverter.ConvertUserId(userIds), id, levelName, buildingName);
        }

        /// <summary>
        /// Level entries add the owning building's name after the level's own name.
        /// </summary>
        public override void LogLevelAdded(UserId[] userIds, System.Guid id, string name, string buildingName)
        {
            _auditLogger.LogLevelAdded(GisMapUserIdConverter.ConvertUserId(userIds), id, name, buildingName);
        }

        public override void LogLevelRemoved(UserId[] userIds, System.Guid id, string name, string buildingName)
        {
            _auditLogger.LogLevelRemoved(GisMapUserIdConverter.ConvertUserId(userIds), id, name, buildingName);
        }

        public override void LogLevelChanged(UserId[] userIds, System.Guid id, string name, string buildingName)
        {
            _auditLogger.LogLevelChanged(GisMapUserIdConverter.ConvertUserId(userIds), id, name, buildingName);
        }

        /// <summary>
        /// The building name follows the old and new level names.
        /// </summary>
        public override void LogLevelRenamed(UserId[] userIds, System.Guid id, string oldName, string newName, string buildingName)
        {
            _auditLogger.LogLevelRenamed(GisMapUserIdConverter.ConvertUserId(userIds), id, oldName, newName, buildingName);
        }

        /// <summary>
        /// Passes the item id with the level and building names unchanged. The removal counterpart
        /// below has the same argument order.
        /// </summary>
        public override void LogMapItemAddedToLevel(UserId[] userIds, System.Guid id, string levelName, string buildingName)
        {
            _auditLogger.LogMapItemAddedToLevel(GisMapUserIdConverter.ConvertUserId(userIds), id, levelName, buildingName);
        }

        public override void LogMapItemRemovedFromLevel(UserId[] userIds, System.Guid id, string levelName, string buildingName)
        {
            _auditLogger.LogMapItemRemovedFromLevel(GisMapUserIdConverter.ConvertUserId(userIds), id, levelName, buildingName);
        }
    }
}
