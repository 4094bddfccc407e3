/*
 * Keeps status flags per object id across close and reopen cycles, in static dictionaries shared
 * by all callers under one lock. Register maps a reference object to an id twice: as a one-shot
 * first-time entry and as a live reference. GetInitialFlags consumes the first-time entry and
 * returns any stored flags once. StoreFlags saves flags by id. UnRegister drops the reference and
 * deletes the id's flags once no reference points at it. The expected order is Register,
 * GetInitialFlags, StoreFlags while closing, then UnRegister.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Live;

namespace VideoOS.Platform
{
    /// <summary>
    /// ForwardingMessageMonitor holds the StatusFlags. Those flags needs to be retained in case of not closed but re opened Message Monitors
    /// This assumes that parameters are not going to change between sequences of open-close-open.
    /// It holds 2 dictionaries, one is a map for reference objects to the monitored objects and the second one holds the StatusFlags.
    /// It is possible to have more than one objects, references to a monitored one.
    /// </summary>
    internal class StatusFlagManager
    {
        /// <summary>
        /// One-shot entries, present from Register until the first GetInitialFlags or UnRegister
        /// for that reference.
        /// </summary>
        private static readonly Dictionary<object, Guid> _firstTimeReferences = new Dictionary<object, Guid>();
        /// <summary>
        /// Several references may map to the same id; this map decides when an id's flags can be
        /// deleted.
        /// </summary>
        private static readonly Dictionary<object, Guid> _referenceToObjects = new Dictionary<object, Guid>();
        /// <summary>
        /// Keyed by object id, not by reference, so flags survive one reference closing while
        /// another stays open.
        /// </summary>
        private static readonly Dictionary<Guid, StatusFlags> _statusFlags = new Dictionary<Guid, StatusFlags>();
        private static readonly object _syncObject = new object();

        /// <summary>
        /// Register is called when an object is opening. It needs both the reference object and object id.
        /// </summary>
        /// <param name="referenceObject"></param>
        /// <param name="objectId"></param>
        internal static void Register(object referenceObject, Guid objectId)
        {
            lock (_syncObject)
            {
                // Indexer assignment: registering the same reference again overwrites its id and
                // re-arms its first-time entry.
                _firstTimeReferences[referenceObject] = objectId;
                _referenceToObjects[referenceObject] = objectId;
            }
        }

        /// <summary>
        /// UnRegister is called when an object is closing. It needs the reference object in order to free resources if possible (e.g. remove flags).
        /// </summary>
        /// <param name="referenceObject"></param>
        internal static void UnRegister(object referenceObject)
        {
            lock (_syncObject)
            {
                if (_firstTimeReferences.ContainsKey(referenceObject))
                {
                    _firstTimeReferences.Remove(referenceObject);
                }

                if (_referenceToObjects.ContainsKey(referenceObject))
                {
                    var objectId = _referenceToObjects[referenceObject];
                    _referenceToObjects.Remove(referenceObject);

                    // We're now also deleting any unused flags
                    if (!_referenceToObjects.Values.Any(objectIdInUse => objectId == objectIdInUse))
                    {
                        if (_statusFlags.ContainsKey(objectId))
                        {
                            _statusFlags.Remove(objectId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// StoreFlags is called once objects are closing and components are shutting down
        /// It stores the StatusFlags for the objectId provided
        /// Note that the referenceObject could be irrelevant in this context.
        /// </summary>
        /// <param name="referenceObject"></param>
        /// <param name="objectId"></param>
        /// <param name="newStatusFlags"></param>
        internal static void StoreFlags(object referenceObject, Guid objectId, StatusFlags newStatusFlags)
        {
            lock (_syncObject)
            {
                // Stored even when no reference maps to objectId, and referenceObject is not used;
                // such flags stay until a reference to that id is unregistered.
                _statusFlags[objectId] = newStatusFlags;
            }
        }

        /// <summary>
        /// GetInitialFlags is called once each time an object is getting reopened and monitor opening is resumed.
        /// The first time it's called for the specific referenceObject , it will return any existing flags for the referenced objectId
        /// </summary>
        /// <param name="referenceObject"></param>
        /// <param name="objectId"></param>
        /// <returns></returns>
        internal static StatusFlags GetInitialFlags(object referenceObject, Guid objectId)
        {
            lock (_syncObject)
            {
                // Any later call for the same reference skips this branch and returns None, even
                // if flags exist.
                if (_firstTimeReferences.ContainsKey(referenceObject))
                {
                    _firstTimeReferences.Remove(referenceObject);

                    if (_statusFlags.ContainsKey(objectId))
                    {
                        return _statusFlags[objectId];
                    }
                }
            }

            // Also returned when the first-time entry existed but no flags were stored; the entry
            // is still consumed.
            return StatusFlags.None;
        }
    }
}
