/*
 * Abstract audit sink for map-related changes. Each method records one kind of event on maps,
 * cameras, layers, links, locations, buildings or levels, taking the acting users first, then the
 * item id and the names needed for the record. A single implementation is published through the
 * static Instance, which only a subclass can set. Callers read Instance and need it to be set
 * before logging.
 */
using VideoOS.EventServer.GisMap.Interface.Data;
using System;

namespace VideoOS.EventServer.GisMap.Interface
{
    public abstract class AuditLogger
    {
        /// <summary>
        /// Shared across the process; stays null until a derived class assigns Instance.
        /// </summary>
        private static AuditLogger _instance;

        public abstract void LogMapCreated(UserId[] userIds, Guid id, string name);
        public abstract void LogMapRenamed(UserId[] userIds, Guid id, string oldName, string newName);
        public abstract void LogMapChanged(UserId[] userIds, Guid id, string name);
        public abstract void LogMapDeleted(UserId[] userIds, Guid id, string name);

        public abstract void LogMapDisplayed(UserId[] userIds, Guid id, string name);

        public abstract void LogCameraAdded(UserId[] userIds, Guid id, string name, string mapName);
        public abstract void LogCameraRemoved(UserId[] userIds, Guid id, string name, string mapName);

        public abstract void LogLayerCreated(UserId[] userIds, Guid id, string name);
        public abstract void LogLayerRemoved(UserId[] userIds, Guid id, string name);

        /// <summary>
        /// Link events carry the name of the target location and the name of the map that holds the
        /// link.
        /// </summary>
        public abstract void LogLinkCreated(UserId[] userIds, Guid id, string targetLocationName, string mapName);
        public abstract void LogLinkRemoved(UserId[] userIds, Guid id, string targetLocationName, string mapName);

        public abstract void LogLegacyLinkCreated(UserId[] userIds, Guid id, string targetMapName, string mapName);
        /// <summary>
        /// Links to a map on a child server identify the target by host name and map id instead of
        /// by a map name.
        /// </summary>
        public abstract void LogLegacyLinkToChildServerCreated(UserId[] userIds, Guid id, string targetMapHostName, Guid targetMapId, string mapName);
        public abstract void LogLegacyLinkRemoved(UserId[] userIds, Guid id, string targetMapName, string mapName);
        public abstract void LogLegacyLinkToChildServerRemoved(UserId[] userIds, Guid id, string targetMapHostName, Guid targetMapId, string mapName);

        public abstract void LogLocationAdded(UserId[] userIds, Guid id, string name, string mapName);
        public abstract void LogLocationRemoved(UserId[] userIds, Guid id, string name, string mapName);

        public abstract void LogBuildingAdded(UserId[] userIds, Guid id, string name);
        public abstract void LogBuildingRemoved(UserId[] userIds, Guid id, string name);

        public abstract void LogBuildingChanged(UserId[] userIds, Guid id, string name);
        public abstract void LogBuildingRenamed(UserId[] userIds, Guid id, string oldName, string newName);
        /// <summary>
        /// Takes the level name and the building name rather than a single item name.
        /// </summary>
        public abstract void LogBuildingDefaultChanged(UserId[] userIds, Guid id, string levelName, string buildingName);

        public abstract void LogLevelAdded(UserId[] userIds, Guid id, string name, string buildingName);
        public abstract void LogLevelRemoved(UserId[] userIds, Guid id, string name, string buildingName);

        public abstract void LogLevelChanged(UserId[] userIds, Guid id, string name, string buildingName);
        /// <summary>
        /// Level renames also carry the building name, unlike building and map renames.
        /// </summary>
        public abstract void LogLevelRenamed(UserId[] userIds, Guid id, string oldName, string newName, string buildingName);

        public abstract void LogMapItemAddedToLevel(UserId[] userIds, Guid id, string levelName, string buildingName);
        public abstract void LogMapItemRemovedFromLevel(UserId[] userIds, Guid id, string levelName, string buildingName);

        /// <summary>
        /// The setter is protected, so only a derived class can replace the shared instance; the
        /// last assignment wins.
        /// </summary>
        public static AuditLogger Instance { get => _instance; protected set => _instance = value; }
    }
}
