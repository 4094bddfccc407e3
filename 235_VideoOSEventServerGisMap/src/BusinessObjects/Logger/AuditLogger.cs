/*
 * Adapts the asynchronous audit logging interface onto the shared synchronous logger in
 * Interface.AuditLogger.Instance. Each Log method replaces null string arguments with empty
 * strings and passes user ids, Guids and other values through unchanged. It then runs the
 * synchronous call on the thread pool with Task.Run, so the caller is not blocked, and any
 * exception from the shared logger is rethrown at the await. Start does nothing and Dispose only
 * marks the instance disposed, so the Log methods need no particular call order around them.
 */
namespace VideoOS.EventServer.GisMap.BusinessObjects.Logger
{
    using System;
    using System.Threading.Tasks;

    using VideoOS.EventServer.GisMap.Interface.Data;

    public class AuditLogger : IAuditLogger
    {
        #region Static Methods

        /// <summary>
        /// Null becomes string.Empty; every other value, including empty or whitespace strings, is
        /// returned as is. For example, LogMapCreated(ids, id, null) passes an empty name to the
        /// shared logger.
        /// </summary>
        private static string CheckNullString(string str)
        {
            if (str == null)
            {
                return string.Empty;
            }

            return str;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set only by Dispose(bool). None of the Log methods read it, so they keep forwarding
        /// after disposal.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Methods

        /// <summary>
        /// The disposing argument is not used. The first call marks the instance disposed and later
        /// calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                this._disposed = true;
            }
        }

        #endregion

        #region IService Members

        /// <summary>
        /// Nothing to initialize; each call reaches the shared logger instance directly.
        /// </summary>
        public void Start()
        {
        }

        #endregion

        #region IAuditLogger Members

        /// <summary>
        /// Each call is awaited, so the returned task completes only after the shared logger
        /// returns, and any exception it throws faults this task.
        /// </summary>
        public async Task LogMapCreated(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() => Interface.AuditLogger.Instance.LogMapCreated(userIds, id, CheckNullString(name)));
        }

        /// <summary>
        /// Same shape as LogMapCreated; only the target method on the shared logger differs.
        /// </summary>
        public async Task LogMapDeleted(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() => Interface.AuditLogger.Instance.LogMapDeleted(userIds, id, CheckNullString(name)));
        }

        public async Task LogMapChanged(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() => Interface.AuditLogger.Instance.LogMapChanged(userIds, id, CheckNullString(name)));
        }

        /// <summary>
        /// Records that a map was displayed, applying the same null-to-empty rule to the name.
        /// </summary>
        public async Task LogMapDisplayed(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() => Interface.AuditLogger.Instance.LogMapDisplayed(userIds, id, CheckNullString(name)));
        }

        /// <summary>
        /// The camera name and the map name are normalized separately, so a null in one does not
        /// affect the other.
        /// </summary>
        public async Task LogCameraAdded(UserId[] userIds, Guid id, string name, string mapName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogCameraAdded(userIds, id, CheckNullString(name), CheckNullString(mapName)));
        }

        public async Task LogCameraRemoved(UserId[] userIds, Guid id, string name, string mapName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogCameraRemoved(userIds, id, CheckNullString(name), CheckNullString(mapName)));
        }

        /// <summary>
        /// Layer entries carry only a name, not the map they belong to.
        /// </summary>
        public async Task LogLayerCreated(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() => Interface.AuditLogger.Instance.LogLayerCreated(userIds, id, CheckNullString(name)));
        }

        public async Task LogLayerRemoved(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() => Interface.AuditLogger.Instance.LogLayerRemoved(userIds, id, CheckNullString(name)));
        }

        /// <summary>
        /// Takes the target location's name rather than the link's own name; both strings are
        /// normalized.
        /// </summary>
        public async Task LogLinkCreated(UserId[] userIds, Guid id, string targetLocationName, string mapName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogLinkCreated(
                    userIds,
                    id,
                    CheckNullString(targetLocationName),
                    CheckNullString(mapName)));
        }

        public async Task LogLinkRemoved(UserId[] userIds, Guid id, string targetLocationName, string mapName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogLinkRemoved(
                    userIds,
                    id,
                    CheckNullString(targetLocationName),
                    CheckNullString(mapName)));
        }

        /// <summary>
        /// Legacy links name a target map instead of a target location.
        /// </summary>
        public async Task LogLegacyLinkCreated(UserId[] userIds, Guid id, string targetMapName, string mapName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogLegacyLinkCreated(
                    userIds,
                    id,
                    CheckNullString(targetMapName),
                    CheckNullString(mapName)));
        }

        /// <summary>
        /// targetMapId is a Guid and passes through unchanged; only the host name and the map name
        /// are normalized.
        /// </summary>
        public async Task LogLegacyLinkToChildServerCreated(
            UserId[] userIds,
            Guid id,
            string targetMapHostName,
            Guid targetMapId,
            string mapName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogLegacyLinkToChildServerCreated(
                    userIds,
                    id,
                    CheckNullString(targetMapHostName),
                    targetMapId,
                    CheckNullString(mapName)));
        }

        public async Task LogLegacyLinkRemoved(UserId[] userIds, Guid id, string targetMapName, string mapName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogLegacyLinkRemoved(
                    userIds,
                    id,
                    CheckNullString(targetMapName),
                    CheckNullString(mapName)));
        }

        /// <summary>
        /// Counterpart of LogLegacyLinkToChildServerCreated, handling its arguments the same way.
        /// </summary>
        public async Task LogLegacyLinkToChildServerRemoved(
            UserId[] userIds,
            Guid id,
            string targetMapHostName,
            Guid targetMapId,
            string mapName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogLegacyLinkToChildServerRemoved(
                    userIds,
                    id,
                    CheckNullString(targetMapHostName),
                    targetMapId,
                    CheckNullString(mapName)));
        }

        /// <summary>
        /// Location entries carry the location name and the name of the map it sits on.
        /// </summary>
        public async Task LogLocationAdded(UserId[] userIds, Guid id, string name, string mapName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogLocationAdded(
                    userIds,
                    id,
                    CheckNullString(name),
                    CheckNullString(mapName)));
        }

        public async Task LogLocationRemoved(UserId[] userIds, Guid id, string name, string mapName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogLocationRemoved(
                    userIds,
                    id,
                    CheckNullString(name),
                    CheckNullString(mapName)));
        }

        /// <summary>
        /// Buildings are logged with their own name only, with no map name.
        /// </summary>
        public async Task LogBuildingAdded(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(
                () => Interface.AuditLogger.Instance.LogBuildingAdded(userIds, id, CheckNullString(name)));
        }

        public async Task LogBuildingRemoved(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() => Interface.AuditLogger.Instance.LogBuildingRemoved(userIds, id, CheckNullString(name)));
        }

        public async Task LogBuildingChanged(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() => Interface.AuditLogger.Instance.LogBuildingChanged(userIds, id, CheckNullString(name)));
        }

        /// <summary>
        /// Old and new names are normalized independently, so (null, "B") reaches the shared logger
        /// as ("", "B").
        /// </summary>
        public async Task LogBuildingRenamed(UserId[] userIds, Guid id, string oldName, string newName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogBuildingRenamed(
                    userIds,
                    id,
                    CheckNullString(oldName),
                    CheckNullString(newName)));
        }

        /// <summary>
        /// levelName and buildingName are forwarded in that order after normalization.
        /// </summary>
        public async Task LogBuildingDefaultChanged(UserId[] userIds, Guid id, string levelName, string buildingName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogBuildingDefaultChanged(
                    userIds,
                    id,
                    CheckNullString(levelName),
                    CheckNullString(buildingName)));
        }

        /// <summary>
        /// Level entries carry the building name alongside the level name.
        /// </summary>
        public async Task LogLevelAdded(UserId[] userIds, Guid id, string name, string buildingName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogLevelAdded(
                    userIds,
                    id,
                    CheckNullString(name),
                    CheckNullString(buildingName)));
        }

        /// <summary>
        /// Each level method passes the building name after the level name, both normalized.
        /// </summary>
        public async Task LogLevelRemoved(UserId[] userIds, Guid id, string name, string buildingName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogLevelRemoved(
                    userIds,
                    id,
                    CheckNullString(name),
                    CheckNullString(buildingName)));
        }

        /// <summary>
        /// Like LogLevelAdded, a null building name becomes empty rather than failing.
        /// </summary>
        public async Task LogLevelChanged(UserId[] userIds, Guid id, string name, string buildingName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogLevelChanged(
                    userIds,
                    id,
                    CheckNullString(name),
                    CheckNullString(buildingName)));
        }

        /// <summary>
        /// The only method here that normalizes three strings: the old name, the new name and the
        /// building name.
        /// </summary>
        public async Task LogLevelRenamed(
            UserId[] userIds,
            Guid id,
            string oldName,
            string newName,
            string buildingName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogLevelRenamed(
                    userIds,
                    id,
                    CheckNullString(oldName),
                    CheckNullString(newName),
                    CheckNullString(buildingName)));
        }

        /// <summary>
        /// Here id is the map item's id, paired with the level and building it was added to.
        /// </summary>
        public async Task LogMapItemAddedToLevel(UserId[] userIds, Guid id, string levelName, string buildingName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogMapItemAddedToLevel(
                    userIds,
                    id,
                    CheckNullString(levelName),
                    CheckNullString(buildingName)));
        }

        /// <summary>
        /// Counterpart of LogMapItemAddedToLevel, taking the same arguments.
        /// </summary>
        public async Task LogMapItemRemovedFromLevel(UserId[] userIds, Guid id, string levelName, string buildingName)
        {
            await Task.Run(
                () =>
                Interface.AuditLogger.Instance.LogMapItemRemovedFromLevel(
                    userIds,
                    id,
                    CheckNullString(levelName),
                    CheckNullString(buildingName)));
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Runs Dispose(true) and then suppresses finalization, so a subclass that overrides
        /// Dispose(bool) gets its cleanup here.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
