/*
 * Records audit entries for map, visual-element, alarm, access-control and event-retention changes
 * made through the event server. Each public method whose name starts with Log follows the same
 * steps. It clears _lastError and resolves the acting user from the supplied ids. It then opens a
 * short-lived domain logger (MapLogger, AlarmsLogger, AccessControlLogger or
 * EventRetentionAuditLogger) over the shared LogClient, ReaderWriterLockSlim and registered
 * services, and hands it the session token, object identifiers, this server's id, the machine name
 * and the local time. Exceptions raised inside that step are caught and only their message is kept
 * in LastError, so callers read it right after the call. The element-based methods first turn
 * owner and relation ids into names through the visual element database under its read lock, and
 * Dispose releases the shared lock and client.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Map;
using VideoOS.Event.Server.Map.Data;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils.AuditLog;
using VideoOS.Log;
using VideoOS.EventServer.Common.Infrastructure.Communication;

namespace VideoOS.EventServer.Utils.AuditLog
{
    /// <summary>
    /// Class implementing the ILogging interface
    /// </summary>
    public class Logger : ILogger, IDisposable
    {
        /// <summary>
        /// Value of the ServiceInstance registry entry, read once in the constructor and passed to
        /// every audit call as the event server's identifier. It is never re-read, so a changed
        /// registry value only reaches the log through a new Logger.
        /// </summary>
        private string _eventServerId;
        /// <summary>
        /// Source of the session token: GetToken asks it for the session of _primaryConfigHostId on
        /// every call rather than caching a token here.
        /// </summary>
        private ServerController _serverController;
        /// <summary>
        /// Host id whose session supplies the token; fixed at construction and used only by
        /// GetToken.
        /// </summary>
        private Guid _primaryConfigHostId;
        /// <summary>
        /// Handed unchanged to every domain logger constructor and to LogMessagesUpdater; this
        /// class itself never reads from it.
        /// </summary>
        private ServerRegisteredServices _serverRegisteredServices;
        /// <summary>
        /// Queried only by GetElementStorage to turn owner and relation ids into display names;
        /// this class takes only the database's read lock and never writes to it.
        /// </summary>
        private IVisualElementStorageDatabase _visualElementStorageDatabase;
        /// <summary>
        /// Single client owned by this Logger: created and configured in the constructor, lent to
        /// every per-call domain logger and to LogMessagesUpdater, and disposed only in
        /// Dispose(bool). The per-call loggers are disposed after each call while this client lives
        /// on, so the Logger must outlive them.
        /// </summary>
        private LogClient _logClient;
        /// <summary>
        /// Created here and lent to every domain logger and to LogMessagesUpdater. This class never
        /// enters the lock itself; it only owns it and disposes it.
        /// </summary>
        private ReaderWriterLockSlim _lock;
        /// <summary>
        /// Message of the exception caught by the latest Log method, or "" once a Log method has
        /// started and not failed; exposed through LastError.
        /// </summary>
        private string _lastError;
        /// <summary>
        /// Passed as the machine-name argument of every audit call. In the keep-time and
        /// access-control calls it also fills the object-name slot.
        /// </summary>
        private string _machineName;
        /// <summary>
        /// Guard that turns repeat Dispose calls into no-ops.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Creates a new logger object
        /// </summary>
        /// <param name="serverController"></param>
        /// <param name="primaryConfigHostId"></param>
        /// <param name="serverRegisteredServices"></param>
        /// <param name="visualElementStorageDatabase"></param>
        /// <param name="rootPath"></param>
        /// <param name="machineName"></param>
        public Logger(ServerController serverController, Guid primaryConfigHostId,
            ServerRegisteredServices serverRegisteredServices,
            IVisualElementStorageDatabase visualElementStorageDatabase, string rootPath, string machineName)
        {
            // Dependencies are stored exactly as given, with no null checks. A null here surfaces
            // later, usually as the LastError message of a Log call, because the token and
            // database lookups run inside each method's try block.
            _serverController = serverController;
            _primaryConfigHostId = primaryConfigHostId;
            _serverRegisteredServices = serverRegisteredServices;
            _visualElementStorageDatabase = visualElementStorageDatabase;
            _machineName = machineName;

            // get event server Id from registry
            IRegistryTools regtool = new RegistryTools();
            // Reads the instance identifier once. Whatever value the registry helper returns is
            // forwarded unchanged as the server id of every entry.
            _eventServerId = regtool.ReadRegistryValue("ServiceInstance");

            _logClient = new LogClient();
            // Points the client's file queue at rootPath\logs\cache. Path.Combine inserts the
            // separators, so a rootPath of "D:\ES" gives "D:\ES\logs\cache"; if a later segment
            // were rooted it would replace everything before it.
            _logClient.SetFileQueuePath(Path.Combine(rootPath, "logs", "cache"));
            // Selects the management-server-token authentication mode on the client. Each audit
            // call also carries the token that GetToken fetched at that moment.
            _logClient.SetAuthentication(Authentication.UseManagementServerToken);
            // The lock is created after the client is configured. Both live for the whole life of
            // the Logger and are released together in Dispose(bool).
            _lock = new ReaderWriterLockSlim();
        }

        /// <summary>
        /// Used when upgrading only. Upload culture files to LogUploader. 
        /// This way when there are log entries waiting to be uploaded, they have corresponding culture files already uploaded,
        /// which means they won't be deleted before the log file is uploaded.
        /// </summary>
        public void UploadCultureFiles()
        {
            // A new updater is built on each call, but it shares the same client, lock and
            // registered services as the audit calls. Calling this after Dispose would hand it
            // disposed objects.
            LogMessagesUpdater logMessagesUpdater = new LogMessagesUpdater(_logClient, _lock, _serverRegisteredServices);
            // The result of UploadAsync is not kept, and the call sits outside any try block.
            // Anything thrown synchronously therefore reaches the caller, and LastError is not
            // touched, unlike in the Log methods.
            logMessagesUpdater.UploadAsync();
        }

        /// <summary>
        /// Two-level lookup: Elements maps an element id to a dictionary keyed by visual owner id.
        /// It returns the storage found under both keys, or null when either key is missing. Every
        /// caller in this class passes "" as the owner id, so it reads the entry kept under that
        /// inner key.
        /// </summary>
        private IVisualElementStorage GetElementStorage(string id, string visualOwnerId)
        {
            // Holds the database's read lock across both dictionary lookups, so the dictionaries
            // are not read while the database's own write path holds the lock.
            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                Dictionary<string, IVisualElementStorage> a;
                IVisualElementStorage o;
                // Dictionary.TryGetValue throws ArgumentNullException on a null key, which is why
                // every caller checks Id != null before calling. Because && short-circuits, the
                // inner lookup runs only when the outer id was found.
                if (_visualElementStorageDatabase.Elements.TryGetValue(id, out a) && a.TryGetValue(visualOwnerId, out o))
                {
                    return o;
                }
            }
            finally
            {
                // The finally releases the read lock on every path, including the early return on
                // a match and an exception from TryGetValue. Without it, a failed lookup would
                // leave the lock entered.
                _visualElementStorageDatabase.ExitReadLock();
            }

            // Reached when either key is missing. Callers then leave their name as "" and still
            // write the entry. A storage object that is found is returned after the lock is
            // released, so callers read its Name outside the lock.
            return null;
        }

        /// <summary>
        /// Looks up the session for _primaryConfigHostId on each call, so a renewed session's token
        /// is used without recreating the Logger. When no session info is returned it gives
        /// string.Empty, and the audit call still goes ahead with that empty token.
        /// </summary>
        private string GetToken()
        {
            var sessionInfo = _serverController.GetServerSessionInfo(_primaryConfigHostId);
            return sessionInfo != null ? sessionInfo.Token : string.Empty;
        }

        /// <summary>
        /// Dispose object
        /// </summary>
        public void Dispose()
        {
            // Runs the disposing overload and then calls GC.SuppressFinalize, following the
            // standard dispose pattern.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose object
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Checking _disposed first means a second Dispose call does not dispose the lock or
            // the client a second time.
            if (!_disposed)
            {
                // With disposing false, nothing is released and only the flag is set. The lock and
                // client are released only through the public Dispose.
                if (disposing)
                {
                    // No Log method checks _disposed. Callers must therefore stop logging before
                    // disposing, or the next call would hand a disposed lock and client to a
                    // domain logger.
                    _lock.Dispose();
                    _logClient.Dispose();
                }
                // Set inside the outer if, so even a disposing=false call counts as having
                // disposed the object.
                _disposed = true;
            }
        }

        /// <summary>Log error message of event server logger</summary>
        public string LastError => _lastError;

        /// <summary>Logs inserting element in database</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogInsertElement(UserId[] userIds, IVisualElementStorage visualElementStorage)
        {
            // The argument check sits before the try. A null storage therefore throws to the
            // caller instead of being caught, and LastError keeps whatever the previous call left
            // in it.
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException("visualElementStorage");
            }
            // Cleared before any work, so after the call LastError is "" on success or holds this
            // call's exception message.
            _lastError = "";

            try
            {
                // The token is fetched before the type check, so it is requested even for element
                // types that end up writing no entry.
                var token = GetToken();
                // Picks the user recorded with the entry from the supplied ids. Anything it throws
                // is caught below and ends up in LastError.
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);

                // Maps are logged with their own name both as the object name and as the detail.
                // Any other type goes to the visual-element branch, which also needs the owner's
                // name.
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Map))
                {
                    // The using block disposes the per-call logger even if MapCreated throws. The
                    // client and lock it was given belong to this Logger and are released only in
                    // Dispose(bool).
                    using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                    {
                        // DateTime.Now stamps the entry with the server's local time, not UTC. The
                        // element's Guid is turned into text with the default "D" format.
                        mapLogger.MapCreated(token, visualElementStorage.ID.Id.ToString(), visualElementStorage.Name, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name);
                    }
                }
                else
                {
                    // visualElements
                    string locationName = "";
                    // Both the owner reference and its Id are checked, because a null Id would
                    // make the dictionary lookup throw. With no owner, locationName stays "" and
                    // the entry is still written.
                    if (visualElementStorage.VisualOwnerID != null && visualElementStorage.VisualOwnerID.Id != null)
                    {
                        // Resolves the owner's display name from the database. An owner id that is
                        // not stored, or not stored under the "" owner key, leaves locationName ""
                        // instead of failing.
                        var locationStorage = GetElementStorage(visualElementStorage.VisualOwnerID.Id, "");
                        if (locationStorage != null)
                        {
                            locationName = locationStorage.Name;
                        }
                    }

                    // One logger serves every element type tested below. A type outside the chain,
                    // such as Hotzone, creates and disposes a logger without writing an entry, and
                    // LastError stays "".
                    using (MapLogger mapLogger2 = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                    {
                        // Types are tested in order with Equals and the first match wins. The
                        // location name fills both the object-name slot and the last argument.
                        // Example: a camera owned by a map named "Lobby" gives CameraAdded(token,
                        // cameraGuidText, "Lobby", serverId, machine, now, cameraName, "Lobby").
                        if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Camera))
                        {
                            mapLogger2.CameraAdded(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Microphone))
                        {
                            mapLogger2.MicrophoneAdded(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.PTZPreset))
                        {
                            mapLogger2.PTZPresetAdded(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.PTZCamera))
                        {
                            mapLogger2.PTZCameraAdded(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Server))
                        {
                            mapLogger2.ServerAdded(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Text))
                        {
                            // Text elements are logged without the element's own name; only the
                            // location name is passed, in both slots.
                            mapLogger2.TextAdded(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Event))
                        {
                            mapLogger2.EventAdded(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Output))
                        {
                            mapLogger2.OutputAdded(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Speaker))
                        {
                            mapLogger2.SpeakerAdded(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Any exception from the token, user, database or logging steps ends here. Only
                // its Message is kept, so the exception type and stack trace do not reach the
                // caller.
                _lastError = e.Message;
            }
        }

        /// <summary>Logs deleting element from database</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogDeleteElement(UserId[] userIds, IVisualElementStorage visualElementStorage)
        {
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException("visualElementStorage");
            }
            _lastError = "";

            try
            {
                // Same flow as LogInsertElement, but it ends in the Removed calls. The token is
                // fetched before the type is known.
                var token = GetToken();
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);

                // A deleted map is logged under its stored name, so the storage passed in must
                // still carry that name.
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Map))
                {
                    using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                    {
                        mapLogger.MapDeleted(token, visualElementStorage.ID.Id.ToString(), visualElementStorage.Name, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name);
                    }
                }
                else
                {
                    // visualElements
                    string locationName = "";
                    if (visualElementStorage.VisualOwnerID != null && visualElementStorage.VisualOwnerID.Id != null)
                    {
                        // The owner is looked up in the database at the time of the call. If the
                        // owner map was already removed from the database, the entry records an
                        // empty location name. Log the element's removal before removing its owner
                        // to keep the name.
                        var locationStorage = GetElementStorage(visualElementStorage.VisualOwnerID.Id, "");
                        if (locationStorage != null)
                        {
                            locationName = locationStorage.Name;
                        }
                    }

                    // As in LogInsertElement, a type outside the chain below writes no entry but
                    // still creates and disposes a logger.
                    using (MapLogger mapLogger2 = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                    {
                        if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Camera))
                        {
                            // Location name again fills the object-name slot and the last
                            // argument; the element's own name is the first detail.
                            mapLogger2.CameraRemoved(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Microphone))
                        {
                            mapLogger2.MicrophoneRemoved(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.PTZPreset))
                        {
                            mapLogger2.PTZPresetRemoved(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.PTZCamera))
                        {
                            mapLogger2.PTZCameraRemoved(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Server))
                        {
                            mapLogger2.ServerRemoved(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Text))
                        {
                            // Text removal, like text insertion, passes only the location name and
                            // no element name.
                            mapLogger2.TextRemoved(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Event))
                        {
                            mapLogger2.EventRemoved(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Output))
                        {
                            mapLogger2.OutputRemoved(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Speaker))
                        {
                            mapLogger2.SpeakerRemoved(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, locationName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures of the removal log never stop the caller; the caller must read
                // LastError to notice them.
                _lastError = e.Message;
            }
        }

        /// <summary>Logs updating element in database</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogUpdateElement(UserId[] userIds, IVisualElementStorage visualElementStorage)
        {
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException("visualElementStorage");
            }
            _lastError = "";

            try
            {
                // The token and user are resolved before the type check, so both lookups run even
                // when the element is not a map.
                var token = GetToken();
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                // Only maps produce an entry here. Updates to any other element type clear
                // LastError and return without logging.
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Map))
                {
                    using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                    {
                        // The current Name is used both as object name and as detail, so the entry
                        // shows the name the map has when this is called.
                        mapLogger.MapChanged(token, visualElementStorage.ID.Id.ToString(), visualElementStorage.Name, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name);
                    }
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs updating element create relation in database</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogUpdateElementCreateRelation(UserId[] userIds, IVisualElementStorage visualElementStorage)
        {
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException("visualElementStorage");
            }
            _lastError = "";

            try
            {
                // Token and user are resolved before the hotzone check, as in the other element
                // methods.
                var token = GetToken();
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);

                // Only hotzones are logged. Two names are resolved: the element behind RelationID
                // becomes the linked-map name, and the element behind VisualOwnerID becomes the
                // location name.
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Hotzone))
                {
                    string linkedMapName = "";
                    string locationName = "";
                    // The same null checks as for the owner apply to the relation, because a null
                    // Id would make the dictionary lookup throw. An unresolved relation leaves
                    // linkedMapName "".
                    if (visualElementStorage.RelationID != null && visualElementStorage.RelationID.Id != null)
                    {
                        var locationStorage = GetElementStorage(visualElementStorage.RelationID.Id, "");
                        if (locationStorage != null)
                        {
                            linkedMapName = locationStorage.Name;
                        }
                    }

                    // Resolved separately from the relation. Either name can be empty while the
                    // other is filled, and the entry is still written.
                    if (visualElementStorage.VisualOwnerID != null && visualElementStorage.VisualOwnerID.Id != null)
                    {
                        var locationStorage = GetElementStorage(visualElementStorage.VisualOwnerID.Id, "");
                        if (locationStorage != null)
                        {
                            locationName = locationStorage.Name;
                        }
                    }

                    using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                    {
                        // Example: a hotzone on "Floor 1" linking to "Floor 2" gives
                        // HotzoneCreated(token, hotzoneGuidText, "Floor 1", serverId, machine,
                        // now, "Floor 2", "Floor 1").
                        mapLogger.HotzoneCreated(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, linkedMapName, locationName);
                    }
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs updating element delete relation in database</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogUpdateElementDeleteRelation(UserId[] userIds, IVisualElementStorage visualElementStorage)
        {
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException("visualElementStorage");
            }
            _lastError = "";

            try
            {
                var token = GetToken();
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);

                // Mirrors LogUpdateElementCreateRelation. The relation must still be set on the
                // storage passed in, or linkedMapName is logged as "".
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Hotzone))
                {
                    string linkedMapName = "";
                    string locationName = "";
                    // The element behind RelationID must still exist in the database for its name
                    // to be found. If it was deleted first, the entry shows an empty linked map
                    // name.
                    if (visualElementStorage.RelationID != null && visualElementStorage.RelationID.Id != null)
                    {
                        var locationStorage = GetElementStorage(visualElementStorage.RelationID.Id, "");
                        if (locationStorage != null)
                        {
                            linkedMapName = locationStorage.Name;
                        }
                    }

                    if (visualElementStorage.VisualOwnerID != null && visualElementStorage.VisualOwnerID.Id != null)
                    {
                        var locationStorage = GetElementStorage(visualElementStorage.VisualOwnerID.Id, "");
                        if (locationStorage != null)
                        {
                            locationName = locationStorage.Name;
                        }
                    }

                    using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                    {
                        // Argument order matches HotzoneCreated: location name in the object slot,
                        // then the linked map name, then the location name again.
                        mapLogger.HotzoneDeleted(token, visualElementStorage.ID.Id.ToString(), locationName, _eventServerId, _machineName, DateTime.Now, linkedMapName, locationName);
                    }
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs updating element name in database</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogUpdateElementName(UserId[] userIds, IVisualElementStorage visualElementStorage, string newName)
        {
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException("visualElementStorage");
            }
            _lastError = "";

            try
            {
                // Token and user are resolved before the map check.
                var token = GetToken();
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                // Only map renames are logged; a rename of any other element type writes nothing.
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Map))
                {
                    using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                    {
                        // The storage's current Name is recorded as the old name and newName as
                        // the new one, so this must be called before the storage takes the new
                        // name. Called after, a rename from "A" to "B" would be logged as "B" to
                        // "B".
                        mapLogger.MapRenamed(token, visualElementStorage.ID.Id.ToString(), visualElementStorage.Name, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, newName);
                    }
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs getting element from database</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogGetElement(UserId[] userIds, IVisualElementStorage visualElementStorage)
        {
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException("visualElementStorage");
            }
            _lastError = "";

            try
            {
                // Unlike the other element methods, this one fetches no token up front; GetToken
                // runs only in the map branch, as the first argument of MapDisplayed.
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                // Only maps are logged when read; getting any other element type writes no entry.
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Map))
                {
                    using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                    {
                        // The token is evaluated after the MapLogger is constructed. A session
                        // lookup failure is then caught below, and the using block still disposes
                        // the logger.
                        mapLogger.MapDisplayed(GetToken(), visualElementStorage.ID.Id.ToString(), visualElementStorage.Name, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name);
                    }
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs create alarm definition</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogCreateAlarmDefinition(UserId[] userIds, int id, string name)
        {
            // The alarm-definition and time-profile methods take no storage object and have no
            // argument check. Every failure, including one caused by bad arguments, ends in
            // LastError.
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                // Each call builds its own AlarmsLogger over the shared client, lock and services,
                // and disposes it when the call ends.
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The int id is formatted with the invariant culture, so the text does not
                    // depend on the thread's culture settings (for example the negative sign); 42
                    // becomes "42". The name fills both the object-name slot and the detail.
                    alarmsLogger.CreateAlarmDefinition(GetToken(), id.ToString(CultureInfo.InvariantCulture), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }


        /// <summary>Logs delete alarm definition</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogDeleteAlarmDefinition(UserId[] userIds, int id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The same formatting and slots as the create call. The entry records the name
                    // as the caller passes it, so pass the name the definition had before
                    // deletion.
                    alarmsLogger.DeleteAlarmDefinition(GetToken(), id.ToString(CultureInfo.InvariantCulture), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs edit alarm definition</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogEditAlarmDefinition(UserId[] userIds, int id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The edit entry records only id and name; the name given is used both as
                    // object name and as detail.
                    alarmsLogger.EditAlarmDefinition(GetToken(), id.ToString(CultureInfo.InvariantCulture), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs rename alarm definition</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogRenameAlarmDefinition(UserId[] userIds, int id, string oldName, string newName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The old name fills the object-name slot and the first detail, and the new
                    // name comes last. For id 5 renamed "Door" to "Gate" the call carries "5",
                    // "Door", ..., "Door", "Gate".
                    alarmsLogger.RenameAlarmDefinition(GetToken(), id.ToString(CultureInfo.InvariantCulture), oldName, _eventServerId, _machineName, DateTime.Now, oldName, newName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs create alarm timeprofile</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogCreateTimeProfile(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Guid.ToString() uses the "D" format: 32 lowercase hex digits in 8-4-4-4-12
                    // groups separated by hyphens. The name fills both the object-name and detail
                    // slots.
                    alarmsLogger.CreateAlarmTimeProfile(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs delete alarm timeprofile</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogDeleteTimeProfile(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as the time-profile creation entry.
                    alarmsLogger.DeleteAlarmTimeProfile(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs edit alarm timeprofile</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogEditTimeProfile(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as creation; the name is used as both object name and detail.
                    alarmsLogger.EditAlarmTimeProfile(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs rename alarm timeprofile</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogRenameTimeProfile(UserId[] userIds, Guid id, string oldName, string newName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Old name goes in the object slot and the first detail, and the new name goes
                    // last, as for alarm definition renames.
                    alarmsLogger.RenameAlarmTimeProfile(GetToken(), id.ToString(), oldName, _eventServerId, _machineName, DateTime.Now, oldName, newName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs change log keep days</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogChangeLogKeepTime(UserId[] userIds, int days)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The setting has no object id, so a fixed identifier string and the machine
                    // name fill the id and object-name slots. The day count comes last as
                    // invariant text, so 30 becomes "30".
                    alarmsLogger.ChangeLogKeepTime(GetToken(), "LogKeepTime", _machineName, _eventServerId, _machineName, DateTime.Now, days.ToString(CultureInfo.InvariantCulture));
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs change closed alarm keep days</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogChangeClosedAlarmsKeepTime(UserId[] userIds, int days)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as the log keep time entry, with its own fixed identifier
                    // string.
                    alarmsLogger.ChangeClosedAlarmsKeepTime(GetToken(), "ClosedAlarmsKeepTime", _machineName, _eventServerId, _machineName, DateTime.Now, days.ToString(CultureInfo.InvariantCulture));
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs change other alarm keep days</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogChangeOtherAlarmsKeepTime(UserId[] userIds, int days)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout again. The three keep-time methods differ only in the logger
                    // method they call and the fixed identifier string.
                    alarmsLogger.ChangeOtherAlarmsKeepTime(GetToken(), "OtherAlarmsKeepTime", _machineName, _eventServerId, _machineName, DateTime.Now, days.ToString(CultureInfo.InvariantCulture));
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs edit alarm comment</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogEditAlarmComment(UserId[] userIds, Guid id, int alarmId, string comment)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The alarm's Guid fills the id slot and its numeric id, as invariant text,
                    // fills the object-name slot; alarm 7 gives "7".
                    alarmsLogger.EditAlarmCommentClient(GetToken(), id.ToString(), alarmId.ToString(CultureInfo.InvariantCulture), _eventServerId, _machineName, DateTime.Now);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs edit alarm state</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogEditAlarmState(UserId[] userIds, Guid id, int alarmId, int state)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same id layout as the comment entry.
                    alarmsLogger.EditAlarmStateClient(GetToken(), id.ToString(), alarmId.ToString(CultureInfo.InvariantCulture), _eventServerId, _machineName, DateTime.Now);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs edit alarm priority</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogEditAlarmPriority(UserId[] userIds, Guid id, int alarmId, int priority)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same id layout as the comment and state entries.
                    alarmsLogger.EditAlarmPriorityClient(GetToken(), id.ToString(), alarmId.ToString(CultureInfo.InvariantCulture), _eventServerId, _machineName, DateTime.Now);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs edit alarm assigned to</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogEditAlarmAssignedTo(UserId[] userIds, Guid id, int alarmId, string assignedTo)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The assignedTo value is passed as the trailing detail after the common
                    // arguments.
                    alarmsLogger.EditAlarmAssignedToClient(GetToken(), id.ToString(), alarmId.ToString(CultureInfo.InvariantCulture), _eventServerId, _machineName, DateTime.Now, assignedTo);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs edit alarm category</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogEditAlarmCategory(UserId[] userIds, Guid id, int alarmId, string category)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as the assigned-to entry, with the category as the trailing
                    // detail.
                    alarmsLogger.EditAlarmCategoryClient(GetToken(), id.ToString(), alarmId.ToString(CultureInfo.InvariantCulture), _eventServerId, _machineName, DateTime.Now, category);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs acknowledge alarm</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogAcknowledgeAlarm(UserId[] userIds, Guid id, int alarmId)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // An acknowledgement carries only the alarm's Guid text, its number, the
                    // server id, the machine name and the time.
                    alarmsLogger.AcknowledgeAlarmClient(GetToken(), id.ToString(), alarmId.ToString(CultureInfo.InvariantCulture), _eventServerId, _machineName, DateTime.Now);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

 
        /// <summary>Logs add disable alarm</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogAddDisableAlarm(UserId[] userIds, Guid id, string objectName, string description)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // objectName fills the object-name slot and the description is the single
                    // detail.
                    alarmsLogger.AddDisableAlarm(GetToken(), id.ToString(), objectName, _eventServerId, _machineName, DateTime.Now, description);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs modify disable alarm</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogModifyDisableAlarm(UserId[] userIds, Guid id, string objectName, string descriptionOld, string descriptionNew)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Old then new description, so the entry shows the change in that order.
                    alarmsLogger.ModifyDisableAlarm(GetToken(), id.ToString(), objectName, _eventServerId, _machineName, DateTime.Now, descriptionOld, descriptionNew);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs delete disable alarm</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogDeleteDisableAlarm(UserId[] userIds, Guid id, string objectName, string description)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as adding a disable-alarm entry: object name, then description.
                    alarmsLogger.DeleteDisableAlarm(GetToken(), id.ToString(), objectName, _eventServerId, _machineName, DateTime.Now, description);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs add suppress status</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogAddSuppressStatus(UserId[] userIds, Guid id, string objectName, string description)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same slots as the disable-alarm entries.
                    alarmsLogger.AddSuppressStatus(GetToken(), id.ToString(), objectName, _eventServerId, _machineName, DateTime.Now, description);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs modify suppress status</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogModifySuppressStatus(UserId[] userIds, Guid id, string objectName, string descriptionOld, string descriptionNew)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Old description before new, as in ModifyDisableAlarm.
                    alarmsLogger.ModifySuppressStatus(GetToken(), id.ToString(), objectName, _eventServerId, _machineName, DateTime.Now, descriptionOld, descriptionNew);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs delete suppress status</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogDeleteSuppressStatus(UserId[] userIds, Guid id, string objectName, string description)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Object name and description only, as in the add call.
                    alarmsLogger.DeleteSuppressStatus(GetToken(), id.ToString(), objectName, _eventServerId, _machineName, DateTime.Now, description);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs delete sound</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogDeleteSound(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // A sound entry has id and name and no further detail.
                    alarmsLogger.DeleteSound(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs upload sound</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public virtual void LogUploadSound(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AlarmsLogger alarmsLogger = new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as the sound deletion entry.
                    alarmsLogger.UploadSound(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs create instance of an access control system</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogAccessControlSystemCreated(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                // The access-control methods are not virtual, unlike the element and alarm methods
                // above, so a subclass cannot override them.
                using (AccessControlLogger accessControlLogger = new AccessControlLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The system's name fills the object-id slot and the detail, and the machine
                    // name fills the object-name slot.
                    accessControlLogger.AccessControlSystemCreated(GetToken(), name, _machineName, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs delete instance to an access control system</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogAccessControlSystemDeleted(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AccessControlLogger accessControlLogger = new AccessControlLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same slot layout as the creation entry.
                    accessControlLogger.AccessControlSystemDeleted(GetToken(), name, _machineName, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs update configuration of an access control system</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogAccessControlSystemConfigurationUpdated(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AccessControlLogger accessControlLogger = new AccessControlLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same slot layout as the creation and deletion entries.
                    accessControlLogger.AccessControlSystemConfigurationUpdated(GetToken(), name, _machineName, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs update a list of user configurations</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogAccessControlSystemGlobalSettings(UserId[] userIds)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AccessControlLogger accessControlLogger = new AccessControlLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // With no specific system involved, the fixed identifier string
                    // "AccessControl" is used as object id, with the machine name as object name.
                    accessControlLogger.AccessControlSystemGlobalSettings(GetToken(), "AccessControl", _machineName, _eventServerId, _machineName, DateTime.Now);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs update access control categories</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogAccessControlUserDefinedCategoriesUpdated(UserId[] userIds)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AccessControlLogger accessControlLogger = new AccessControlLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The fixed identifier string is passed exactly as written. Changing its
                    // spelling changes the identifier recorded in new entries.
                    accessControlLogger.AccessControlSystemUserDefinedCategoriesUpdated(GetToken(), "UserDefiniedCategories", _machineName, _eventServerId, _machineName, DateTime.Now);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs execute command against an instance of an access control system</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogAccessControlCommandExecuted(UserId[] userIds, Guid id, string name, string command, string instance)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (AccessControlLogger accessControlLogger = new AccessControlLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same leading layout as the system entries. The name, command and instance
                    // follow as details, in that order.
                    accessControlLogger.AccessControlCommandExecuted(GetToken(), name, _machineName, _eventServerId, _machineName, DateTime.Now, name, command, instance);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs create map</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogMapCreated(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                // The direct map methods take the id and name from the caller instead of the
                // element database, so no database lock is taken.
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Guid in "D" format in the id slot; the name fills both the object-name slot
                    // and the detail.
                    mapLogger.MapCreated(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs rename map</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogMapRenamed(UserId[] userIds, Guid id, string oldName, string newName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The old name fills the object-name slot and the first detail, and the new
                    // name comes last.
                    mapLogger.MapRenamed(GetToken(), id.ToString(), oldName, _eventServerId, _machineName, DateTime.Now, oldName, newName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs change map</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogMapChanged(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as LogMapCreated.
                    mapLogger.MapChanged(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs delete map</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogMapDeleted(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The entry records the name passed in, so the caller supplies the name the
                    // map had.
                    mapLogger.MapDeleted(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs opening a map</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogMapDisplayed(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as LogMapCreated; the caller-supplied name is used twice.
                    mapLogger.MapDisplayed(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs adding a camera to a map</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogCameraAdded(UserId[] userIds, Guid id, string name, string mapName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // mapName fills the object-name slot and the last argument, and the camera's
                    // name goes between them. Example: camera "Gate" on map "Yard" gives ...,
                    // "Yard", ..., "Gate", "Yard".
                    mapLogger.CameraAdded(GetToken(), id.ToString(), mapName, _eventServerId, _machineName, DateTime.Now, name, mapName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }


        /// <summary>Logs removing a camera from a map</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogCameraRemoved(UserId[] userIds, Guid id, string name, string mapName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as LogCameraAdded.
                    mapLogger.CameraRemoved(GetToken(), id.ToString(), mapName, _eventServerId, _machineName, DateTime.Now, name, mapName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs creating a layer</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLayerCreated(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // A layer's name fills both the object-name slot and the detail.
                    mapLogger.LayerCreated(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs removing a layer</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLayerRemoved(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as LogLayerCreated.
                    mapLogger.LayerRemoved(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs creating a link</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLinkCreated(UserId[] userIds, Guid id, string targetLocationName, string mapName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The link is filed under the map it sits on; the target location name comes
                    // before the map name in the details.
                    mapLogger.LinkCreated(GetToken(), id.ToString(), mapName, _eventServerId, _machineName, DateTime.Now, targetLocationName, mapName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }


        /// <summary>Logs removing a link</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLinkRemoved(UserId[] userIds, Guid id, string targetLocationName, string mapName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as LogLinkCreated.
                    mapLogger.LinkRemoved(GetToken(), id.ToString(), mapName, _eventServerId, _machineName, DateTime.Now, targetLocationName, mapName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs creating a legacy link</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLegacyLinkCreated(UserId[] userIds, Guid id, string targetMapName, string mapName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Like LogLinkCreated, but the target map name comes before the map name.
                    mapLogger.LegacyLinkCreated(GetToken(), id.ToString(), mapName, _eventServerId, _machineName, DateTime.Now, targetMapName, mapName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }


        /// <summary>Logs creating a legacy link to a child server</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLegacyLinkToChildServerCreated(UserId[] userIds, Guid id, string targetMapHostName, Guid targetMapId, string mapName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // targetMapId is turned into "D"-format text and placed before the host name;
                    // the map name fills the object-name slot and the last argument.
                    mapLogger.LegacyLinkToChildServerCreated(GetToken(), id.ToString(), mapName, _eventServerId, _machineName, DateTime.Now, targetMapId.ToString(), targetMapHostName, mapName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs removing a legacy link</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLegacyLinkRemoved(UserId[] userIds, Guid id, string targetMapName, string mapName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as LogLegacyLinkCreated.
                    mapLogger.LegacyLinkRemoved(GetToken(), id.ToString(), mapName, _eventServerId, _machineName, DateTime.Now, targetMapName, mapName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs removing a legacy link to a child server</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLegacyLinkToChildServerRemoved(UserId[] userIds, Guid id, string targetMapHostName, Guid targetMapId, string mapName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as LogLegacyLinkToChildServerCreated: target id text, host name,
                    // then map name.
                    mapLogger.LegacyLinkToChildServerRemoved(GetToken(), id.ToString(), mapName, _eventServerId, _machineName, DateTime.Now, targetMapId.ToString(), targetMapHostName, mapName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs add location to a map</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLocationAdded(UserId[] userIds, Guid id, string name, string mapName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // mapName is the object name and the last detail, and the location's own name
                    // comes first, as for cameras.
                    mapLogger.LocationAdded(GetToken(), id.ToString(), mapName, _eventServerId, _machineName, DateTime.Now, name, mapName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs remove a location from a map</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLocationRemoved(UserId[] userIds, Guid id, string name, string mapName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as LogLocationAdded.
                    mapLogger.LocationRemoved(GetToken(), id.ToString(), mapName, _eventServerId, _machineName, DateTime.Now, name, mapName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs add building to a map</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogBuildingAdded(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The building's name fills both the object-name slot and the detail.
                    mapLogger.BuildingAdded(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs remove a building from a map</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogBuildingRemoved(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as LogBuildingAdded.
                    mapLogger.BuildingRemoved(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs change a building</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogBuildingChanged(UserId[] userIds, Guid id, string name)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as LogBuildingAdded.
                    mapLogger.BuildingChanged(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs rename a building</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogBuildingRenamed(UserId[] userIds, Guid id, string oldName, string newName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The old name is the object name and first detail, and the new name comes
                    // last, matching the map rename layout.
                    mapLogger.BuildingRenamed(GetToken(), id.ToString(), oldName, _eventServerId, _machineName, DateTime.Now, oldName, newName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs edit a building default</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogBuildingDefaultChanged(UserId[] userIds, Guid id, string levelName, string buildingName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Filed under the building name, with the level name first in the details and
                    // the building name last.
                    mapLogger.BuildingDefaultChanged(GetToken(), id.ToString(), buildingName, _eventServerId, _machineName, DateTime.Now, levelName, buildingName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs add a building to a level</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLevelAdded(UserId[] userIds, Guid id, string name, string buildingName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Here the level's own name is the object name, and the building name is the
                    // last detail.
                    mapLogger.LevelAdded(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name, buildingName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs remove a building from a level</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLevelRemoved(UserId[] userIds, Guid id, string name, string buildingName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as LogLevelAdded.
                    mapLogger.LevelRemoved(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name, buildingName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs change level creation default state</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLevelChanged(UserId[] userIds, Guid id, string name, string buildingName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as LogLevelAdded.
                    mapLogger.LevelChanged(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name, buildingName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs rename a level</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogLevelRenamed(UserId[] userIds, Guid id, string oldName, string newName, string buildingName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Three details follow: old name, new name and building name. The old name
                    // also fills the object-name slot.
                    mapLogger.LevelRenamed(GetToken(), id.ToString(), oldName, _eventServerId, _machineName, DateTime.Now, oldName, newName, buildingName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs add an item (map or position) to a level</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogMapItemAddedToLevel(UserId[] userIds, Guid id, string levelName, string buildingName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // No item name is passed in, so the item's Guid text fills both the id and
                    // object-name slots, followed by the level and building names.
                    mapLogger.MapItemAddedToLevel(GetToken(), id.ToString(), id.ToString(), _eventServerId, _machineName, DateTime.Now, levelName, buildingName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs remove an item (map or position) from a level</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogMapItemRemovedFromLevel(UserId[] userIds, Guid id, string levelName, string buildingName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (MapLogger mapLogger = new MapLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // Same layout as LogMapItemAddedToLevel.
                    mapLogger.MapItemRemovedFromLevel(GetToken(), id.ToString(), id.ToString(), _eventServerId, _machineName, DateTime.Now, levelName, buildingName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs edit event retention</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogRetentionChangedToFollowGroup(UserId[] userIds, Guid id, string groupOrTypeName)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                // A separate retention logger is built per call over the same shared client, lock
                // and services as the other domain loggers.
                using (EventRetentionAuditLogger eventRetentionAuditLogger = new EventRetentionAuditLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // groupOrTypeName fills both the object-name slot and the detail; no retention
                    // value is logged for this change.
                    eventRetentionAuditLogger.RetentionChangedToFollowGroup(GetToken(), id.ToString(), groupOrTypeName, _eventServerId, _machineName, DateTime.Now, groupOrTypeName);
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }

        /// <summary>Logs edit event retention</summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "by design")]
        public void LogRetentionChanged(UserId[] userIds, Guid id, string groupOrTypeName, int value)
        {
            _lastError = "";

            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                using (EventRetentionAuditLogger eventRetentionAuditLogger = new EventRetentionAuditLogger(_logClient, _lock, _serverRegisteredServices, vmsUserId))
                {
                    // The new retention value is written as invariant text after the group or type
                    // name; 90 becomes "90".
                    eventRetentionAuditLogger.RetentionChanged(GetToken(), id.ToString(), groupOrTypeName, _eventServerId, _machineName, DateTime.Now, groupOrTypeName, value.ToString(CultureInfo.InvariantCulture));
                }
            }
            catch (Exception e)
            {
                _lastError = e.Message;
            }
        }
    }
}
