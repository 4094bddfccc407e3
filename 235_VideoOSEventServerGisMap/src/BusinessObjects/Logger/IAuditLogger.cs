using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.EventServer.GisMap.Interface.Data;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Logger
{
    public interface IAuditLogger : IService
    {
        /// <summary>
        /// Logs an audit log message indicating map was created
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Task LogMapCreated(UserId[] userIds, Guid id, string name);
        /// <summary>
        /// Logs an audit log message indicating map was deleted
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Task LogMapDeleted(UserId[] userIds, Guid id, string name);
        /// <summary>
        /// Logs an audit log message indicating map was changed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Task LogMapChanged(UserId[] userIds, Guid id, string name);

        /// <summary>
        /// Logs an audit log message indicating map was displayed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Task LogMapDisplayed(UserId[] userIds, Guid id, string name);

        /// <summary>
        /// Logs an audit log message indicating camera was added
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="mapName"></param>
        /// <returns></returns>
        Task LogCameraAdded(UserId[] userIds, Guid id, string name, string mapName);
        /// <summary>
        /// Logs an audit log message indicating camera was removed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="mapName"></param>
        /// <returns></returns>
        Task LogCameraRemoved(UserId[] userIds, Guid id, string name, string mapName);

        /// <summary>
        /// Logs an audit log message indicating layer was created
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Task LogLayerCreated(UserId[] userIds, Guid id, string name);
        /// <summary>
        /// Logs an audit log message indicating layer was removed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Task LogLayerRemoved(UserId[] userIds, Guid id, string name);

        /// <summary>
        /// Logs an audit log message indicating link was created
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="targetLocationName"></param>
        /// <param name="mapName"></param>
        /// <returns></returns>
        Task LogLinkCreated(UserId[] userIds, Guid id, string targetLocationName, string mapName);
        /// <summary>
        /// Logs an audit log message indicating link was removed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="targetLocationName"></param>
        /// <param name="mapName"></param>
        /// <returns></returns>
        Task LogLinkRemoved(UserId[] userIds, Guid id, string targetLocationName, string mapName);

        /// <summary>
        /// Logs an audit log message indicating legacy link was created
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="targetMapName"></param>
        /// <param name="mapName"></param>
        /// <returns></returns>
        Task LogLegacyLinkCreated(UserId[] userIds, Guid id, string targetMapName, string mapName);
        /// <summary>
        /// Logs an audit log message indicating legacy link was created to a child server
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="targetMapHostName"></param>
        /// <param name="targetMapId"></param>
        /// <param name="mapName"></param>
        /// <returns></returns>
        Task LogLegacyLinkToChildServerCreated(UserId[] userIds, Guid id, string targetMapHostName, Guid targetMapId, string mapName);
        /// <summary>
        /// Logs an audit log message indicating legacy link was removed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="targetMapName"></param>
        /// <param name="mapName"></param>
        /// <returns></returns>
        Task LogLegacyLinkRemoved(UserId[] userIds, Guid id, string targetMapName, string mapName);
        /// <summary>
        /// Logs an audit log message indicating legacy link was removed from a child server
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="targetMapHostName"></param>
        /// <param name="targetMapId"></param>
        /// <param name="mapName"></param>
        /// <returns></returns>
        Task LogLegacyLinkToChildServerRemoved(UserId[] userIds, Guid id, string targetMapHostName, Guid targetMapId, string mapName);

        /// <summary>
        /// Logs an audit log message indicating tag location was added
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="mapName"></param>
        /// <returns></returns>
        Task LogLocationAdded(UserId[] userIds, Guid id, string name, string mapName);
        /// <summary>
        /// Logs an audit log message indicating tag location was removed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="mapName"></param>
        /// <returns></returns>
        Task LogLocationRemoved(UserId[] userIds, Guid id, string name, string mapName);

        /// <summary>
        /// Logs an audit log message indicating buidling was created
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Task LogBuildingAdded(UserId[] userIds, Guid id, string name);
        /// <summary>
        /// Logs an audit log message indicating building was removed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Task LogBuildingRemoved(UserId[] userIds, Guid id, string name);
        /// <summary>
        /// Logs an audit log message indicating building was changed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        Task LogBuildingChanged(UserId[] userIds, Guid id, string name);
        /// <summary>
        /// Logs an audit log message indicating building was renamed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        Task LogBuildingRenamed(UserId[] userIds, Guid id, string oldName, string newName);
        /// <summary>
        /// Logs an audit log message indicating buidling default was changed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="levelName"></param>
        /// <param name="buildingName"></param>
        /// <returns></returns>
        Task LogBuildingDefaultChanged(UserId[] userIds, Guid id, string levelName, string buildingName);

        /// <summary>
        /// Logs an audit log message indicating building level was added
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="buildingName"></param>
        /// <returns></returns>
        Task LogLevelAdded(UserId[] userIds, Guid id, string name, string buildingName);
        /// <summary>
        /// Logs an audit log message indicating building level was removed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="buildingName"></param>
        /// <returns></returns>
        Task LogLevelRemoved(UserId[] userIds, Guid id, string name, string buildingName);
        /// <summary>
        /// Logs an audit log message indicating building level was changed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="buildingName"></param>
        /// <returns></returns>
        Task LogLevelChanged(UserId[] userIds, Guid id, string name, string buildingName);
        /// <summary>
        /// Logs an audit log message indicating buidling level was renamed
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        /// <param name="buildingName"></param>
        /// <returns></returns>
        Task LogLevelRenamed(UserId[] userIds, Guid id, string oldName, string newName, string buildingName);
        /// <summary>
        /// Logs an audit log message indicating map item was added to the level
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="levelName"></param>
        /// <param name="buildingName"></param>
        /// <returns></returns>
        Task LogMapItemAddedToLevel(UserId[] userIds, Guid id, string levelName, string buildingName);
        /// <summary>
        /// Logs an audit log message indicating map item was removed from level
        /// </summary>
        /// <param name="userIds"></param>
        /// <param name="id"></param>
        /// <param name="levelName"></param>
        /// <param name="buildingName"></param>
        /// <returns></returns>
        Task LogMapItemRemovedFromLevel(UserId[] userIds, Guid id, string levelName, string buildingName);
    }
}
