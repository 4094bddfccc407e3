/*
 * Writes audit records for smart map management and viewing actions through a caller-supplied
 * LogClient, with one public method per kind of action. The constructor sets the client's server,
 * user id and user location while holding the supplied ReaderWriterLockSlim in write mode. If it
 * succeeds, it returns with that write lock still held, and only Dispose releases it. The lifetime
 * of one instance is therefore an exclusive section on that lock: construct it, call any number of
 * logging methods, then dispose it on the thread that constructed it. Each logging method fills a
 * placeholder table and six user fields, then makes exactly one LogWrite call built from mostly
 * fixed values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Common.UserAuthentication;
using VideoOS.Log;

namespace VideoOS.EventServer.GisMap.Services.Logger
{
    using Status = VideoOS.Log.Status;

    /// <summary>
    /// Wrapping an instance in a using block on one thread pairs the lock taken in the constructor
    /// with the release in Dispose. An instance that is never disposed leaves the write lock held,
    /// and every other reader or writer on the same lock waits indefinitely. The logging methods
    /// never touch the lock or _disposed, so they behave the same before and after Dispose.
    /// </summary>
    internal sealed class GisMapLogger : IDisposable
    {
        /// <summary>
        /// Supplied by the caller and not owned here, so Dispose leaves it alone. The constructor
        /// changes the client's server, user id and user location, and those settings stay on the
        /// client object after this logger is gone.
        /// </summary>
        private readonly LogClient _logClient;
        /// <summary>
        /// Also caller-owned. This class only enters and exits its write lock and never disposes
        /// the lock itself. Other code sharing the same lock instance is blocked for as long as
        /// this object holds write mode.
        /// </summary>
        private readonly ReaderWriterLockSlim _lockObject;
        /// <summary>
        /// Set once Dispose has run, so a second Dispose call does nothing at all.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// logClient and lockObject are required. logServerAddress and user may be null, and null
        /// values are handled by skipping or defaulting. When the constructor returns normally, the
        /// calling thread holds the write lock on lockObject.
        /// </summary>
        public GisMapLogger(LogClient logClient, ReaderWriterLockSlim lockObject, string logServerAddress, IUser user)
        {
            // Both null checks run before the lock is requested, so a missing argument throws
            // ArgumentNullException without ever touching the lock.
            _logClient = logClient ?? throw new ArgumentNullException(nameof(logClient));
            _lockObject = lockObject ?? throw new ArgumentNullException(nameof(lockObject));

            // Both values default to an empty string, so SetUserId and SetUserLocation below
            // always receive a non-null string, even when user is null or its properties are
            // empty.
            string translatedUser = string.Empty;
            string translatedLocation = string.Empty;
            // A null user skips both translations and leaves the two empty defaults in place; it
            // is not an error.
            if (user != null)
            {
                // The name is uppercased with invariant culture rules, so the result does not
                // depend on the server's current culture. For example, "operator" becomes
                // "OPERATOR", while a null or empty name leaves translatedUser as "".
                if (user.Name != null && !string.IsNullOrEmpty(user.Name))
                {
                    translatedUser = user.Name.ToUpperInvariant();
                }
                // The location is lowercased, the opposite case from the name. For example,
                // "Site-A" becomes "site-a", and a null or empty location stays "".
                if (user.Location != null && !string.IsNullOrEmpty(user.Location))
                {
                    translatedLocation = user.Location.ToLowerInvariant();
                }
            }

            // The lock is taken outside the try block, so if EnterWriteLock itself throws, the
            // catch below never tries to exit a lock this thread did not enter. One example is a
            // LockRecursionException when this thread already holds the lock under the
            // no-recursion policy.
            _lockObject.EnterWriteLock();
            // The try has a catch but no finally. On the success path, the write lock is still
            // held when the constructor returns, and only Dispose gives it up.
            try
            {
                // A null address leaves the client's current server setting alone. Any non-null
                // value, including an empty string, is passed to SetServer unchanged.
                if (logServerAddress != null)
                {
                    // This uses the constructor parameter rather than _logClient. The two refer to
                    // the same object, because the field was assigned from it after the null
                    // check.
                    logClient.SetServer(logServerAddress);
                }
                // Called even when translatedUser is empty, so a missing user reaches the client
                // as an empty string instead of being skipped.
                logClient.SetUserId(translatedUser);
                // Uses the same rule as the user id: the lowercased location, or "" when no
                // location was available.
                logClient.SetUserLocation(translatedLocation);
            }
            catch (Exception)
            {
                // If any client call fails, the lock is released here. A constructor that throws
                // hands back no instance, so nothing would ever call Dispose to release it
                // otherwise.
                _lockObject.ExitWriteLock();
                // A bare throw rethrows the original exception with its stack trace intact, so
                // callers see the client's error rather than a wrapper.
                throw;
            }
        }

        /// <summary>
        /// Records a map creation. Every logging method below follows the same steps: put the
        /// event's placeholder values into a Hashtable, build the same six user fields, and make
        /// one LogWrite call. Only the event name, the message template, the placeholder keys and,
        /// for MapDisplayed, the audit category differ. Nothing is caught, so an exception from
        /// LogWrite reaches the caller.
        /// </summary>
        public void MapCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string name)
        {
            // The key must match the {name} placeholder in the template passed below character for
            // character. Renaming either side alone leaves the placeholder without a value.
            // Hashtable accepts a null value, so a null name is passed on rather than rejected
            // here.
            var propertyList = new Hashtable
            {
                { "name", name }
            };

            // There are six fields in a fixed order. The three resource fields come from the
            // caller, typed "string": ResourceLocation carries objLocationName, while
            // objLocationId reaches LogWrite only as a positional argument. The other three are
            // constants typed "enum". AccessGranted is always "Granted", so this method records
            // only permitted actions.
            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            // Apart from the caller's identifiers and timestamp, every argument is a literal. The
            // severity is Severity.Trace and the status is Status.Active. For example,
            // MapCreated(..., name: "Lobby") sends event "MapCreated" with the template "Map
            // '{name}' created" and a table mapping name to "Lobby".
            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "MapCreated",
                "Map '{name}' created", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Identical to MapCreated except for the event name "MapDeleted" and the word "deleted" in
        /// the template. It uses the same single {name} placeholder and the same Management audit
        /// type.
        /// </summary>
        public void MapDeleted(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string name)
        {
            // The key "name" must stay in step with {name} in this method's template.
            var propertyList = new Hashtable
            {
                { "name", name }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            // The timestamp is the caller's value, passed through unchanged. This method never
            // reads the clock, so the time recorded is whatever the caller supplied.
            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "MapDeleted",
                "Map '{name}' deleted", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Records a map change with event name "MapChanged". The placeholder and fields are the
        /// same as MapCreated and MapDeleted.
        /// </summary>
        public void MapChanged(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string name)
        {
            var propertyList = new Hashtable
            {
                { "name", name }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            // Only the event name and the template's verb differ from the two methods above, so
            // those three calls stay interchangeable apart from those two strings.
            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "MapChanged",
                "Map '{name}' changed", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// This is the only method that logs viewing rather than management. Its placeholder key is
        /// mapName instead of name, and both its user field and its LogWrite category are set to
        /// the viewing variants.
        /// </summary>
        public void MapDisplayed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string mapName)
        {
            // The key is "mapName", which matches {mapName} in this method's template. The
            // MapCreated family uses {name} instead, so copying code between them needs the key
            // changed too.
            var propertyList = new Hashtable
            {
                { "mapName", mapName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Map_Viewing" }
            };

            // The category argument is "Map Viewing", spelled with a space, while the AuditType
            // user field above uses an underscore. The two strings are separate literals and must
            // each be edited on their own.
            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Map Viewing", Status.Active, Severity.Trace, "MapDisplayed",
                "Map '{mapName}' displayed", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Records a custom overlay being added. The caller passes the overlay's display name as
        /// layerName, and the resource fields still describe objId and objName.
        /// </summary>
        public void LayerCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string layerName)
        {
            // The single key layerName fills {layerName} in the "created on smart map" template.
            var propertyList = new Hashtable
            {
                { "layerName", layerName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LayerCreated",
                "Custom overlay '{layerName}' created on smart map", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// The counterpart of LayerCreated, using event name "LayerRemoved" and a "removed from
        /// smart map" template with the same layerName key.
        /// </summary>
        public void LayerRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string layerName)
        {
            var propertyList = new Hashtable
            {
                { "layerName", layerName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LayerRemoved",
                "Custom overlay '{layerName}' removed from smart map", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Records a link being placed on a map. This event needs two placeholders: the linked
        /// locationName and the parentMapName it sits on.
        /// </summary>
        public void LinkCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string locationName, string parentMapName)
        {
            // Both keys are used in the template: {locationName} and {parentMapName}. The
            // initializer calls Hashtable.Add, so a duplicated key here would throw
            // ArgumentException before anything is logged.
            var propertyList = new Hashtable
            {
                { "locationName", locationName },
                { "parentMapName", parentMapName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            // For example, locationName "Gate 3" and parentMapName "Campus" produce the template
            // "Link to '{locationName}' created on '{parentMapName}'" with both values in the
            // table.
            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LinkCreated",
                "Link to '{locationName}' created on '{parentMapName}'", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// The counterpart of LinkCreated, using event name "LinkRemoved", the same two keys and
        /// the wording "removed from".
        /// </summary>
        public void LinkRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string locationName, string parentMapName)
        {
            var propertyList = new Hashtable
            {
                { "locationName", locationName },
                { "parentMapName", parentMapName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LinkRemoved",
                "Link to '{locationName}' removed from '{parentMapName}'", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Records a link to a legacy map that is identified by name. The sub-map's name goes under
        /// subMapName beside parentMapName.
        /// </summary>
        public void LegacyLinkCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string subMapName, string parentMapName)
        {
            // The keys subMapName and parentMapName match the two placeholders in the "Link to
            // legacy map" template below.
            var propertyList = new Hashtable
            {
                { "subMapName", subMapName },
                { "parentMapName", parentMapName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LegacyLinkCreated",
                "Link to legacy map '{subMapName}' created on '{parentMapName}'", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// The child-server variant of LegacyLinkCreated. It identifies the sub-map by subMapId
        /// rather than by name and adds subServer, giving three placeholders in total.
        /// </summary>
        public void LegacyLinkToChildServerCreated(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string subMapId, string subServer, string parentMapName)
        {
            // The order of entries in the table does not matter, because a Hashtable is looked up
            // by key. Only the names must match {subMapId}, {subServer} and {parentMapName}.
            var propertyList = new Hashtable
            {
                { "subMapId", subMapId },
                { "subServer", subServer },
                { "parentMapName", parentMapName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            // The event name "LegacyLinkToChildServerCreated" is the only thing that separates
            // this record from LegacyLinkCreated for readers who filter on event names. The
            // templates also differ in the "on server" phrase.
            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LegacyLinkToChildServerCreated",
                "Link to legacy map '{subMapId}' on server '{subServer}' created on '{parentMapName}'", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// The counterpart of LegacyLinkCreated, using event name "LegacyLinkRemoved" with the same
        /// subMapName and parentMapName keys.
        /// </summary>
        public void LegacyLinkRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string subMapName, string parentMapName)
        {
            var propertyList = new Hashtable
            {
                { "subMapName", subMapName },
                { "parentMapName", parentMapName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LegacyLinkRemoved",
                "Link to legacy map '{subMapName}' removed from '{parentMapName}'", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// The counterpart of LegacyLinkToChildServerCreated. It uses the same three keys, with
        /// "removed from" in the template and event name "LegacyLinkToChildServerRemoved".
        /// </summary>
        public void LegacyLinkToChildServerRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string subMapId, string subServer, string parentMapName)
        {
            // Any of these three values may be null. Hashtable stores a null value without
            // complaint, and what the template then shows depends on LogClient.
            var propertyList = new Hashtable
            {
                { "subMapId", subMapId },
                { "subServer", subServer },
                { "parentMapName", parentMapName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LegacyLinkToChildServerRemoved",
                "Link to legacy map '{subMapId}' on server '{subServer}' removed from '{parentMapName}'", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Records an item being placed on a map. itemName and mapName fill the template
        /// "'{itemName}' placed on map '{mapName}'".
        /// </summary>
        public void LocationAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName)
        {
            // itemName is only a display value in the text. The item's own identity, if any, comes
            // from objId and objName in the resource fields.
            var propertyList = new Hashtable
            {
                { "itemName", itemName },
                { "mapName", mapName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LocationAdded",
                "'{itemName}' placed on map '{mapName}'", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// The counterpart of LocationAdded, using event name "LocationRemoved" and the same two
        /// keys in a "removed from map" template.
        /// </summary>
        public void LocationRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string itemName, string mapName)
        {
            var propertyList = new Hashtable
            {
                { "itemName", itemName },
                { "mapName", mapName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LocationRemoved",
                "'{itemName}' removed from map '{mapName}'", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Records a building being added to the smart map. The single placeholder is buildingName.
        /// </summary>
        public void BuildingAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string buildingName)
        {
            // The key buildingName matches {buildingName}. All five building methods below use the
            // same key, so a template edit applies to all of them consistently.
            var propertyList = new Hashtable
            {
                { "buildingName", buildingName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "BuildingAdded",
                "Building '{buildingName}' created on smart map", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// The counterpart of BuildingAdded, using event name "BuildingRemoved" and a "removed from
        /// smart map" template.
        /// </summary>
        public void BuildingRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string buildingName)
        {
            var propertyList = new Hashtable
            {
                { "buildingName", buildingName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "BuildingRemoved",
                "Building '{buildingName}' removed from smart map", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Records a building change with event name "BuildingChanged". It uses the same single key
        /// as the other building events.
        /// </summary>
        public void BuildingChanged(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string buildingName)
        {
            var propertyList = new Hashtable
            {
                { "buildingName", buildingName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "BuildingChanged",
                "Building '{buildingName}' changed on smart map", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Records a rename, so the table carries both the old and the new name. For example,
        /// oldBuildingName "North" and newBuildingName "North Wing" fill the template "Building
        /// '{oldBuildingName}' renamed to '{newBuildingName}' on smart map".
        /// </summary>
        public void BuildingRenamed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string oldBuildingName, string newBuildingName)
        {
            // Both names must be present for the template to read correctly. Nothing here checks
            // whether they differ, so a rename to the same name is still logged.
            var propertyList = new Hashtable
            {
                { "oldBuildingName", oldBuildingName },
                { "newBuildingName", newBuildingName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "BuildingRenamed",
                "Building '{oldBuildingName}' renamed to '{newBuildingName}' on smart map", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Records a change of a building's default level. levelName names the new default, and
        /// buildingName names the building it belongs to.
        /// </summary>
        public void BuildingDefaultChanged(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string levelName, string buildingName)
        {
            var propertyList = new Hashtable
            {
                { "levelName", levelName },
                { "buildingName", buildingName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            // Like the other building events, this keeps ResourceType "Map" and AuditType
            // "Management". Only the event name "BuildingDefaultChanged" and the template set it
            // apart.
            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "BuildingDefaultChanged",
                "Level '{levelName}' set as default level in building '{buildingName}' on smart map", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Records a level being added to a building. Every level method below takes levelName and
        /// buildingName as its last parameters.
        /// </summary>
        public void LevelAdded(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string levelName, string buildingName)
        {
            // levelName and buildingName match {levelName} and {buildingName} in the "created in
            // building" template.
            var propertyList = new Hashtable
            {
                { "levelName", levelName },
                { "buildingName", buildingName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LevelAdded",
                "Level '{levelName}' created in building '{buildingName}' on smart map", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// The counterpart of LevelAdded, using event name "LevelRemoved" and "removed from
        /// building" in the template.
        /// </summary>
        public void LevelRemoved(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string levelName, string buildingName)
        {
            var propertyList = new Hashtable
            {
                { "levelName", levelName },
                { "buildingName", buildingName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LevelRemoved",
                "Level '{levelName}' removed from building '{buildingName}' on smart map", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Records a level change with event name "LevelChanged". It uses the same two keys as
        /// LevelAdded.
        /// </summary>
        public void LevelChanged(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string levelName, string buildingName)
        {
            var propertyList = new Hashtable
            {
                { "levelName", levelName },
                { "buildingName", buildingName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LevelChanged",
                "Level '{levelName}' changed in building '{buildingName}' on smart map", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// The rename variant takes three values: the old and new level names plus the building.
        /// Its template uses all three placeholders.
        /// </summary>
        public void LevelRenamed(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string oldLevelName, string newLevelName, string buildingName)
        {
            // For example, oldLevelName "L1", newLevelName "Ground" and buildingName "Annex" give
            // "Level 'L1' renamed to 'Ground' in building 'Annex' on smart map" once substituted.
            var propertyList = new Hashtable
            {
                { "oldLevelName", oldLevelName },
                { "newLevelName", newLevelName },
                { "buildingName", buildingName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "LevelRenamed",
                "Level '{oldLevelName}' renamed to '{newLevelName}' in building '{buildingName}' on smart map", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Records an item being added to a level. The template names only the level and building,
        /// not the item, so the item is identified only through objId and objName in the resource
        /// fields.
        /// </summary>
        public void MapItemAddedToLevel(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string levelName, string buildingName)
        {
            var propertyList = new Hashtable
            {
                { "levelName", levelName },
                { "buildingName", buildingName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            // The event name "MapItemAddedToLevel" matches the method name, as it does in every
            // method in this class. This keeps a search for the event name in the log leading back
            // to its method here.
            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "MapItemAddedToLevel",
                "Item added to level '{levelName}' in building '{buildingName}' on smart map", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// The counterpart of MapItemAddedToLevel, using event name "MapItemRemovedFromLevel" and a
        /// "removed from level" template with the same two keys.
        /// </summary>
        public void MapItemRemovedFromLevel(string token, string objId, string objName, string objLocationId, string objLocationName, DateTime timestamp, string levelName, string buildingName)
        {
            var propertyList = new Hashtable
            {
                { "levelName", levelName },
                { "buildingName", buildingName }
            };

            var userfields = new List<LogMessageUserField>
            {
                new LogMessageUserField { FieldName = "ResourceId", Type = "string", Value = objId },
                new LogMessageUserField { FieldName = "ResourceName", Type = "string", Value = objName },
                new LogMessageUserField { FieldName = "ResourceLocation", Type = "string", Value = objLocationName },
                new LogMessageUserField { FieldName = "AccessGranted", Type = "enum", Value = "Granted" },
                new LogMessageUserField { FieldName = "ResourceType", Type = "enum", Value = "Map" },
                new LogMessageUserField { FieldName = "AuditType", Type = "enum", Value = "Management" }
            };

            // This is the last logging call in the class. Like all the others, it neither checks
            // _disposed nor takes the lock.
            _logClient.LogWrite(token, "Map", objId, objName, objLocationId, objLocationName,
                timestamp, "13.1.0", "EventServer", "Map", string.Empty,
                "Audit", "Management", Status.Active, Severity.Trace, "MapItemRemovedFromLevel",
                "Item removed from level '{levelName}' in building '{buildingName}' on smart map", "en-US", propertyList, userfields);
        }

        /// <summary>
        /// Releases the write lock taken in the constructor. It must run on the constructing
        /// thread, because a ReaderWriterLockSlim tracks ownership per thread, and neither the
        /// client nor the lock is disposed here.
        /// </summary>
        public void Dispose()
        {
            // Passing true selects the managed-cleanup branch, which is the only branch that
            // touches the lock.
            Dispose(true);
            // This follows the standard dispose pattern. The class is sealed and declares no
            // finalizer, so this call only tells the runtime not to finalize this instance.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs its body at most once because of _disposed. Any later call, from either entry
        /// point, returns without doing anything.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The lock is only touched when disposing is true. A call with false would simply
                // mark the object disposed.
                if (disposing)
                {
                    // IsWriteLockHeld is true only for the thread that owns write mode. Disposing
                    // on another thread therefore finds it false and skips the exit, leaving the
                    // constructing thread's hold in place. The check also stops ExitWriteLock from
                    // throwing SynchronizationLockException when this thread holds nothing.
                    if (_lockObject.IsWriteLockHeld)
                    {
                        // This is the single release matching the EnterWriteLock in the
                        // constructor. After it, other threads waiting on the same lock can
                        // proceed.
                        _lockObject.ExitWriteLock();
                    }
                }
                // Set whether or not a lock was released, so a later Dispose never looks at the
                // lock again.
                _disposed = true;
            }
        }
    }
}
