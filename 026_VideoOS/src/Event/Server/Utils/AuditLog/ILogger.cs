using System;
using VideoOS.Event.Server.Map.Data;
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.Event.Server.Utils.AuditLog
{
    /// <summary>
    /// Audit logger. Every log method takes the acting UserId array first and returns void. Alarm
    /// definitions are identified by an int id, while most other entries use a Guid. The owner must
    /// dispose it.
    /// </summary>
    public interface ILogger : IDisposable
    {
        /// <summary>
        /// Returns nothing, so a failure can surface only as an exception or through LastError.
        /// </summary>
        void UploadCultureFiles();

        /// <summary>
        /// Read-only to callers. Since the log methods return void, this is the only error text
        /// they expose.
        /// </summary>
        string LastError { get; }

        #region IVisualElement

        /// <summary>
        /// Log InsertElement
        /// </summary>
        void LogInsertElement(UserId[] userIds, IVisualElementStorage visualElementStorage);
        /// <summary>
        /// Log DeleteElement
        /// </summary>
        void LogDeleteElement(UserId[] userIds, IVisualElementStorage visualElementStorage);
        /// <summary>
        /// Log UpdateElement
        /// </summary>
        void LogUpdateElement(UserId[] userIds, IVisualElementStorage visualElementStorage);
        /// <summary>
        /// Log UpdateElementCreateRelation
        /// </summary>
        void LogUpdateElementCreateRelation(UserId[] userIds, IVisualElementStorage visualElementStorage);
        /// <summary>
        /// Log UpdateElementDeleteRelation
        /// </summary>
        void LogUpdateElementDeleteRelation(UserId[] userIds, IVisualElementStorage visualElementStorage);
        /// <summary>
        /// Log UpdateElementName
        /// </summary>
        void LogUpdateElementName(UserId[] userIds, IVisualElementStorage visualElementStorage, string newName);
        /// <summary>
        /// Log GetElement
        /// </summary>
        void LogGetElement(UserId[] userIds, IVisualElementStorage visualElementStorage);
        #endregion

        #region AlarmDefinition
        /// <summary>
        /// Log CreateAlarmDefinition
        /// </summary>
        void LogCreateAlarmDefinition(UserId[] userIds, int id, String name);
        /// <summary>
        /// Log DeleteAlarmDefinition
        /// </summary>
        void LogDeleteAlarmDefinition(UserId[] userIds, int id, String name);
        /// <summary>
        /// Log EditAlarmDefinition
        /// </summary>
        void LogEditAlarmDefinition(UserId[] userIds, int id, String name);
        /// <summary>
        /// Log RenameAlarmDefinition
        /// </summary>
        void LogRenameAlarmDefinition(UserId[] userIds, int id, String oldName, String newName);
        #endregion

        #region TimeProfile
        /// <summary>
        /// Log CreateTimeProfile
        /// </summary>
        void LogCreateTimeProfile(UserId[] userIds, Guid id, String name);
        /// <summary>
        /// Log DeleteTimeProfile
        /// </summary>
        void LogDeleteTimeProfile(UserId[] userIds, Guid id, String name);
        /// <summary>
        /// Log EditTimeProfile
        /// </summary>
        void LogEditTimeProfile(UserId[] userIds, Guid id, String name);
        /// <summary>
        /// Log RenameTimeProfile
        /// </summary>
        void LogRenameTimeProfile(UserId[] userIds, Guid id, String oldName, String newName);
        #endregion

        #region ServerConfiguration
        /// <summary>
        /// Log ChangeLogKeepTime.			
        /// </summary>
        void LogChangeLogKeepTime(UserId[] userIds, int days);
        /// <summary>
        /// Log ChangeClosedAlarmsKeepTime.
        /// </summary>
        /// <param name="days">The new Time value.</param>
        void LogChangeClosedAlarmsKeepTime(UserId[] userIds, int days);
        /// <summary>
        /// Log ChangeOtherAlarmsKeepTime.
        /// </summary>
        /// <param name="days">The new Time value.</param>
        void LogChangeOtherAlarmsKeepTime(UserId[] userIds, int days);
        #endregion

        #region Alarm
        /// <summary>
        /// Alarm entries carry both a Guid id and an int alarmId, and one does not stand in for the
        /// other. The comment is logged as free text.
        /// </summary>
        void LogEditAlarmComment(UserId[] userIds, Guid id, int alarmId, String comment);
        /// <summary>
        /// State and priority are logged as ints, not as the State and Priority strings kept in
        /// AlarmProperties, so the mapping happens outside this interface.
        /// </summary>
        void LogEditAlarmState(UserId[] userIds, Guid id, int alarmId, int state);
        /// <summary>
        /// Priority is an int here, unlike the PriorityHigh, PriorityMedium and PriorityLow
        /// strings.
        /// </summary>
        void LogEditAlarmPriority(UserId[] userIds, Guid id, int alarmId, int priority);
        /// <summary>
        /// Assignment and category are logged as strings, unlike state and priority above.
        /// </summary>
        void LogEditAlarmAssignedTo(UserId[] userIds, Guid id, int alarmId, String assignedTo);
        void LogEditAlarmCategory(UserId[] userIds, Guid id, int alarmId, String category);
        /// <summary>
        /// Records only the ids, with no new value, since acknowledging carries no data of its own.
        /// </summary>
        void LogAcknowledgeAlarm(UserId[] userIds, Guid id, int alarmId);


        #endregion

        #region AlarmSound
        /// <summary>
        /// Upload and delete take the same arguments, so the caller must still have the sound's
        /// name when logging a delete.
        /// </summary>
        void LogUploadSound(UserId[] userIds, Guid id, String name);
        void LogDeleteSound(UserId[] userIds, Guid id, String name);
        #endregion

        #region DisableAlarm
        /// <summary>
        /// Delete and add log a single description. Modify logs both the old and the new
        /// description so the entry shows the change.
        /// </summary>
        void LogDeleteDisableAlarm(UserId[] userIds, Guid id, String objectName, String description);
        void LogModifyDisableAlarm(UserId[] userIds, Guid id, String objectName, String descriptionOld, String descriptionNew);
        void LogAddDisableAlarm(UserId[] userIds, Guid id, String objectName, String description);
        /// <summary>
        /// The suppress-status methods mirror the disable-alarm ones argument for argument,
        /// including the old and new description on modify.
        /// </summary>
        void LogDeleteSuppressStatus(UserId[] userIds, Guid id, String objectName, String description);
        void LogModifySuppressStatus(UserId[] userIds, Guid id, String objectName, String descriptionOld, String descriptionNew);
        void LogAddSuppressStatus(UserId[] userIds, Guid id, String objectName, String description);
        #endregion

        #region ACS
        /// <summary>
        /// Log an ACS system created.
        /// </summary>
        void LogAccessControlSystemCreated(UserId[] userIds, Guid id, String name);
        /// <summary>
        /// Log an ACS system deleted.
        /// </summary>
        void LogAccessControlSystemDeleted(UserId[] userIds, Guid id, String name);
        /// <summary>
        /// Log an ACS system configuration changed.
        /// </summary>
        void LogAccessControlSystemConfigurationUpdated(UserId[] userIds, Guid id, String name);
        /// <summary>
        /// Log ACS global settings changed.
        /// </summary>
        void LogAccessControlSystemGlobalSettings(UserId[] userIds);
        /// <summary>
        /// Log ACS User-defined categories changed.
        /// </summary>
        void LogAccessControlUserDefinedCategoriesUpdated(UserId[] userIds);
        /// <summary>
        /// Log ACS Command executed.
        /// </summary>
        void LogAccessControlCommandExecuted(UserId[] userIds, Guid id, String name, String command, String instance);
        #endregion

        #region GisMap
        /// <summary>
        /// Log a map created.
        /// </summary>
        void LogMapCreated(UserId[] userIds, Guid id, String name);
        /// <summary>
        /// Log a map renamed.
        /// </summary>
        void LogMapRenamed(UserId[] userIds, Guid id, String oldName, String newName);
        /// <summary>
        /// Log a map changed.
        /// </summary>
        void LogMapChanged(UserId[] userIds, Guid id, String name);
        /// <summary>
        /// Log a map deleted.
        /// </summary>
        void LogMapDeleted(UserId[] userIds, Guid id, String name);
        /// <summary>
        /// Log a map displayed.
        /// </summary>
        void LogMapDisplayed(UserId[] userIds, Guid id, String name);

        /// <summary>
        /// Log a camera added to map.
        /// </summary>
        void LogCameraAdded(UserId[] userIds, Guid id, String name, String mapName);
        /// <summary>
        /// Log a camera removed to map.
        /// </summary>
        void LogCameraRemoved(UserId[] userIds, Guid id, String name, String mapName);

        /// <summary>
        /// Log a layer added to map.
        /// </summary>
        void LogLayerCreated(UserId[] userIds, Guid id, String name);
        /// <summary>
        /// Log a layer removed to map.
        /// </summary>
        void LogLayerRemoved(UserId[] userIds, Guid id, String name);

        /// <summary>
        /// Log a link created.
        /// </summary>
        void LogLinkCreated(UserId[] userIds, Guid id, String targetLocationName, String mapName);
        /// <summary>
        /// Log a link removed.
        /// </summary>
        void LogLinkRemoved(UserId[] userIds, Guid id, String targetLocationName, String mapName);

        /// <summary>
        /// Log a link to map created.
        /// </summary>
        void LogLegacyLinkCreated(UserId[] userIds, Guid id, String targetMapName, String mapName);
        /// <summary>
        /// Log a link to map on child server created.
        /// </summary>
        void LogLegacyLinkToChildServerCreated(UserId[] userIds, Guid id, String targetMapHostName, Guid targetMapId, String mapName);
        /// <summary>
        /// Log a link to map removed.
        /// </summary>
        void LogLegacyLinkRemoved(UserId[] userIds, Guid id, String targetMapName, String mapName);
        /// <summary>
        /// Log a link to map on child server removed.
        /// </summary>
        void LogLegacyLinkToChildServerRemoved(UserId[] userIds, Guid id, String targetMapHostName, Guid targetMapId, String mapName);


        /// <summary>
        /// Log a location added to map.
        /// </summary>
        void LogLocationAdded(UserId[] userIds, Guid id, String name, String mapName);
        /// <summary>
        /// Log a location removed to map.
        /// </summary>
        void LogLocationRemoved(UserId[] userIds, Guid id, String name, String mapName);

        /// <summary>
        /// Log a building added.
        /// </summary>
        void LogBuildingAdded(UserId[] userIds, Guid id, String name);
        /// <summary>
        /// Log a building removed.
        /// </summary>
        void LogBuildingRemoved(UserId[] userIds, Guid id, String name);
        /// <summary>
        /// Log a building changed.
        /// </summary>
        void LogBuildingChanged(UserId[] userIds, Guid id, String name);
        /// <summary>
        /// Log a building renamed.
        /// </summary>
        void LogBuildingRenamed(UserId[] userIds, Guid id, String oldName, String newName);
        /// <summary>
        /// Log a building default changed.
        /// </summary>
        void LogBuildingDefaultChanged(UserId[] userIds, Guid id, String levelName, String buildingName);

        /// <summary>
        /// Log a level added to building.
        /// </summary>
        void LogLevelAdded(UserId[] userIds, Guid id, String name, String buildingName);
        /// <summary>
        /// Log a level removed from building.
        /// </summary>
        void LogLevelRemoved(UserId[] userIds, Guid id, String name, String buildingName);
        /// <summary>
        /// Log a level changed from building.
        /// </summary>
        void LogLevelChanged(UserId[] userIds, Guid id, String name, String buildingName);
        /// <summary>
        /// Log a level renamed in building.
        /// </summary>
        void LogLevelRenamed(UserId[] userIds, Guid id, String oldName, String newName, String buildingName);
        /// <summary>
        /// Log a map item added to level in building.
        /// </summary>
        void LogMapItemAddedToLevel(UserId[] userIds, Guid id, String levelName, String buildingName);
        /// <summary>
        /// Log a map item removed from level in building.
        /// </summary>
        void LogMapItemRemovedFromLevel(UserId[] userIds, Guid id, String levelName, String buildingName);

        #endregion

        #region LoggingRetention
        /// <summary>
        /// Log retention setting changed to follow group.
        /// </summary>
        void LogRetentionChangedToFollowGroup(UserId[] userIds, Guid id, String groupOrTypeName);
        /// <summary>
        /// Log retention setting changed.
        /// </summary>
        void LogRetentionChanged(UserId[] userIds, Guid id, String groupOrTypeName, int value);
        #endregion
    }
}
