/*
 * Records who changed what in maps, alarm settings, access control and event retention on the
 * event server. Most public Log methods first pick an IUser from the given array, then fetch a
 * session token. They then write the same action to two sinks. The first is a short-lived domain
 * logger (MapLogger, AlarmsLogger, AccessControlLogger or EventRetentionAuditLogger) built over
 * the shared LogClient and lock. The second is the injected ILocalizedLogger, which gets a message
 * key, resource name, resource type and format arguments. Each Log method clears LastError on
 * entry and catches every failure inside its body into it, so callers read LastError right after
 * the call they care about.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Integration::VideoOS.Common.ServerLog;
using VideoOS.Common.UserAuthentication;
using VideoOS.Event.Server.Utils.AuditLog;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using VideoOS.EventServer.Maps.Domain;
using VideoOS.EventServer.Maps.Domain.AuditLog;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.Log;
using VideoOS.Utilities.Telemetry;

namespace VideoOS.EventServer.Utils.AuditLog
{
    // 102's, over IUser: the older copy over UserId in the enclosing VideoOS.EventServer.Utils would hide it
    using UserIdUtilities = VideoOS.EventServer.Common.Domain.UserValidation.UserIdUtilities;

    /// <summary>
    /// A single instance answers to IAuditLogger, IAlarmAuditLogger and IMapAuditLogger callers at
    /// once, so the fields below, including _lastError and the lock, are shared by all three roles.
    /// Map and alarm methods are virtual and can be overridden; the access-control and retention
    /// methods are not.
    /// </summary>
    public class AuditLogger : IAuditLogger, IDisposable, IAlarmAuditLogger, IMapAuditLogger
    {
        /// <summary>
        /// The value returned by RegistryTools.ReadRegistryValue("ServiceInstance"), read once in
        /// the constructor and never refreshed. It is passed as the server id argument to every
        /// domain-logger call in this class.
        /// </summary>
        private readonly string _eventServerId;
        /// <summary>
        /// Used only by GetToken, which asks it for the session of _primaryConfigHostId.
        /// </summary>
        private readonly IServerController _serverController;
        /// <summary>
        /// Handed unchanged to every domain logger created here and to the LogMessagesUpdater in
        /// UploadCultureFiles.
        /// </summary>
        private readonly ServerRegisteredServices _serverRegisteredServices;
        /// <summary>
        /// Read only through GetElementStorage, which wraps each lookup in the database's read
        /// lock.
        /// </summary>
        private readonly IVisualElementStorageDatabase _visualElementStorageDatabase;
        /// <summary>
        /// The one LogClient shared by every domain logger this class creates. Ownership passes to
        /// this object: Dispose(true) disposes it even though it came in through the constructor.
        /// </summary>
        private readonly LogClient _logClient;
        /// <summary>
        /// Created in the constructor and owned here. The same instance is handed to every domain
        /// logger and to LogMessagesUpdater, and it is disposed in Dispose(true).
        /// </summary>
        private readonly ReaderWriterLockSlim _lock;
        /// <summary>
        /// Holds the message of the most recent caught exception, or "" after a call that
        /// completed. It stays null until the first Log method runs, because nothing assigns it
        /// earlier.
        /// </summary>
        private string _lastError;
        /// <summary>
        /// Sent as the host argument on every entry. For server-wide settings such as the keep-time
        /// changes and the access-control global settings, it is also used as the object or
        /// resource name.
        /// </summary>
        private readonly string _machineName;
        /// <summary>
        /// The only key GetToken passes to GetServerSessionInfo; the token of that host's session
        /// is attached to every domain-logger entry.
        /// </summary>
        private readonly Guid _primaryConfigHostId;
        /// <summary>
        /// Set once by Dispose(bool), so a second Dispose call skips cleanup instead of disposing
        /// the lock and client twice.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// The second sink. It receives a message key taken from nameof, a resource name, resource
        /// type, audit type, user, grant state, a lambda returning the localized template, and the
        /// format arguments.
        /// </summary>
        private readonly ILocalizedLogger _auditLogger;

        /// <summary>
        /// Keeps the collaborators and creates the lock. It also touches the registry once, so
        /// constructing this object has that side effect before any logging happens.
        /// </summary>
        public AuditLogger(IServerController serverController, LogClient logClient, ILocalizedLogger auditLogger, Guid primaryConfigHostId, ServerRegisteredServices serverRegisteredServices, IVisualElementStorageDatabase visualElementStorageDatabase, string rootPath, string machineName)
        {
            _serverController = serverController;
            _primaryConfigHostId = primaryConfigHostId;
            _serverRegisteredServices = serverRegisteredServices;
            _visualElementStorageDatabase = visualElementStorageDatabase;
            _machineName = machineName;

            // The RegistryTools instance is used only for this read and is not kept.
            var reg = new RegistryTools();
            _eventServerId = reg.ReadRegistryValue("ServiceInstance");

            _logClient = logClient;

            // A fresh lock per AuditLogger. Every logger spawned from this instance shares it,
            // while separate AuditLogger instances do not.
            _lock = new ReaderWriterLockSlim();
            _auditLogger = auditLogger;
        }

        /// <summary>
        /// Builds a LogMessagesUpdater over the same client, lock and services, then calls
        /// UploadAsync. Nothing UploadAsync returns is awaited or stored, so this method returns as
        /// soon as that call does. It also has no try/catch, so unlike the Log methods a throw here
        /// reaches the caller instead of LastError.
        /// </summary>
        public void UploadCultureFiles()
        {
            LogMessagesUpdater logMessagesUpdater = new LogMessagesUpdater(_logClient, _lock, _serverRegisteredServices);
            logMessagesUpdater.UploadAsync();
        }

        /// <summary>
        /// Two-level lookup: the outer dictionary is keyed by element id and the inner one by
        /// visual owner id. For example, id "A" with owner "" returns Elements["A"][""] when both
        /// keys exist, and null otherwise. Every caller in this class passes "" as the owner id.
        /// </summary>
        private IVisualElementStorage GetElementStorage(string id, string visualOwnerId)
        {
            // Both TryGetValue calls run between EnterReadLock and ExitReadLock, so the two reads
            // see the same state of Elements as far as that lock guards it.
            _visualElementStorageDatabase.EnterReadLock();
            try
            {
                Dictionary<string, IVisualElementStorage> ownerList;
                IVisualElementStorage elementStorage;
                // The && short-circuits, so the inner dictionary is searched only when the outer
                // key exists; out-parameters from a failed lookup are never read.
                if (_visualElementStorageDatabase.Elements.TryGetValue(id, out ownerList) && ownerList.TryGetValue(visualOwnerId, out elementStorage))
                {
                    return elementStorage;
                }
            }
            finally
            {
                // The finally releases the read lock on every path, including the early return
                // inside the try and any exception from the dictionaries.
                _visualElementStorageDatabase.ExitReadLock();
            }

            // Reached only when either key is missing. Callers treat null as "name unknown" and
            // keep their default empty string.
            return null;
        }

        /// <summary>
        /// Returns the session token for the primary configuration host, or an empty string when no
        /// session info is available. The Log methods then still write their entries, just with an
        /// empty token.
        /// </summary>
        private string GetToken()
        {
            var info = _serverController.GetServerSessionInfo(_primaryConfigHostId);
            // The null check keeps a missing session from raising an exception, which would
            // otherwise end in LastError and skip both log entries.
            return info == null ? string.Empty : info.Token;
        }

        /// <summary>
        /// Standard IDisposable pattern: managed cleanup goes through Dispose(true), and derived
        /// classes extend Dispose(bool) rather than this method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleanup runs at most once thanks to _disposed. When disposing is false only the flag is
        /// set, so the lock and LogClient are released solely on the explicit Dispose path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The lock is disposed before the client; every domain logger built afterwards
                    // would receive these disposed objects.
                    _lock.Dispose();
                    _logClient.Dispose();
                }

                // Set even when disposing is false, so a later Dispose(true) will not release the
                // managed objects.
                _disposed = true;
            }
        }

        /// <summary>
        /// Last error string.
        /// </summary>
        public string LastError => _lastError;

        /// <summary>
        /// Log - insert element
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="visualElementStorage">Data</param>
        public virtual void LogInsertElement(IUser[] userIds, IVisualElementStorage visualElementStorage)
        {
            // Checked before the try block, so this ArgumentNullException is the one failure that
            // escapes to the caller; every later failure ends up only in LastError.
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException(nameof(visualElementStorage));
            }

            // Cleared first so that a call which completes leaves LastError empty rather than
            // showing a previous call's message.
            _lastError = "";
            try
            {
                // Fetched before the type checks, so even element types that write no entry still
                // cost a session lookup.
                string token = GetToken();
                // Resolved once and given to both the MapLogger and the localized logger, so both
                // entries name the same user.
                IUser user = UserIdUtilities.FindVMSUserId(userIds);
                // Maps log with their own name as object name and as the only format argument. All
                // other types go to the else branch, which first resolves the name of their visual
                // owner.
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Map))
                {
                    // A new MapLogger per call, disposed as soon as the one entry is written.
                    using (MapLogger logger = new MapLogger(_logClient, _lock, _serverRegisteredServices, user))
                    {
                        // Arguments are the token, the element id as text, the map name, the
                        // server id, the machine name, the local time, and the map name again as
                        // the format argument.
                        logger.MapCreated(token, visualElementStorage.ID.Id.ToString(), visualElementStorage.Name, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name);
                    }

                    // Runs after the using block has disposed the MapLogger. If MapCreated throws,
                    // this call is skipped and only LastError records the failure.
                    _auditLogger.Log(
                        nameof(EventServerLog.MapCreated),
                        visualElementStorage.Name,
                        _machineName,
                        ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                        () => EventServerLog.MapCreated,
                        visualElementStorage.Name);
                }

                else
                {
                    // Stays "" when the element has no owner or the owner is not in the storage
                    // database, so entries then show an empty parent name.
                    string parentName = "";
                    // Both the owner reference and its Id are checked, because GetElementStorage
                    // uses the Id as a Dictionary key and a null key would make TryGetValue throw.
                    if (visualElementStorage.VisualOwnerID != null && visualElementStorage.VisualOwnerID.Id != null)
                    {
                        // Looks the owner up under the empty-string owner key, the same convention
                        // every GetElementStorage call in this class uses.
                        IVisualElementStorage parentElementStorage = GetElementStorage(visualElementStorage.VisualOwnerID.Id, "");
                        if (parentElementStorage != null)
                        {
                            parentName = parentElementStorage.Name;
                        }
                    }
                    // One logger serves whichever branch matches. A type outside the listed ones
                    // matches no branch, so the logger is created and disposed without writing
                    // anything, and no localized entry is made either.
                    using (MapLogger logger = new MapLogger(_logClient, _lock, _serverRegisteredServices, user))
                    {
                        //Entities

                        if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Camera))
                        {
                            // The parent name is the object name and the second format argument;
                            // the element's own name is the first. A camera "Lobby" added to map
                            // "Floor 1" gives object name "Floor 1" and arguments ("Lobby", "Floor
                            // 1").
                            logger.CameraAdded(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            // For inserts the localized entry's resource name is the parent name,
                            // not the element name; the delete path below uses the element's name
                            // instead.
                            _auditLogger.Log(
                                nameof(EventServerLog.CameraAdded),
                                parentName,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.CameraAdded,
                                visualElementStorage.Name, parentName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Microphone))
                        {
                            // Microphones follow the same argument layout as cameras: element name
                            // then parent name, with the parent as object name.
                            logger.MicrophoneAdded(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.MicrophoneAdded),
                                parentName,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.MicrophoneAdded,
                                visualElementStorage.Name, parentName);
                        }

                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.PTZPreset))
                        {
                            // PTZ presets use the camera-style layout: object name and second
                            // argument are the parent name, first argument the preset's name.
                            logger.PTZPresetAdded(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.PTZPresetAdded),
                                parentName,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.PTZPresetAdded,
                                visualElementStorage.Name, parentName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.PTZCamera))
                        {
                            // PTZ cameras have their own message keys but the same layout as plain
                            // cameras.
                            logger.PTZCameraAdded(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.PTZCameraAdded),
                                parentName,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.PTZCameraAdded,
                                visualElementStorage.Name, parentName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Server))
                        {
                            // Servers placed on a map use the same parent-name-as-object layout as
                            // the other entity types.
                            logger.ServerAdded(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.ServerAdded),
                                parentName,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.ServerAdded,
                                visualElementStorage.Name, parentName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Text))
                        {
                            // Text is the only entity here logged without its own name: the single
                            // format argument is the parent name.
                            logger.TextAdded(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, parentName);
                            // Matches the MapLogger call above: one format argument, the parent
                            // name, which is also the resource name.
                            _auditLogger.Log(
                                nameof(EventServerLog.TextAdded),
                                parentName,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.TextAdded,
                                parentName);
                        }

                        //Elements
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Event))
                        {
                            // The Event branch, which follows the //Elements marker, still uses
                            // the camera-style layout: element name then parent name.
                            logger.EventAdded(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.EventAdded),
                                parentName,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.EventAdded,
                                visualElementStorage.Name, parentName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Output))
                        {
                            // Outputs use the same layout as events, with parent name as object
                            // name and second argument.
                            logger.OutputAdded(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.OutputAdded),
                                parentName,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.OutputAdded,
                                visualElementStorage.Name, parentName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Speaker))
                        {
                            // Speakers use the same layout. After this branch there are no further
                            // type checks, so any other type writes nothing.
                            logger.SpeakerAdded(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.SpeakerAdded),
                                parentName,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.SpeakerAdded,
                                visualElementStorage.Name, parentName);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Only the message is kept; the exception type and stack trace are dropped, and
                // the caller sees no exception.
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - delete element
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="visualElementStorage">Data</param>
        public virtual void LogDeleteElement(IUser[] userIds, IVisualElementStorage visualElementStorage)
        {
            // Same guard as the insert path: a null storage is the one failure that reaches the
            // caller.
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException(nameof(visualElementStorage));
            }

            // Reset before work so LastError reflects only this call.
            _lastError = "";
            try
            {
                string token = GetToken();
                IUser user = UserIdUtilities.FindVMSUserId(userIds);
                // Maps take the short path: their name is the object name, resource name and
                // format argument.
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Map))
                {
                    using (MapLogger logger = new MapLogger(_logClient, _lock, _serverRegisteredServices, user))
                    {
                        // The localized entry is written inside the using block here, while the
                        // MapLogger is still alive; the insert path writes it after disposal.
                        logger.MapDeleted(token, visualElementStorage.ID.Id.ToString(), visualElementStorage.Name, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name);
                        _auditLogger.Log(
                            nameof(EventServerLog.MapDeleted),
                            visualElementStorage.Name,
                            _machineName,
                            ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                            () => EventServerLog.MapDeleted,
                            visualElementStorage.Name);
                    }
                }

                else
                {
                    // Empty when the owner cannot be resolved, which then shows up in the entries
                    // as a blank parent.
                    string parentName = "";
                    // The guard keeps a null Id from reaching Dictionary.TryGetValue inside
                    // GetElementStorage.
                    if (visualElementStorage.VisualOwnerID != null && visualElementStorage.VisualOwnerID.Id != null)
                    {
                        //for the element, visual owner can only be map id.
                        IVisualElementStorage parentElementStorage = GetElementStorage(visualElementStorage.VisualOwnerID.Id, "");
                        if (parentElementStorage != null)
                        {
                            parentName = parentElementStorage.Name;
                        }
                    }
                    // Types not listed below, including Hotzone, match no branch and produce no
                    // entries.
                    using (MapLogger logger = new MapLogger(_logClient, _lock, _serverRegisteredServices, user))
                    {
                        //Entities
                        if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Camera))
                        {
                            // Same argument layout as the matching insert branch, with only the
                            // MapLogger method differing.
                            logger.CameraRemoved(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            // On delete the resource name is the element's own name. Removing
                            // camera "Lobby" from "Floor 1" gives resource "Lobby" with arguments
                            // ("Lobby", "Floor 1").
                            _auditLogger.Log(
                                nameof(EventServerLog.CameraRemoved),
                                visualElementStorage.Name,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.CameraRemoved,
                                visualElementStorage.Name, parentName);
                        }

                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Microphone))
                        {
                            logger.MicrophoneRemoved(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.MicrophoneRemoved),
                                visualElementStorage.Name,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.MicrophoneRemoved,
                                visualElementStorage.Name, parentName);
                        }

                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.PTZPreset))
                        {
                            logger.PTZPresetRemoved(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.PTZPresetRemoved),
                                visualElementStorage.Name,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.PTZPresetRemoved,
                                visualElementStorage.Name, parentName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.PTZCamera))
                        {
                            logger.PTZCameraRemoved(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.PTZCameraRemoved),
                                visualElementStorage.Name,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.PTZCameraRemoved,
                                visualElementStorage.Name, parentName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Server))
                        {
                            logger.ServerRemoved(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.ServerRemoved),
                                visualElementStorage.Name,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.ServerRemoved,
                                visualElementStorage.Name, parentName);
                        }

                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Text))
                        {
                            // As on insert, text removal carries only the parent name as format
                            // argument.
                            logger.TextRemoved(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, parentName);
                            // The resource name is the text element's Name even though the format
                            // argument is only the parent name.
                            _auditLogger.Log(
                                nameof(EventServerLog.TextRemoved),
                                visualElementStorage.Name,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.TextRemoved,
                                parentName);
                        }

                        //Elements
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Event))
                        {
                            // Events removed from a map use the element-then-parent argument
                            // layout like the entities above.
                            logger.EventRemoved(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.EventRemoved),
                                visualElementStorage.Name,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.EventRemoved,
                                visualElementStorage.Name, parentName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Output))
                        {
                            logger.OutputRemoved(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.OutputRemoved),
                                visualElementStorage.Name,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.OutputRemoved,
                                visualElementStorage.Name, parentName);
                        }
                        else if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Speaker))
                        {
                            logger.SpeakerRemoved(token, visualElementStorage.ID.Id.ToString(), parentName, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, parentName);
                            _auditLogger.Log(
                                nameof(EventServerLog.SpeakerRemoved),
                                visualElementStorage.Name,
                                _machineName,
                                ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                                () => EventServerLog.SpeakerRemoved,
                                visualElementStorage.Name, parentName);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Catches everything thrown after the null check, including failures from GetToken
                // and GetElementStorage.
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - update element
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="visualElementStorage">Data</param>
        public virtual void LogUpdateElement(IUser[] userIds, IVisualElementStorage visualElementStorage)
        {
            // Null storage throws before LastError is touched, so LastError keeps whatever the
            // previous call left.
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException(nameof(visualElementStorage));
            }

            _lastError = "";
            try
            {
                string token = GetToken();
                IUser user = UserIdUtilities.FindVMSUserId(userIds);

                // Only Map elements produce a change entry. Any other type resolves the token and
                // user, then returns with no entries and LastError "".
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Map))
                {
                    using (MapLogger logger = new MapLogger(_logClient, _lock, _serverRegisteredServices, user))
                    {
                        // The map's current Name serves as object name and format argument; no
                        // detail of what changed is passed.
                        logger.MapChanged(token, visualElementStorage.ID.Id.ToString(), visualElementStorage.Name, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name);
                        _auditLogger.Log(
                            nameof(EventServerLog.MapChanged),
                            visualElementStorage.Name,
                            _machineName,
                            ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                            () => EventServerLog.MapChanged,
                            visualElementStorage.Name);
                    }
                }
            }
            catch (Exception exception)
            {
                // A failure here leaves both entries unwritten, or only the MapLogger entry if the
                // localized call is the one that threw.
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - update element
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="visualElementStorage">Data</param>
        public virtual void LogUpdateElementCreateRelation(IUser[] userIds, IVisualElementStorage visualElementStorage)
        {
            // Same null guard as the other element methods.
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException(nameof(visualElementStorage));
            }

            _lastError = "";
            try
            {
                string token = GetToken();
                IUser user = UserIdUtilities.FindVMSUserId(userIds);

                // Only Hotzone storage is logged by this method; other types pass through
                // silently.
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Hotzone))
                {
                    // Defaults to "" when the referenced element cannot be resolved.
                    string hotzoneName = "";
                    string elementName = "";

                    // The name of the element referenced by RelationID goes into hotzoneName; a
                    // null reference or Id keeps the default.
                    if (visualElementStorage.RelationID != null && visualElementStorage.RelationID.Id != null)
                    {
                        // Looked up with the empty owner key, as everywhere in this class.
                        IVisualElementStorage hotzoneElementStorage = GetElementStorage(visualElementStorage.RelationID.Id, "");
                        if (hotzoneElementStorage != null)
                        {
                            hotzoneName = hotzoneElementStorage.Name;
                        }
                    }

                    // The name of the element referenced by VisualOwnerID goes into elementName.
                    if (visualElementStorage.VisualOwnerID != null && visualElementStorage.VisualOwnerID.Id != null)
                    {
                        IVisualElementStorage elementStorage = GetElementStorage(visualElementStorage.VisualOwnerID.Id, "");
                        if (elementStorage != null)
                        {
                            elementName = elementStorage.Name;
                        }
                    }

                    // A single MapLogger for the one HotzoneCreated entry.
                    using (MapLogger logger = new MapLogger(_logClient, _lock, _serverRegisteredServices, user))
                    {
                        // The owner's name is the object name. If RelationID resolves to "R" and
                        // the owner to "E", the arguments are ("R", "E").
                        logger.HotzoneCreated(token, visualElementStorage.ID.Id.ToString(), elementName, _eventServerId, _machineName, DateTime.Now, hotzoneName, elementName);
                        // The localized entry uses the hotzone storage's own Name as resource and
                        // as the first of three arguments, followed by the two resolved names.
                        _auditLogger.Log(
                            nameof(EventServerLog.HotzoneCreated),
                            visualElementStorage.Name,
                            _machineName,
                            ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                            () => EventServerLog.HotzoneCreated,
                            visualElementStorage.Name, hotzoneName, elementName);
                    }
                }
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - update element
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="visualElementStorage">Data</param>
        public virtual void LogUpdateElementDeleteRelation(IUser[] userIds, IVisualElementStorage visualElementStorage)
        {
            // Null storage throws before the try, as in the create-relation method.
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException(nameof(visualElementStorage));
            }

            _lastError = "";
            try
            {
                string token = GetToken();
                IUser user = UserIdUtilities.FindVMSUserId(userIds);

                // Mirrors the create-relation method, writing HotzoneDeleted instead; non-Hotzone
                // types produce nothing.
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Hotzone))
                {
                    // Both names start empty and stay empty when their reference is null or not
                    // found.
                    string hotzoneName = "";
                    string elementName = "";

                    // RelationID supplies hotzoneName, exactly as in the create-relation method.
                    if (visualElementStorage.RelationID != null && visualElementStorage.RelationID.Id != null)
                    {
                        IVisualElementStorage hotzoneElementStorage = GetElementStorage(visualElementStorage.RelationID.Id, "");
                        if (hotzoneElementStorage != null)
                        {
                            hotzoneName = hotzoneElementStorage.Name;
                        }
                    }

                    // VisualOwnerID supplies elementName.
                    if (visualElementStorage.VisualOwnerID != null && visualElementStorage.VisualOwnerID.Id != null)
                    {
                        IVisualElementStorage elementStorage = GetElementStorage(visualElementStorage.VisualOwnerID.Id, "");
                        if (elementStorage != null)
                        {
                            elementName = elementStorage.Name;
                        }
                    }

                    using (MapLogger logger = new MapLogger(_logClient, _lock, _serverRegisteredServices, user))
                    {
                        // Same argument order as HotzoneCreated: owner name as object name, then
                        // the two resolved names.
                        logger.HotzoneDeleted(token, visualElementStorage.ID.Id.ToString(), elementName, _eventServerId, _machineName, DateTime.Now, hotzoneName, elementName);
                        // Resource name and first argument are the storage's own Name, then
                        // hotzoneName and elementName.
                        _auditLogger.Log(
                            nameof(EventServerLog.HotzoneDeleted),
                            visualElementStorage.Name,
                            _machineName,
                            ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                            () => EventServerLog.HotzoneDeleted,
                            visualElementStorage.Name, hotzoneName, elementName);
                    }
                }
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }


        /// <summary>
        /// Log - update element name
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="visualElementStorage">Data</param>
        /// <param name="newName">new name</param>
        public virtual void LogUpdateElementName(IUser[] userIds, IVisualElementStorage visualElementStorage, string newName)
        {
            // newName is not checked; only the storage argument is guarded.
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException(nameof(visualElementStorage));
            }

            _lastError = "";
            try
            {
                string token = GetToken();
                IUser user = UserIdUtilities.FindVMSUserId(userIds);

                // Only maps are logged on rename; other element types write nothing.
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Map))
                {
                    using (MapLogger logger = new MapLogger(_logClient, _lock, _serverRegisteredServices, user))
                    {
                        // The old name comes from the storage and is also the object name.
                        // Renaming "Floor 1" to "Ground" gives arguments ("Floor 1", "Ground").
                        logger.MapRenamed(token, visualElementStorage.ID.Id.ToString(), visualElementStorage.Name, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name, newName);
                        // The resource name is the old name, so the entry is filed under the name
                        // the map had before the change.
                        _auditLogger.Log(
                            nameof(EventServerLog.MapRenamed),
                            visualElementStorage.Name,
                            _machineName,
                            ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                            () => EventServerLog.MapRenamed,
                            visualElementStorage.Name, newName);
                    }
                }
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - get element
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="visualElementStorage">Data</param>
        public virtual void LogGetElement(IUser[] userIds, IVisualElementStorage visualElementStorage)
        {
            // Same null guard; the rest runs inside the try.
            if (visualElementStorage == null)
            {
                throw new ArgumentNullException(nameof(visualElementStorage));
            }

            _lastError = "";
            try
            {
                // No token is fetched up front here. GetToken runs only inside the map branch, so
                // other types cost no session lookup.
                IUser user = UserIdUtilities.FindVMSUserId(userIds);

                // Only maps produce a display entry; other types return with LastError "".
                if (visualElementStorage.ID.Type.Equals(VisualElementObjectTypes.Map))
                {
                    using (MapLogger logger = new MapLogger(_logClient, _lock, _serverRegisteredServices, user))
                    {
                        // GetToken is evaluated as the first argument, before MapDisplayed runs,
                        // so a failing session lookup skips both entries.
                        logger.MapDisplayed(GetToken(), visualElementStorage.ID.Id.ToString(), visualElementStorage.Name, _eventServerId, _machineName, DateTime.Now, visualElementStorage.Name);
                        // Filed under AuditType.Management like the other map entries, with the
                        // map name as resource and argument.
                        _auditLogger.Log(
                            nameof(EventServerLog.MapDisplayed),
                            visualElementStorage.Name,
                            _machineName,
                            ResourceType.Map, AuditType.Management, user, AccessGranted.Granted,
                            () => EventServerLog.MapDisplayed,
                            visualElementStorage.Name);
                    }
                }
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - create alarm definition
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">alarm definition id</param>
        /// <param name="name">name</param>
        public virtual void LogCreateAlarmDefinition(IUser[] userIds, int id, string name)
        {
            // There is no null check on userIds here; CreateAlarmsLogger handles null and empty
            // arrays.
            _lastError = "";
            try
            {
                // The logger is disposed at the end of the using, before the localized entry is
                // written.
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // The int id is formatted with the invariant culture, so 42 becomes "42" and
                    // -1 becomes "-1" whatever the thread's culture is.
                    logger.CreateAlarmDefinition(GetToken(), id.ToString(CultureInfo.InvariantCulture), name, _eventServerId, _machineName, DateTime.Now, name);
                }

                // Unlike the map methods, the whole userIds array is passed here, not a single
                // resolved IUser; that overload of Log does its own user handling.
                _auditLogger.Log(
                    nameof(EventServerLog.CreateAlarmDefinition),
                    name,
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.CreateAlarmDefinition,
                    name);

            }
            catch (Exception exception)
            {
                // Also catches failures from CreateAlarmsLogger itself, since it runs inside the
                // try.
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Shared factory for the alarm, time-profile, keep-time, alarm-edit, disable, suppress and
        /// sound methods. Callers own the returned logger and dispose it through using.
        /// </summary>
        private AlarmsLogger CreateAlarmsLogger(IUser[] users)
        {
            // A null or empty array gives a null user and skips FindVMSUserId; for example, new
            // IUser[0] yields null. Any non-empty array is passed on unchanged.
            IUser user = (users != null && users.Length > 0) ? UserIdUtilities.FindVMSUserId(users) : null;
            // Built over the same client, lock and services as every other domain logger here.
            return new AlarmsLogger(_logClient, _lock, _serverRegisteredServices, user);
        }

        /// <summary>
        /// Log - delete alarm definition
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">alarm definition id</param>
        /// <param name="name">name</param>
        public virtual void LogDeleteAlarmDefinition(IUser[] userIds, int id, string name)
        {
            _lastError = "";
            try
            {
                // Here the localized entry is written inside the using, unlike
                // LogCreateAlarmDefinition, so the AlarmsLogger is still open when it is written.
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Same argument layout as creation: the invariant id text, the name as object
                    // name, and the name as format argument.
                    logger.DeleteAlarmDefinition(GetToken(), id.ToString(CultureInfo.InvariantCulture), name, _eventServerId, _machineName, DateTime.Now, name);
                    _auditLogger.Log(
                        nameof(EventServerLog.DeleteAlarmDefinition),
                        name,
                        _machineName,
                        ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                        () => EventServerLog.DeleteAlarmDefinition,
                        name);
                }
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - edit alarm definition
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">alarm definition id</param>
        /// <param name="name">name</param>
        public virtual void LogEditAlarmDefinition(IUser[] userIds, int id, string name)
        {
            _lastError = "";
            try
            {
                // Also writes the localized entry before the logger is disposed.
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Only the definition's name is logged; no detail of the edit is passed.
                    logger.EditAlarmDefinition(GetToken(), id.ToString(CultureInfo.InvariantCulture), name, _eventServerId, _machineName, DateTime.Now, name);
                    _auditLogger.Log(
                        nameof(EventServerLog.EditAlarmDefinition),
                        name,
                        _machineName,
                        ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                        () => EventServerLog.EditAlarmDefinition,
                        name);
                }
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - rename alarm definition
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">alarm definition id</param>
        /// <param name="oldName">old name</param>
        /// <param name="newName">new name</param>
        public virtual void LogRenameAlarmDefinition(IUser[] userIds, int id, string oldName, string newName)
        {
            _lastError = "";
            try
            {
                // The rename entry uses the old name as object name.
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Format arguments carry both names. Renaming "Door" to "Front door" gives
                    // ("Door", "Front door").
                    logger.RenameAlarmDefinition(GetToken(), id.ToString(CultureInfo.InvariantCulture), oldName, _eventServerId, _machineName, DateTime.Now, oldName, newName);
                }

                // Written after the logger is disposed, with the old name as resource, so a throw
                // in RenameAlarmDefinition skips it.
                _auditLogger.Log(
                    nameof(EventServerLog.RenameAlarmDefinition),
                    oldName,
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.RenameAlarmDefinition,
                    oldName, newName);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - create time profile
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">time profile id</param>
        /// <param name="name">name</param>
        public virtual void LogCreateTimeProfile(IUser[] userIds, Guid id, string name)
        {
            _lastError = "";
            try
            {
                // Time-profile methods reuse the alarms logger rather than a separate one.
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Guid.ToString() with no format gives the 36-character hyphenated form;
                    // unlike the int ids, no culture argument is needed.
                    logger.CreateAlarmTimeProfile(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
                // ResourceType.Alarm_time_profile separates these entries from alarm-definition
                // entries, which use ResourceType.Alarms.
                _auditLogger.Log(
                    nameof(EventServerLog.CreateAlarmTimeProfile),
                    name,
                    _machineName,
                    ResourceType.Alarm_time_profile, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.CreateAlarmTimeProfile,
                    name);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - delete time profile
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">time profile id</param>
        /// <param name="name">name</param>
        public virtual void LogDeleteTimeProfile(IUser[] userIds, Guid id, string name)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Same layout as profile creation, with name as object name and sole argument.
                    logger.DeleteAlarmTimeProfile(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
                _auditLogger.Log(
                    nameof(EventServerLog.DeleteAlarmTimeProfile),
                    name,
                    _machineName,
                    ResourceType.Alarm_time_profile, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.DeleteAlarmTimeProfile,
                    name);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - edit time profile
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">time profile id</param>
        /// <param name="name">name</param>
        public virtual void LogEditTimeProfile(IUser[] userIds, Guid id, string name)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // The edit entry carries only the profile name, as with alarm definitions.
                    logger.EditAlarmTimeProfile(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now, name);
                }
                _auditLogger.Log(
                    nameof(EventServerLog.EditAlarmTimeProfile),
                    name,
                    _machineName,
                    ResourceType.Alarm_time_profile, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.EditAlarmTimeProfile,
                    name);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - rename alarm time profile
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">time profile id</param>
        /// <param name="oldName">old name</param>
        /// <param name="newName">new name</param>
        public virtual void LogRenameTimeProfile(IUser[] userIds, Guid id, string oldName, string newName)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Object name and first argument are the old name; the second argument is the
                    // new one.
                    logger.RenameAlarmTimeProfile(GetToken(), id.ToString(), oldName, _eventServerId, _machineName, DateTime.Now, oldName, newName);
                }
                _auditLogger.Log(
                    nameof(EventServerLog.RenameAlarmTimeProfile),
                    oldName,
                    _machineName,
                    ResourceType.Alarm_time_profile, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.RenameAlarmTimeProfile,
                    oldName, newName);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - edit Log keep time 
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="days">Number of days</param>
        public virtual void LogChangeLogKeepTime(IUser[] userIds, int days)
        {
            // The day count is not range-checked; whatever the caller passes is logged.
            _lastError = "";
            try
            {
                // Keep-time changes go through the alarms logger and use the resolved first user,
                // or null for an empty array.
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // The object id is the fixed text "LogKeepTime" and the object name is the
                    // machine name. Days are invariant text, so 30 becomes "30".
                    logger.ChangeLogKeepTime(GetToken(), "LogKeepTime", _machineName, _eventServerId, _machineName, DateTime.Now, days.ToString(CultureInfo.InvariantCulture));
                }

                // The machine name is both resource name and host, since the setting has no name
                // of its own here.
                _auditLogger.Log(
                    nameof(EventServerLog.ChangeLogKeepTime),
                    _machineName,
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.ChangeLogKeepTime,
                    days.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - edit Closed alarms keep time 
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="days">Number of days</param>
        public virtual void LogChangeClosedAlarmsKeepTime(IUser[] userIds, int days)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Same shape as the log keep-time change, with the fixed object id
                    // "ClosedAlarmsKeepTime".
                    logger.ChangeClosedAlarmsKeepTime(GetToken(), "ClosedAlarmsKeepTime", _machineName, _eventServerId,
                        _machineName, DateTime.Now, days.ToString(CultureInfo.InvariantCulture));
                }

                // Filed under ResourceType.Alarms with the machine name as resource.
                _auditLogger.Log(
                    nameof(EventServerLog.ChangeClosedAlarmsKeepTime),
                    _machineName,
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.ChangeClosedAlarmsKeepTime,
                    days.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - edit Other alarms keep time 
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="days">Number of days</param>
        public virtual void LogChangeOtherAlarmsKeepTime(IUser[] userIds, int days)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Same shape again, with the fixed object id "OtherAlarmsKeepTime".
                    logger.ChangeOtherAlarmsKeepTime(GetToken(), "OtherAlarmsKeepTime", _machineName, _eventServerId,
                        _machineName, DateTime.Now, days.ToString(CultureInfo.InvariantCulture));
                }

                // The only format argument is the day count as invariant text.
                _auditLogger.Log(
                    nameof(EventServerLog.ChangeOtherAlarmsKeepTime),
                    _machineName,
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.ChangeOtherAlarmsKeepTime,
                    days.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - edit alarm comment
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">alarm id</param>
        /// <param name="alarmId">alarm id</param>
        /// <param name="comment">Comment</param>
        public virtual void LogEditAlarmComment(IUser[] userIds, Guid id, int alarmId, string comment)
        {
            _lastError = "";
            try
            {
                // Alarm-edit methods share this open/write/dispose sequence, then write the
                // localized entry.
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // The object id is the Guid text and the object name is the alarm number as
                    // invariant text, for example 1234 becomes "1234". No format arguments follow.
                    logger.EditAlarmCommentClient(GetToken(), id.ToString(), alarmId.ToString(CultureInfo.InvariantCulture), _eventServerId,
                        _machineName, DateTime.Now);
                }

                // The alarm number text is the resource name, so these entries are filed by number
                // rather than Guid.
                _auditLogger.Log(
                    nameof(EventServerLog.EditAlarmCommentClient),
                    alarmId.ToString(CultureInfo.InvariantCulture),
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.EditAlarmCommentClient);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - edit alarm state
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">alarm id</param>
        /// <param name="alarmId">alarm id</param>
        /// <param name="state">state</param>
        public virtual void LogEditAlarmState(IUser[] userIds, Guid id, int alarmId, int state)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Same shape as the comment edit: Guid text, alarm number text, and no format
                    // arguments.
                    logger.EditAlarmStateClient(GetToken(), id.ToString(), alarmId.ToString(CultureInfo.InvariantCulture), _eventServerId, _machineName, DateTime.Now);
                }

                // The localized entry has no format arguments, only the key and the alarm number
                // as resource.
                _auditLogger.Log(
                    nameof(EventServerLog.EditAlarmStateClient),
                    alarmId.ToString(CultureInfo.InvariantCulture),
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.EditAlarmStateClient);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - edit alarm priority
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">alarm id</param>
        /// <param name="alarmId">alarm id</param>
        /// <param name="priority">priority</param>
        public virtual void LogEditAlarmPriority(IUser[] userIds, Guid id, int alarmId, int priority)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Priority edits carry the same identifiers as state edits and no format
                    // arguments.
                    logger.EditAlarmPriorityClient(GetToken(), id.ToString(), alarmId.ToString(CultureInfo.InvariantCulture), _eventServerId, _machineName, DateTime.Now);
                }

                _auditLogger.Log(
                    nameof(EventServerLog.EditAlarmPriorityClient),
                    alarmId.ToString(CultureInfo.InvariantCulture),
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.EditAlarmPriorityClient);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - edit alarm assigned to
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">alarm id</param>
        /// <param name="alarmId">alarm id</param>
        /// <param name="assignedTo">assigned to user</param>
        public virtual void LogEditAlarmAssignedTo(IUser[] userIds, Guid id, int alarmId, string assignedTo)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // The assignee text is the only format argument, passed as given.
                    logger.EditAlarmAssignedToClient(GetToken(), id.ToString(), alarmId.ToString(CultureInfo.InvariantCulture),
                        _eventServerId, _machineName, DateTime.Now, assignedTo);
                }

                // The assignee is passed again as the single localized argument.
                _auditLogger.Log(
                    nameof(EventServerLog.EditAlarmAssignedToClient),
                    alarmId.ToString(CultureInfo.InvariantCulture),
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.EditAlarmAssignedToClient,
                    assignedTo);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - edit alarm category
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">alarm id</param>
        /// <param name="alarmId">alarm id</param>
        /// <param name="category">category</param>
        public virtual void LogEditAlarmCategory(IUser[] userIds, Guid id, int alarmId, string category)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // The category text is the single format argument.
                    logger.EditAlarmCategoryClient(GetToken(), id.ToString(), alarmId.ToString(CultureInfo.InvariantCulture), _eventServerId, _machineName, DateTime.Now, category);
                }

                _auditLogger.Log(
                    nameof(EventServerLog.EditAlarmCategoryClient),
                    alarmId.ToString(CultureInfo.InvariantCulture),
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.EditAlarmCategoryClient,
                    category);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - acknowledge alarm
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">alarm id</param>
        /// <param name="alarmId">alarm id</param>
        public virtual void LogAcknowledgeAlarm(IUser[] userIds, Guid id, int alarmId)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Acknowledgement entries carry only the identifiers, with no format
                    // arguments.
                    logger.AcknowledgeAlarmClient(GetToken(), id.ToString(), alarmId.ToString(CultureInfo.InvariantCulture), _eventServerId, _machineName, DateTime.Now);
                }

                // The alarm number as invariant text is the resource name.
                _auditLogger.Log(
                    nameof(EventServerLog.AcknowledgeAlarmClient),
                    alarmId.ToString(CultureInfo.InvariantCulture),
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.AcknowledgeAlarmClient);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - add disable alarm
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">disable alarm id</param>
        /// <param name="objectName">object name</param>
        /// <param name="description">description</param>
        public virtual void LogAddDisableAlarm(IUser[] userIds, Guid id, string objectName, string description)
        {
            _lastError = "";
            try
            {
                // Disable and suppress entries use the caller's objectName as object name and the
                // Guid text as object id.
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // The description is the single format argument.
                    logger.AddDisableAlarm(GetToken(), id.ToString(), objectName, _eventServerId, _machineName, DateTime.Now, description);
                }

                // The resource name is objectName and the description is the argument.
                _auditLogger.Log(
                    nameof(EventServerLog.AddDisableAlarm),
                    objectName,
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.AddDisableAlarm,
                    description);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - modify disable alarm
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">disable alarm id</param>
        /// <param name="objectName">object name</param>
        /// <param name="descriptionOld">description old</param>
        /// <param name="descriptionNew">description new</param>
        public virtual void LogModifyDisableAlarm(IUser[] userIds, Guid id, string objectName, string descriptionOld, string descriptionNew)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Both the old and new descriptions are passed, in that order, as format
                    // arguments.
                    logger.ModifyDisableAlarm(GetToken(), id.ToString(), objectName, _eventServerId, _machineName, DateTime.Now, descriptionOld, descriptionNew);
                }

                // Same two arguments, so a change from "a" to "b" logs ("a", "b").
                _auditLogger.Log(
                    nameof(EventServerLog.ModifyDisableAlarm),
                    objectName,
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.ModifyDisableAlarm,
                    descriptionOld, descriptionNew);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - delete disable alarm
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">disable alarm id</param>
        /// <param name="objectName">object name</param>
        /// <param name="description">description</param>
        public virtual void LogDeleteDisableAlarm(IUser[] userIds, Guid id, string objectName, string description)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Deletion logs the description passed in, in the same form as when the entry
                    // was added.
                    logger.DeleteDisableAlarm(GetToken(), id.ToString(), objectName, _eventServerId, _machineName, DateTime.Now, description);
                }

                _auditLogger.Log(
                    nameof(EventServerLog.DeleteDisableAlarm),
                    objectName,
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.DeleteDisableAlarm,
                    description);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - add suppress status
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">suppress status id</param>
        /// <param name="objectName">object name</param>
        /// <param name="description">description</param>
        public virtual void LogAddSuppressStatus(IUser[] userIds, Guid id, string objectName, string description)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Suppress-status entries mirror the disable-alarm layout: Guid text,
                    // objectName, description.
                    logger.AddSuppressStatus(GetToken(), id.ToString(), objectName, _eventServerId, _machineName, DateTime.Now, description);
                }

                _auditLogger.Log(
                    nameof(EventServerLog.AddSuppressStatus),
                    objectName,
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.AddSuppressStatus,
                    description);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - modify suppress status
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">suppress status id</param>
        /// <param name="objectName">object name</param>
        /// <param name="descriptionOld">description Old</param>
        /// <param name="descriptionNew">description new</param>
        public virtual void LogModifySuppressStatus(IUser[] userIds, Guid id, string objectName, string descriptionOld, string descriptionNew)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Old then new description, as in the disable-alarm modify method.
                    logger.ModifySuppressStatus(GetToken(), id.ToString(), objectName, _eventServerId, _machineName, DateTime.Now, descriptionOld, descriptionNew);
                }

                _auditLogger.Log(
                    nameof(EventServerLog.ModifySuppressStatus),
                    objectName,
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.ModifySuppressStatus,
                    descriptionOld, descriptionNew);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }


        /// <summary>
        /// Log - delete suppress status
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">suppress status id</param>
        /// <param name="objectName">object name</param>
        /// <param name="description">description</param>
        public virtual void LogDeleteSuppressStatus(IUser[] userIds, Guid id, string objectName, string description)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Same layout as the add method.
                    logger.DeleteSuppressStatus(GetToken(), id.ToString(), objectName, _eventServerId, _machineName, DateTime.Now, description);
                }

                _auditLogger.Log(
                    nameof(EventServerLog.DeleteSuppressStatus),
                    objectName,
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.DeleteSuppressStatus,
                    description);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - delete sound
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">sound id</param>
        /// <param name="name">sound name</param>
        public virtual void LogDeleteSound(IUser[] userIds, Guid id, string name)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Sound entries have no format arguments; the sound name is the object name.
                    logger.DeleteSound(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now);
                }

                // The sound name becomes the resource name.
                _auditLogger.Log(
                    nameof(EventServerLog.DeleteSound),
                    name,
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.DeleteSound);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - upload sound
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">sound id</param>
        /// <param name="name">sound name</param>
        public virtual void LogUploadSound(IUser[] userIds, Guid id, string name)
        {
            _lastError = "";
            try
            {
                using (AlarmsLogger logger = CreateAlarmsLogger(userIds))
                {
                    // Same layout as sound deletion.
                    logger.UploadSound(GetToken(), id.ToString(), name, _eventServerId, _machineName, DateTime.Now);
                }

                _auditLogger.Log(
                    nameof(EventServerLog.UploadSound),
                    name,
                    _machineName,
                    ResourceType.Alarms, AuditType.Management, userIds, AccessGranted.Granted,
                    () => EventServerLog.UploadSound);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - Access control system created
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">Id for access control system</param>
        /// <param name="name">Name of access control system</param>
        public void LogAccessControlSystemCreated(IUser[] userIds, Guid id, string name)
        {
            _lastError = "";
            try
            {
                // FindVMSUserId is called directly here, without the null-or-empty guard that
                // CreateAlarmsLogger applies.
                IUser user = UserIdUtilities.FindVMSUserId(userIds);
                // Access-control methods use their own logger type over the same shared client and
                // lock.
                using (AccessControlLogger logger = new AccessControlLogger(_logClient, _lock, _serverRegisteredServices, user))
                {
                    // The system name is passed where the alarm methods pass an id, the machine
                    // name is the object name, and the name is repeated as the format argument.
                    logger.AccessControlSystemCreated(GetToken(), name, _machineName, _eventServerId, _machineName, DateTime.Now, name);
                }

                // The localized entry uses the system name as resource under
                // ResourceType.Access_control.
                _auditLogger.Log(
                    nameof(EventServerLog.AccessControlSystemCreated),
                    name,
                    _machineName,
                    ResourceType.Access_control, AuditType.Management, user, AccessGranted.Granted,
                    () => EventServerLog.AccessControlSystemCreated,
                    name);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - Access control system deleted
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">Id for access control system</param>
        /// <param name="name">Name of access control system</param>
        public void LogAccessControlSystemDeleted(IUser[] userIds, Guid id, string name)
        {
            _lastError = "";
            try
            {
                IUser user = UserIdUtilities.FindVMSUserId(userIds);
                using (AccessControlLogger logger = new AccessControlLogger(_logClient, _lock, _serverRegisteredServices, user))
                {
                    // Same argument layout as system creation, with the delete message.
                    logger.AccessControlSystemDeleted(GetToken(), name, _machineName, _eventServerId, _machineName, DateTime.Now, name);
                }

                _auditLogger.Log(
                    nameof(EventServerLog.AccessControlSystemDeleted),
                    name,
                    _machineName,
                    ResourceType.Access_control, AuditType.Management, user, AccessGranted.Granted,
                    () => EventServerLog.AccessControlSystemDeleted,
                    name);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - Access control system configuration updated
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">Id for access control system</param>
        /// <param name="name">Name of access control system</param>
        public void LogAccessControlSystemConfigurationUpdated(IUser[] userIds, Guid id, string name)
        {
            _lastError = "";
            try
            {
                IUser user = UserIdUtilities.FindVMSUserId(userIds);
                using (AccessControlLogger logger = new AccessControlLogger(_logClient, _lock, _serverRegisteredServices, user))
                {
                    // The configuration update entry carries only the system name, not what
                    // changed.
                    logger.AccessControlSystemConfigurationUpdated(GetToken(), name, _machineName, _eventServerId, _machineName, DateTime.Now, name);
                }

                _auditLogger.Log(
                    nameof(EventServerLog.AccessControlSystemConfigurationUpdated),
                    name,
                    _machineName,
                    ResourceType.Access_control, AuditType.Management, user, AccessGranted.Granted,
                    () => EventServerLog.AccessControlSystemConfigurationUpdated,
                    name);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - Access control systems global settings
        /// </summary>
        /// <param name="userIds">User</param>
        public void LogAccessControlSystemGlobalSettings(IUser[] userIds)
        {
            _lastError = "";
            try
            {
                // As in the other access-control methods, the user comes straight from
                // FindVMSUserId.
                IUser user = UserIdUtilities.FindVMSUserId(userIds);
                using (AccessControlLogger logger = new AccessControlLogger(_logClient, _lock, _serverRegisteredServices, user))
                {
                    // Uses the fixed object id "AccessControl" and no format arguments.
                    logger.AccessControlSystemGlobalSettings(GetToken(), "AccessControl", _machineName, _eventServerId, _machineName, DateTime.Now);
                }

                // The machine name is the resource name, since the global settings are not tied to
                // one system.
                _auditLogger.Log(
                    nameof(EventServerLog.AccessControlSystemGlobalSettings),
                    _machineName,
                    _machineName,
                    ResourceType.Access_control, AuditType.Management, user, AccessGranted.Granted,
                    () => EventServerLog.AccessControlSystemGlobalSettings);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - Access control user defined categories updated
        /// </summary>
        /// <param name="userIds">User</param>
        public void LogAccessControlUserDefinedCategoriesUpdated(IUser[] userIds)
        {
            _lastError = "";
            try
            {
                IUser user = UserIdUtilities.FindVMSUserId(userIds);
                using (AccessControlLogger logger = new AccessControlLogger(_logClient, _lock, _serverRegisteredServices, user))
                {
                    // The object id is the fixed literal shown, and there are no format arguments.
                    logger.AccessControlSystemUserDefinedCategoriesUpdated(GetToken(), "UserDefiniedCategories", _machineName, _eventServerId, _machineName, DateTime.Now);
                }

                // The machine name is the resource, as for the global settings.
                _auditLogger.Log(
                    nameof(EventServerLog.AccessControlSystemUserDefinedCategoriesUpdated),
                    _machineName,
                    _machineName,
                    ResourceType.Access_control, AuditType.Management, user, AccessGranted.Granted,
                    () => EventServerLog.AccessControlSystemUserDefinedCategoriesUpdated);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - Access control command executed
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">Id for access control system</param>
        /// <param name="name">Name of access control system</param>
        /// <param name="command">Command that has been executed</param>
        /// <param name="instance">Instance that command was executed on</param>
        public void LogAccessControlCommandExecuted(IUser[] userIds, Guid id, string name, string command, string instance)
        {
            _lastError = "";
            try
            {
                IUser user = UserIdUtilities.FindVMSUserId(userIds);
                using (AccessControlLogger logger = new AccessControlLogger(_logClient, _lock, _serverRegisteredServices, user))
                {
                    // The system name is the object id, and the format arguments are the system
                    // name, the command and the instance, in that order.
                    logger.AccessControlCommandExecuted(GetToken(), name, _machineName, _eventServerId, _machineName, DateTime.Now, name, command, instance);
                }

                // Unlike the other per-system entries, the resource name here is the machine name;
                // the system name appears only among the arguments.
                _auditLogger.Log(
                    nameof(EventServerLog.AccessControlCommandExecuted),
                    _machineName,
                    _machineName,
                    ResourceType.Access_control, AuditType.Management, user, AccessGranted.Granted,
                    () => EventServerLog.AccessControlCommandExecuted,
                    name, command, instance);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - Retention changed to follow groups
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">Id for retention setting</param>
        /// <param name="groupOrTypeName">Group name or Type name of retention setting</param>
        public void LogRetentionChangedToFollowGroup(IUser[] userIds, Guid id, string groupOrTypeName)
        {
            _lastError = "";
            try
            {
                // Retention methods resolve the user directly, as the access-control methods do.
                IUser user = UserIdUtilities.FindVMSUserId(userIds);
                // Retention changes use their own logger type over the shared client and lock.
                using (EventRetentionAuditLogger logger = new EventRetentionAuditLogger(_logClient, _lock, _serverRegisteredServices, user))
                {
                    // The Guid text is the object id, and the group or type name is both the
                    // object name and the sole format argument.
                    logger.RetentionChangedToFollowGroup(GetToken(), id.ToString(), groupOrTypeName, _eventServerId, _machineName, DateTime.Now, groupOrTypeName);
                }

                // Filed under ResourceType.Event_retention with the group or type name as
                // resource.
                _auditLogger.Log(
                    nameof(EventServerLog.RetentionChangedToFollowGroup),
                    groupOrTypeName,
                    _machineName,
                    ResourceType.Event_retention, AuditType.Management, user, AccessGranted.Granted,
                    () => EventServerLog.RetentionChangedToFollowGroup,
                    groupOrTypeName);
            }
            catch (Exception exception)
            {
                _lastError = exception.Message;
            }
        }

        /// <summary>
        /// Log - Retention changed
        /// </summary>
        /// <param name="userIds">User</param>
        /// <param name="id">Id for retention setting</param>
        /// <param name="groupOrTypeName">Group name or Type name of retention setting</param>
        /// <param name="value">New retention value</param>
        public void LogRetentionChanged(IUser[] userIds, Guid id, string groupOrTypeName, int value)
        {
            _lastError = "";
            try
            {
                IUser user = UserIdUtilities.FindVMSUserId(userIds);
                using (EventRetentionAuditLogger logger = new EventRetentionAuditLogger(_logClient, _lock, _serverRegisteredServices, user))
                {
                    // The new value is invariant text after the name, so setting "Motion" to 7
                    // gives arguments ("Motion", "7").
                    logger.RetentionChanged(GetToken(), id.ToString(), groupOrTypeName, _eventServerId, _machineName, DateTime.Now, groupOrTypeName, value.ToString(CultureInfo.InvariantCulture));
                }

                // Same two arguments as the domain entry.
                _auditLogger.Log(
                    nameof(EventServerLog.RetentionChanged),
                    groupOrTypeName,
                    _machineName,
                    ResourceType.Event_retention, AuditType.Management, user, AccessGranted.Granted,
                    () => EventServerLog.RetentionChanged,
                    groupOrTypeName, value.ToString(CultureInfo.InvariantCulture));
            }
            catch (Exception exception)
            {
                // Any failure in either sink stops the method here. The caller sees it only
                // through LastError.
                _lastError = exception.Message;
            }
        }
    }
}
