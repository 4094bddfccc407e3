using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Maps.Domain.Entities;

namespace VideoOS.EventServer.Maps.Domain.Repository
{
    /// <summary>
    /// Helper class that is used when resolving graphs
    /// </summary>
    public class TimestampComparer : IComparer<IVisualElementStorage>
    {
        /// <summary>
        /// Implements interface IComparer
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(IVisualElementStorage x, IVisualElementStorage y)
        {
            // Orders elements by their own Timestamp only, oldest first; child and deleted-child
            // timestamps are not considered.
            return x.Timestamp.CompareTo(y.Timestamp);
        }
    }

    /// <summary>
    /// Provides utility functions to operate on any realization of the interface IVisualElementStorageDatabase
    /// </summary>
    public class VisualElementManagerUtils
    {
        /// <summary>
        /// All helpers below take this store's write lock, so they can be called with or without an
        /// outer lock held, provided the lock allows recursive entry.
        /// </summary>
        private readonly IVisualElementStorageDatabase _visualElementStorageDatabase;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualElementManagerUtils" /> class.
        /// </summary>
        public VisualElementManagerUtils(IVisualElementStorageDatabase visualElementStorageDatabase)
        {
            _visualElementStorageDatabase = visualElementStorageDatabase;
        }

        /// <summary>
        /// Rediscovering cyclic elements is done in the following way.
        /// If an element has a relation, then a full scan of all child setttings in the graph starting with the element with the relation 
        /// is performed in order to find whether there is a cyclic relation or not. A cyclic relationelement will have a record where both
        /// prent and child points to this element. Note that a cyclic relation to itself does not count as cyclic in this case.
        /// CAREFULL, this method assumes being inside an outer lock that locks all resources.
        /// </summary>
        private bool RediscoverCyclicElements(IVisualElementStorage visualElementStorage, HashSet<IVisualElementStorage> knownVisualElements)
        {
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                // Returning true here is the only way a cycle is reported: the element was already
                // on the current path from the starting root.
                if (knownVisualElements.Contains(visualElementStorage))
                    return true;
                // A copy is made instead of adding to the caller's set, so siblings explored later
                // do not see each other as ancestors; only the current path counts.
                knownVisualElements = new HashSet<IVisualElementStorage>(knownVisualElements)
                {
                    visualElementStorage
                }; // Add new element

                var id = visualElementStorage.ID.Id; // Check cyclic references
                var visualOwnerId = string.Empty;
                // Elements without an owner use the empty string as their key in the cyclic table,
                // so several owners of the same id are tracked separately.
                if (visualElementStorage.VisualOwnerID != null && !string.IsNullOrEmpty(visualElementStorage.VisualOwnerID.Id)) visualOwnerId = visualElementStorage.VisualOwnerID.Id;

                Dictionary<string, IVisualElementStorage> cyclicElementsKey; // Test if it is cyclic
                // An id and owner pair already recorded as cyclic is not walked again, which stops
                // the search from repeating through a known loop.
                if (_visualElementStorageDatabase.CyclicElements.TryGetValue(id, out cyclicElementsKey) && cyclicElementsKey.ContainsKey(visualOwnerId))
                {
                    return false; // It was all right
                }

                Dictionary<string, IVisualElementStorage> ownerElements;
                if (_visualElementStorageDatabase.OwnerElements.TryGetValue(id, out ownerElements))
                {
                    foreach (var visualElement in ownerElements.Values)
                    {
                        // The result from owned children is ignored; only a cycle reached through
                        // a relation marks this element as cyclic.
                        RediscoverCyclicElements(visualElement, knownVisualElements); // Go down the three
                    }
                }

                // Recursively traverse the internal relation settings, it can not be cyclic if it is not a local setting
                if (!visualElementStorage.IsDeleted && visualElementStorage.RelationID != null
                    && !string.IsNullOrEmpty(visualElementStorage.RelationID.Id) && HasLocalRelation(visualElementStorage.RelationID) && _visualElementStorageDatabase.Elements.TryGetValue(visualElementStorage.RelationID.Id, out ownerElements))
                {
                    foreach (var visualElement in ownerElements.Values)
                    {
                        // A true result means the relation leads back to an element already on the
                        // path, so this element and owner pair is recorded as cyclic.
                        if (RediscoverCyclicElements(visualElement, knownVisualElements)) // Found a cyclic refernce
                        {
                            Dictionary<string, IVisualElementStorage> cyclicElements;
                            if (_visualElementStorageDatabase.CyclicElements.TryGetValue(id, out cyclicElements))
                            {
                                // The same pair can be reached by more than one route; the check
                                // keeps Dictionary.Add from throwing on a duplicate key.
                                if (!cyclicElements.ContainsKey(visualOwnerId))
                                    cyclicElements.Add(visualOwnerId, visualElementStorage);
                            }
                            else
                            {
                                cyclicElements = new Dictionary<string, IVisualElementStorage>
                                {
                                    { visualOwnerId, visualElementStorage }
                                };
                                _visualElementStorageDatabase.CyclicElements.Add(id, cyclicElements);
                            }
                        }
                    }
                }
                return false;
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Rediscovering root elements is done in the following way.
        /// 1. Remove all already determinted root elements from the unreachable list. dig down to children
        ///    But not the root element itself.
        /// 2. Find all root elements. We have to start by the root elements in order to make all the relations work
        ///    well e.g. a relation in a map, might point to a camera (relations are a directional graph).
        ///    No, we dont, we must operatore as a bi-directional graph. backtracking is allowed. We luck the initial first root exception.
        /// 3. Remove all elements that we can reach from the root elements
        /// 4. Find all non reachable elements.
        /// 5. Find all roots of all non reachable elements, i.e. find all avaliable root elelemts.
        /// 6. This is the core of the rediscover root elements. Determine which should be root element.
        /// 
        /// CAREFULL, this method assumes being inside an outer lock that locks all resources.
        /// </summary>
        private void RediscoverRootElements(
            bool firstRoot, IVisualElementStorage visualElementStorage, HashSet<IVisualElementStorage> unreachableElements)
        {
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                // Remove returns false when the element was already visited or is not in the set,
                // which ends the recursion and stops it looping on cycles.
                if (!unreachableElements.Remove(visualElementStorage))
                    return;
                var id = visualElementStorage.ID.Id;

                // The starting root keeps its root entry unless it is deleted; any other element
                // reached from it loses root status because a root already covers it.
                if (!firstRoot || visualElementStorage.IsDeleted)
                    _visualElementStorageDatabase.RootElements.Remove(id);
                Dictionary<string, IVisualElementStorage> ownerElements;
                // Recursively traverse the graph, i.E. find the owned childs
                if (_visualElementStorageDatabase.OwnerElements.TryGetValue(id, out ownerElements))
                {
                    foreach (var visualElement in ownerElements.Values)
                    {
                        RediscoverRootElements(false, visualElement, unreachableElements);
                    }
                }

                // Recursively traverse the graph, i.E. find the child elemements through the relation
                if (!visualElementStorage.IsDeleted && visualElementStorage.RelationID != null && !string.IsNullOrEmpty(visualElementStorage.RelationID.Id) && HasLocalRelation(visualElementStorage.RelationID)
                    && _visualElementStorageDatabase.Elements.TryGetValue(visualElementStorage.RelationID.Id, out ownerElements))
                {
                    foreach (var visualElement in ownerElements.Values)
                    {
                        RediscoverRootElements(false, visualElement, unreachableElements);
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Find the maximum hop-distance to the root visualelements
        /// </summary>
        /// <param name="visualElementStorage"></param>
        /// <param name="knownVisualElements"></param>
        /// <returns></returns>
        private int RediscoverUnreachableElements(IVisualElementStorage visualElementStorage, HashSet<IVisualElementStorage> knownVisualElements)
        {
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                var dist = 0;
                // The id is normalized so differently formatted guid strings for the same element
                // match the OwnerElements keys.
                var id = ConvertGuidString(visualElementStorage.ID.Id);
                knownVisualElements = new HashSet<IVisualElementStorage>(knownVisualElements)
                {
                    visualElementStorage
                }; // Add new element

                Dictionary<string, IVisualElementStorage> ownerElements;
                // Recursively traverse the graph, i.E. find the owned childs
                if (_visualElementStorageDatabase.OwnerElements.TryGetValue(id, out ownerElements))
                {
                    foreach (var visualElement in ownerElements.Values)
                    {
                        // Each owned child overwrites dist, so only the last child's result is
                        // kept here; relation branches below take the maximum.
                        dist = RediscoverUnreachableElements(visualElement, knownVisualElements);
                    }
                }

                // Recursively traverse the graph, i.E. find the child elemements through the relation
                if (visualElementStorage.RelationID != null &&
                    !string.IsNullOrEmpty(visualElementStorage.RelationID.Id) && HasLocalRelation(visualElementStorage.RelationID)
                    && _visualElementStorageDatabase.Elements.TryGetValue(ConvertGuidString(visualElementStorage.RelationID.Id), out ownerElements))
                {
                    foreach (var visualElementRelation in ownerElements.Values)
                    {
                        // Deleted elements and elements already on the path are skipped, so a
                        // cycle through relations cannot recurse forever.
                        if (!knownVisualElements.Contains(visualElementRelation) && !visualElementRelation.IsDeleted)
                        {
                            var dist2 = RediscoverUnreachableElements(visualElementRelation, knownVisualElements);
                            if (dist2 > dist)
                                dist = dist2;
                        }
                    }
                    // Only a relation hop adds to the distance. For example, a chain of two
                    // relation hops to an element with no relation returns 2.
                    dist++;
                }
                return dist;
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Normalizes a guid string; a string that is not a guid is returned unchanged
        /// </summary>
        public static string ConvertGuidString(string guidStr)
        {
            // Null becomes the empty string so callers can use the result directly as a dictionary
            // key.
            if (guidStr == null)
                return string.Empty;
            if (System.Guid.TryParse(guidStr, out var guid))
                return guid.ToString();
            return guidStr;
        }

        /// <summary>
        /// Determines whether the relation id refers to a local element
        /// </summary>
        public static bool HasLocalRelation(ITypeIdStorage relationId)
        {
            if (relationId != null)
            {
                var id = !string.IsNullOrEmpty(relationId.Id) ? relationId.Id : string.Empty;
                if (!string.IsNullOrEmpty(id))
                {
                    // A relation is local only when it has no server id; relations to other
                    // servers are never followed in the graph walks.
                    return relationId.ServerId.Equals(System.Guid.Empty);
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Rediscovers cyclic elements.
        /// </summary>
        public void RediscoverCyclicElements()
        {
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                // The cyclic table is rebuilt from scratch, starting from every current root with
                // an empty path.
                _visualElementStorageDatabase.CyclicElements.Clear();
                foreach (var visualElement in _visualElementStorageDatabase.RootElements.Values)
                {
                    RediscoverCyclicElements(visualElement, new HashSet<IVisualElementStorage>());
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Rediscovers the root elements.
        /// </summary>
        public void RediscoverRootElements()
        {
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                var elementsInADatabase = new HashSet<IVisualElementStorage>();
                foreach (var visualElement in _visualElementStorageDatabase.Elements.Values.SelectMany(ownerElements => ownerElements.Values))
                {
                    elementsInADatabase.Add(visualElement);
                }

                var unreachableElements = new HashSet<IVisualElementStorage>(elementsInADatabase);
                // Entries whose value is null are dropped first because the walk below would
                // dereference them.
                foreach (var rootElement in _visualElementStorageDatabase.RootElements.Where(rootElement => rootElement.Value == null).ToArray())
                    _visualElementStorageDatabase.RootElements.Remove(rootElement.Key);
                foreach (var rootElement in _visualElementStorageDatabase.RootElements.ToArray())
                {
                    // The walk for an earlier root can remove later roots from RootElements, so
                    // roots that were removed that way are skipped.
                    if (_visualElementStorageDatabase.RootElements.ContainsKey(rootElement.Key))
                    {
                        var newUnreachableElements = new HashSet<IVisualElementStorage>(elementsInADatabase);
                        RediscoverRootElements(true, rootElement.Value, newUnreachableElements);
                        // An element stays unreachable only if no root reaches it, so each root's
                        // result is intersected with the running set.
                        unreachableElements = new HashSet<IVisualElementStorage>(unreachableElements.Intersect(newUnreachableElements));
                    }
                }

                // Only elements that are not deleted and have no owner can become new roots; each
                // starts with distance 0.
                var visualElementTemp = unreachableElements.Where(x => !x.IsDeleted && (x.VisualOwnerID == null || string.IsNullOrWhiteSpace(x.VisualOwnerID.Id))).ToDictionary(o => o, o => 0);

                // Root can only be element without an owner
                if (visualElementTemp.Count != 0)
                {
                    // First check any visual element that is not entering any relation selection
                    foreach (var visualElement in visualElementTemp.Keys.ToArray())
                    {
                        // An element that no relation points at is taken as a new root. The whole
                        // rediscovery then restarts so that reachability is worked out again with
                        // it included.
                        if (!_visualElementStorageDatabase.RelationElements.ContainsKey(visualElement.ID.Id)) // noone pointing at it
                        {
                            _visualElementStorageDatabase.RootElements.Add(visualElement.ID.Id, visualElement);
                            RediscoverRootElements();
                            return;
                        }
                    }

                    foreach (var visualElement in visualElementTemp.Keys.ToArray())
                    {
                        // When every candidate is the target of some relation, each candidate is
                        // scored by the longest relation chain reachable from it.
                        var maxDist = RediscoverUnreachableElements(visualElement, new HashSet<IVisualElementStorage>());
                        visualElementTemp[visualElement] = maxDist;
                    }

                    // Found element
                    if (visualElementTemp.Count != 0)
                    {
                        IVisualElementStorage visualElementFound = null;
                        // Loop to find root element with highest distance
                        var visualElementMaxDist = -1;
                        foreach (var visualElementTempEntry in visualElementTemp)
                        {
                            // Strict greater-than keeps the first candidate found among ties; the
                            // dictionary's enumeration order decides which one that is.
                            if (visualElementTempEntry.Value > visualElementMaxDist)
                            {
                                visualElementFound = visualElementTempEntry.Key; visualElementMaxDist = visualElementTempEntry.Value;
                            }
                        }

                        if (visualElementFound != null)
                        {
                            _visualElementStorageDatabase.RootElements.Add(visualElementFound.ID.Id, visualElementFound);
                            // One root is added per pass and the method recurses until no
                            // unreachable unowned elements remain, so the recursion depth grows
                            // with the number of disconnected groups.
                            RediscoverRootElements();
                        }
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Updates the type timestamp.
        /// </summary>
        /// <param name="visualElementStorage">The visual element storage.</param>
        public void UpdateTypeTimestamp(IVisualElementStorage visualElementStorage)
        {
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                if (_visualElementStorageDatabase.TypeTimestamps.TryGetValue(visualElementStorage.ID.Type, out var currentTimestamp))
                {
                    // A type's timestamp only moves forward; an older element timestamp never
                    // lowers it.
                    if (visualElementStorage.Timestamp.CompareTo(currentTimestamp) > 0)
                        _visualElementStorageDatabase.TypeTimestamps[visualElementStorage.ID.Type] = visualElementStorage.Timestamp;
                }
                else
                {
                    _visualElementStorageDatabase.TypeTimestamps.Add(visualElementStorage.ID.Type, visualElementStorage.Timestamp);
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }
    }
}
