/*
 * Asynchronous audit logger service. Each call records one action on maps, layers, links, legacy
 * links, locations, buildings, levels or map items, and takes the acting UserId array and the
 * object's Guid. Names are passed as strings rather than looked up. Building and level events also
 * carry the building name, and level or map-item events carry the level name.
 */
using System;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.Interface.Data;

namespace VideoOS.EventServer.GisMap.Services.Logger
{
    public interface IGisMapAuditLogger : IService
    {
        Task LogMapCreatedAsync(UserId[] userIds, Guid id, string name);
        Task LogMapDeletedAsync(UserId[] userIds, Guid id, string name);
        Task LogMapChangedAsync(UserId[] userIds, Guid id, string name);
        Task LogMapDisplayedAsync(UserId[] userIds, Guid id, string name);
        Task LogLayerCreatedAsync(UserId[] userIds, Guid id, string name);
        Task LogLayerRemovedAsync(UserId[] userIds, Guid id, string name);
        /// <summary>
        /// Link events name a target location; the legacy variants below name a target map instead.
        /// </summary>
        Task LogLinkCreatedAsync(UserId[] userIds, Guid id, string targetLocationName, string mapName);
        Task LogLinkRemovedAsync(UserId[] userIds, Guid id, string targetLocationName, string mapName);
        Task LogLegacyLinkCreatedAsync(UserId[] userIds, Guid id, string targetMapName, string mapName);
        /// <summary>
        /// Child-server variants identify the target by host name and map Guid rather than by map
        /// name.
        /// </summary>
        Task LogLegacyLinkToChildServerCreatedAsync(UserId[] userIds, Guid id, string targetMapHostName, Guid targetMapId, string mapName);

        Task LogLegacyLinkRemovedAsync(UserId[] userIds, Guid id, string targetMapName, string mapName);
        Task LogLegacyLinkToChildServerRemovedAsync(UserId[] userIds, Guid id, string targetMapHostName, Guid targetMapId, string mapName);

        Task LogLocationAddedAsync(UserId[] userIds, Guid id, string name, string mapName);
        Task LogLocationRemovedAsync(UserId[] userIds, Guid id, string name, string mapName);
        Task LogBuildingAddedAsync(UserId[] userIds, Guid id, string name);
        Task LogBuildingRemovedAsync(UserId[] userIds, Guid id, string name);
        Task LogBuildingChangedAsync(UserId[] userIds, Guid id, string name);
        /// <summary>
        /// Rename events pass both old and new names, so one entry shows the change.
        /// </summary>
        Task LogBuildingRenamedAsync(UserId[] userIds, Guid id, string oldName, string newName);
        /// <summary>
        /// Records a change of a building's default, naming the level involved.
        /// </summary>
        Task LogBuildingDefaultChangedAsync(UserId[] userIds, Guid id, string levelName, string buildingName);
        Task LogLevelAddedAsync(UserId[] userIds, Guid id, string name, string buildingName);
        Task LogLevelRemovedAsync(UserId[] userIds, Guid id, string name, string buildingName);
        Task LogLevelChangedAsync(UserId[] userIds, Guid id, string name, string buildingName);
        Task LogLevelRenamedAsync(UserId[] userIds, Guid id, string oldName, string newName, string buildingName);
        /// <summary>
        /// Records an item placed on a level; the Guid identifies the map item.
        /// </summary>
        Task LogMapItemAddedToLevelAsync(UserId[] userIds, Guid id, string levelName, string buildingName);
        Task LogMapItemRemovedFromLevelAsync(UserId[] userIds, Guid id, string levelName, string buildingName);
    }
}
