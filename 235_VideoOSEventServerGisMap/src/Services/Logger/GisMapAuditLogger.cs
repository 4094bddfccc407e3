/*
 * Records GIS map editing and viewing actions (maps, layers, links, locations, buildings, levels
 * and items placed on levels) as audit entries sent to a remote log server. The constructor builds
 * one LogClient, points its file queue at a cache folder under the root path, and creates one
 * lock. Every public method follows the same path on a thread-pool thread: it resolves the acting
 * user from the supplied ids, fetches a fresh session token, builds a short-lived GisMapLogger
 * around the shared client, lock and current server address, and writes one entry. Any exception
 * on that path is caught and written only to the local logger, so callers never see a failed audit
 * write.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Utilities;
using VideoOS.Log;

namespace VideoOS.EventServer.GisMap.Services.Logger
{
    /// <summary>
    /// Holds no per-call state: the only values shared between concurrent calls are the log client,
    /// the lock and the readonly identity fields, and each call builds its own GisMapLogger.
    /// </summary>
    public sealed class GisMapAuditLogger: IGisMapAuditLogger
    {
        /// <summary>
        /// Passed unchanged into every audit entry, beside the machine name and the time of the
        /// write.
        /// </summary>
        private readonly string _eventServerId;
        private readonly  IServerSessionTokenProvider _serverSessionTokenProvider;
        private readonly ILogger _localLogger;
        /// <summary>
        /// Used only to request the session token in GetToken; no audit entry receives it directly.
        /// </summary>
        private readonly Guid _primaryConfigHostId;

        /// <summary>
        /// One client serves every call for the lifetime of this object, and each per-call
        /// GisMapLogger wraps this same instance.
        /// </summary>
        private readonly LogClient _logClient;
        /// <summary>
        /// The same lock instance goes to every GisMapLogger, so whatever locking those loggers do
        /// is coordinated across all concurrent audit calls.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock;
        private readonly string _machineName;
        /// <summary>
        /// Kept as a delegate rather than a string so the address is read again on each call.
        /// </summary>
        private readonly Func<string> _logServerAddressFunc;
        /// <summary>
        /// Invokes the delegate on every read, so a server address that changes after construction
        /// is used from the next audit call onward, with no need to rebuild this object.
        /// </summary>
        private string LogServerAddress => this._logServerAddressFunc.Invoke();

        /// <summary>
        /// All setup happens here, so the object can be used as soon as it is constructed. The
        /// cache path is formed from rootPath; for example rootPath "D:\Server" gives
        /// "D:\Server\logs\cache".
        /// </summary>
        public GisMapAuditLogger(IServerSessionTokenProvider serverSessionTokenProvider, ILogger localLogger, string rootPath, string machineName, string eventServerId, Guid primaryConfigHostId, Func<string> logServerAddress)
        {
            this._logClient = new LogClient("en-US");
            // Path.Combine inserts separators as needed, so rootPath may be given with or without
            // a trailing separator.
            this._logClient.SetFileQueuePath(Path.Combine(rootPath, "logs", "cache"));
            this._logClient.SetAuthentication(Authentication.Other);
            this._machineName = machineName;
            this._eventServerId = eventServerId;
            this._primaryConfigHostId = primaryConfigHostId;
            this._logServerAddressFunc = logServerAddress;
            this._serverSessionTokenProvider = serverSessionTokenProvider;
            this._localLogger = localLogger;
            this._lock = new ReaderWriterLockSlim();
        }
        
        /// <summary>
        /// Does nothing; the client and lock are already set up by the constructor, so calling
        /// Start is not needed before the Log methods.
        /// </summary>
        public void Start()
        {
        }

        /// <summary>
        /// The object name and the extra parameter given to MapCreated are both the map name, and
        /// the map id travels as its string form. The returned task completes once the write
        /// attempt on the pool thread has finished, whether it succeeded or not.
        /// </summary>
        public async Task LogMapCreatedAsync(UserId[] userIds, Guid id, string name)
        {
            // Awaiting Task.Run moves the user lookup, token fetch and remote write off the
            // caller's thread; because everything inside sits in try/catch, the awaited task does
            // not fault when the log server call fails.
            await Task.Run(() =>
            {
                try
                {
                    // The ids are first converted, then the VMS user is picked from the result;
                    // both steps sit inside the try, so a failed conversion or lookup is logged
                    // locally just like a failed write.
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    // A new GisMapLogger is made for this one entry and disposed by the using
                    // block straight after the write, while the shared client and lock outlive it.
                    // DateTime.Now is local time read when the pool thread runs, which can be a
                    // little later than the moment the method was called.
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.MapCreated(this.GetToken(), id.ToString(), name, this._eventServerId, this._machineName,
                           DateTime.Now, name);
                }
                catch (Exception e)
                {
                    // Only the method name and exception message reach the local log; the audit
                    // entry is dropped and nothing is rethrown.
                    this.LogErrorInLocalLog("LogMapCreatedAsync", e);
                }
            });
        }
        /// <summary>
        /// Same flow as LogMapCreatedAsync, writing a MapDeleted entry with the map name as both
        /// object name and parameter.
        /// </summary>
        public async Task LogMapDeletedAsync(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.MapDeleted(this.GetToken(), id.ToString(),
                            name, this._eventServerId, this._machineName, DateTime.Now, name);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogMapDeletedAsync", e);
                }
            });
        }
        /// <summary>
        /// Same flow, writing a MapChanged entry; the caller passes the map name, which fills both
        /// name slots.
        /// </summary>
        public async Task LogMapChangedAsync(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.MapChanged(this.GetToken(), id.ToString(), name, this._eventServerId, this._machineName, DateTime.Now,
                            name);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogMapChangedAsync", e);
                }
            });
        }
        /// <summary>
        /// Records that a map was shown, not changed; it goes through the same user, token and
        /// logger steps as the editing methods.
        /// </summary>
        public async Task LogMapDisplayedAsync(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.MapDisplayed(this.GetToken(), id.ToString(), name, this._eventServerId, this._machineName,
                            DateTime.Now, name);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogMapDisplayedAsync", e);
                }
            });
        }
        /// <summary>
        /// Layer entries use the layer name in both name positions, in the same way as the map
        /// methods.
        /// </summary>
        public async Task LogLayerCreatedAsync(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() =>
            {

                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LayerCreated(this.GetToken(), id.ToString(),
                            name, this._eventServerId, this._machineName, DateTime.Now, name);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLayerCreatedAsync", e);
                }
            });
        }
        /// <summary>
        /// Same flow as LogLayerCreatedAsync with a LayerRemoved entry.
        /// </summary>
        public async Task LogLayerRemovedAsync(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LayerRemoved(this.GetToken(), id.ToString(),
                            name, this._eventServerId, this._machineName, DateTime.Now, name);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLayerRemovedAsync", e);
                }
            });
        }
        /// <summary>
        /// Unlike the map methods, the object name argument is mapName, not the link target; the
        /// trailing arguments are the target location name followed by the map name again.
        /// </summary>
        public async Task LogLinkCreatedAsync(UserId[] userIds, Guid id, string targetLocationName, string mapName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LinkCreated(this.GetToken(), id.ToString(), mapName, this._eventServerId, this._machineName,
                            DateTime.Now, targetLocationName, mapName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLinkCreatedAsync", e);
                }
            });
        }
        /// <summary>
        /// Mirrors LogLinkCreatedAsync: mapName is the object name, and the target location name
        /// then mapName follow as parameters.
        /// </summary>
        public async Task LogLinkRemovedAsync(UserId[] userIds, Guid id, string targetLocationName, string mapName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LinkRemoved(this.GetToken(), id.ToString(), mapName, this._eventServerId, this._machineName,
                            DateTime.Now, targetLocationName, mapName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLinkRemovedAsync", e);
                }
            });
        }
        /// <summary>
        /// The entry is filed under mapName; targetMapName and mapName follow as parameters, in
        /// that order.
        /// </summary>
        public async Task LogLegacyLinkCreatedAsync(UserId[] userIds, Guid id, string targetMapName, string mapName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LegacyLinkCreated(this.GetToken(), id.ToString(), mapName, this._eventServerId,
                            this._machineName, DateTime.Now, targetMapName, mapName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLegacyLinkCreatedAsync", e);
                }
            });
        }
        /// <summary>
        /// The target map Guid is turned into a string and passed before the host name, then
        /// mapName closes the argument list; the order differs from the method's own parameter
        /// order, where the host name comes first.
        /// </summary>
        public async Task LogLegacyLinkToChildServerCreatedAsync(UserId[] userIds, Guid id, string targetMapHostName, Guid targetMapId,
            string mapName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LegacyLinkToChildServerCreated(this.GetToken(), id.ToString(), mapName, this._eventServerId,
                            this._machineName, DateTime.Now, targetMapId.ToString(), targetMapHostName, mapName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLegacyLinkToChildServerCreatedAsync", e);
                }
            });
        }
        /// <summary>
        /// Same argument layout as LogLegacyLinkCreatedAsync: object name mapName, then
        /// targetMapName and mapName.
        /// </summary>
        public async Task LogLegacyLinkRemovedAsync(UserId[] userIds, Guid id, string targetMapName, string mapName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LegacyLinkRemoved(this.GetToken(), id.ToString(),
                           mapName, this._eventServerId, this._machineName, DateTime.Now, targetMapName, mapName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLegacyLinkRemovedAsync", e);
                }
            });
        }
        /// <summary>
        /// Same layout as LogLegacyLinkToChildServerCreatedAsync: target map id string, then host
        /// name, then mapName.
        /// </summary>
        public async Task LogLegacyLinkToChildServerRemovedAsync(UserId[] userIds, Guid id, string targetMapHostName, Guid targetMapId,
            string mapName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LegacyLinkToChildServerRemoved(this.GetToken(), id.ToString(),
                        mapName, this._eventServerId, this._machineName, DateTime.Now, targetMapId.ToString(), targetMapHostName,
                        mapName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLegacyLinkToChildServerRemovedAsync", e);
                }
            });
        }
        /// <summary>
        /// The entry is filed under the map the location belongs to; the location name and map name
        /// follow as parameters.
        /// </summary>
        public async Task LogLocationAddedAsync(UserId[] userIds, Guid id, string name, string mapName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LocationAdded(this.GetToken(), id.ToString(), mapName, this._eventServerId, this._machineName,
                            DateTime.Now, name, mapName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLocationAddedAsync", e);
                }
            });
        }
        /// <summary>
        /// Same layout as LogLocationAddedAsync, with the map name as object name and the location
        /// name first among the parameters.
        /// </summary>
        public async Task LogLocationRemovedAsync(UserId[] userIds, Guid id, string name, string mapName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LocationRemoved(this.GetToken(), id.ToString(), mapName, this._eventServerId, this._machineName,
                            DateTime.Now, name, mapName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLocationRemovedAsync", e);
                }
            });
        }
        /// <summary>
        /// Building entries use the building name in both name positions.
        /// </summary>
        public async Task LogBuildingAddedAsync(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.BuildingAdded(this.GetToken(), id.ToString(),
                        name, this._eventServerId, this._machineName, DateTime.Now, name);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogBuildingAddedAsync", e);
                }
            });
        }
        /// <summary>
        /// Same flow as LogBuildingAddedAsync with a BuildingRemoved entry.
        /// </summary>
        public async Task LogBuildingRemovedAsync(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.BuildingRemoved(this.GetToken(), id.ToString(),
                            name, this._eventServerId, this._machineName, DateTime.Now, name);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogBuildingRemovedAsync", e);
                }
            });
        }
        /// <summary>
        /// Same flow with a BuildingChanged entry; the name given is used in both slots.
        /// </summary>
        public async Task LogBuildingChangedAsync(UserId[] userIds, Guid id, string name)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.BuildingChanged(this.GetToken(), id.ToString(), name, this._eventServerId, this._machineName,
                            DateTime.Now, name);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogBuildingChangedAsync", e);
                }
            });
        }
        /// <summary>
        /// The entry is filed under the old name, and both old and new names follow as parameters.
        /// For example, renaming "North" to "North Wing" files it under "North" with parameters
        /// "North", "North Wing".
        /// </summary>
        public async Task LogBuildingRenamedAsync(UserId[] userIds, Guid id, string oldName, string newName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.BuildingRenamed(this.GetToken(), id.ToString(), oldName, this._eventServerId, this._machineName,
                            DateTime.Now, oldName, newName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogBuildingRenamedAsync", e);
                }
            });
        }
        /// <summary>
        /// Filed under the building rather than the level; the new default level name and the
        /// building name follow as parameters.
        /// </summary>
        public async Task LogBuildingDefaultChangedAsync(UserId[] userIds, Guid id, string levelName, string buildingName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.BuildingDefaultChanged(this.GetToken(), id.ToString(),
                            buildingName, this._eventServerId, this._machineName, DateTime.Now, levelName, buildingName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogBuildingDefaultChangedAsync", e);
                }
            });
        }
        /// <summary>
        /// The level name is the object name, and the building name is added as a second parameter
        /// so the level can be placed in its building.
        /// </summary>
        public async Task LogLevelAddedAsync(UserId[] userIds, Guid id, string name, string buildingName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LevelAdded(this.GetToken(), id.ToString(), name, this._eventServerId, this._machineName,
                            DateTime.Now, name, buildingName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLevelAddedAsync", e);
                }
            });
        }
        /// <summary>
        /// Same layout as LogLevelAddedAsync: level name as object name, then level and building
        /// names.
        /// </summary>
        public async Task LogLevelRemovedAsync(UserId[] userIds, Guid id, string name, string buildingName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LevelRemoved(this.GetToken(), id.ToString(), name, this._eventServerId, this._machineName,
                            DateTime.Now, name, buildingName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLevelRemovedAsync", e);
                }
            });
        }
        /// <summary>
        /// Same layout as the other level methods, writing a LevelChanged entry.
        /// </summary>
        public async Task LogLevelChangedAsync(UserId[] userIds, Guid id, string name, string buildingName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LevelChanged(this.GetToken(), id.ToString(), name, this._eventServerId, this._machineName,
                            DateTime.Now, name, buildingName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLevelChangedAsync", e);
                }
            });
        }
        /// <summary>
        /// Filed under the old level name, followed by old name, new name and building name as
        /// parameters.
        /// </summary>
        public async Task LogLevelRenamedAsync(UserId[] userIds, Guid id, string oldName, string newName, string buildingName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.LevelRenamed(this.GetToken(), id.ToString(), oldName, this._eventServerId, this._machineName,
                            DateTime.Now, oldName, newName, buildingName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogLevelRenamedAsync", e);
                }
            });
        }
        /// <summary>
        /// No item name is supplied, so the id string fills both the id and the object name
        /// positions; the level and building names are the parameters.
        /// </summary>
        public async Task LogMapItemAddedToLevelAsync(UserId[] userIds, Guid id, string levelName, string buildingName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.MapItemAddedToLevel(this.GetToken(), id.ToString(), id.ToString(), this._eventServerId,
                            this._machineName,
                            DateTime.Now, levelName, buildingName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogMapItemAddedToLevelAsync", e);
                }
            });
        }
        /// <summary>
        /// Same layout as LogMapItemAddedToLevelAsync: the id string appears twice, then level and
        /// building names.
        /// </summary>
        public async Task LogMapItemRemovedFromLevelAsync(UserId[] userIds, Guid id, string levelName, string buildingName)
        {
            await Task.Run(() =>
            {
                try
                {
                    var user = UserIdUtilities.FindVMSUserId(GisMapUserIdConverter.ConvertUserId(userIds));
                    using (var logger = new GisMapLogger(this._logClient, this._lock, this.LogServerAddress, user))
                        logger.MapItemRemovedFromLevel(this.GetToken(), id.ToString(), id.ToString(), this._eventServerId,
                           this._machineName,
                            DateTime.Now, levelName, buildingName);
                }
                catch (Exception e)
                {
                    this.LogErrorInLocalLog("LogMapItemRemovedFromLevelAsync", e);
                }
            });
        }
        
        /// <summary>
        /// Only suppresses finalization; the client and lock are not touched here.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Called inside each background task, so a token is fetched for every audit entry rather
        /// than cached. Any exception it throws lands in the caller's catch and is logged locally.
        /// </summary>
        private string GetToken()
        {
            return this._serverSessionTokenProvider.GetServerSessionToken(this._primaryConfigHostId);
        }

        /// <summary>
        /// Takes the calling method's name as a literal string, so a renamed method keeps its old
        /// label here unless the literal is changed too.
        /// </summary>
        private void LogErrorInLocalLog(string failingMethodName, Exception e)
        {
            // Logs the message only, without the stack trace; for example a failed map creation
            // gives "Could not log action LogMapCreatedAsync in LogServer: " followed by the
            // exception message.
            this._localLogger.LogError($"Could not log action {failingMethodName} in LogServer: {e.Message}");
        }
    }
}
