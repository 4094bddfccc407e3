using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Event.Server.Map;
using VideoOS.Event.Server.Map.Data;

namespace VideoOS.EventServer.Map
{
    /// <summary>
    /// Helper functions shared between all IVisualElementManager instances.
    /// </summary>
    public class VisualElementManagerUtils
    {
        private readonly IVisualElementStorageDatabase _visualElementStorageDatabase;

        /// <summary>
        /// Containing all the helper functions used by all IVisualElementManager instances
        /// </summary>
        /// <param name="visualElementStorageDatabase"> database containing the elements accessed by all IVisualElementManager instances</param>
        public VisualElementManagerUtils(IVisualElementStorageDatabase visualElementStorageDatabase)
        {
            _visualElementStorageDatabase = visualElementStorageDatabase;
        }

        /// <summary>
        /// The purpose of this method is to recreate information about cyclic elements from the part of the tree. 
        /// <para />
        /// The method starts with visualElementStorage and recursively/inductively tries to find a way back to that 
        /// element from both the relation and the owner ends. If found there exists a cyclic element involving visualElementStorage.
        /// </summary>
        /// <param name="visualElementStorage">The element, that should be rediscovered as part of a cycle or not.</param>
        /// <param name="knownVisualElements">All visual elements, that have been identified</param>
        /// <returns>If the element is part of a cycle then true, else false.</returns>
        private bool RediscoverCyclicElements(IVisualElementStorage visualElementStorage, HashSet<IVisualElementStorage> knownVisualElements)
        {
            // Every public and private entry point takes the database write lock, so the recursive
            // calls below nest inside the lock already held by the caller; the lock must therefore
            // be re-entrant for the same thread.
            _visualElementStorageDatabase.EnterWriteLock();

            try
            {
                // Work on a copy, so that the calling instance is not modified by the update in a way that will not appear as valid rediscovered elements can look like they are no longer in the list.
                if (knownVisualElements.Contains(visualElementStorage))
                {
                    // Reaching an element that is already on the current path means the walk has
                    // come back to where it started, which is the only condition reported upward
                    // as a cycle.
                    return true;
                }

                // The path set is copied before the element is added, so sibling branches each see
                // only their own ancestors and an element reached by two separate branches is not
                // taken for a cycle.
                knownVisualElements = new HashSet<IVisualElementStorage>(knownVisualElements) { visualElementStorage };

                var visualElementID = visualElementStorage.ID.Id;
                // An element without an owner is keyed by the empty string in the cyclic map, so
                // all ownerless occurrences of one element share a single entry.
                var visualOwnerID = string.Empty;
                if (visualElementStorage.VisualOwnerID != null && !string.IsNullOrEmpty(visualElementStorage.VisualOwnerID.Id))
                {
                    visualOwnerID = visualElementStorage.VisualOwnerID.Id;
                }

                // Check if the element already has been identified as part of a cycle.
                if (_visualElementStorageDatabase.CyclicElements.TryGetValue(visualElementID, out var ownerToVisualElement))
                {
                    if (ownerToVisualElement.ContainsKey(visualOwnerID))
                    {
                        // An element already recorded for this owner is not walked again, which
                        // stops repeated descent into a known cycle; false is returned because
                        // this call did not itself close the loop.
                        return false;
                    }
                }

                // Check the children elements.
                if (_visualElementStorageDatabase.OwnerElements.TryGetValue(visualElementID, out var containeeToVisualElement))
                {
                    foreach (var visualElementStorageChild in containeeToVisualElement.Values)
                    {
                        // Results from children are ignored; only relation edges decide whether
                        // this element is recorded as cyclic.
                        RediscoverCyclicElements(visualElementStorageChild, knownVisualElements);
                    }
                }

                // If the element has a existing local relation, search in the relation elements.
                if (!visualElementStorage.IsDeleted
                    && visualElementStorage.RelationID?.Id != null
                    && !string.IsNullOrEmpty(visualElementStorage.RelationID.Id)
                    && HasLocalRelation(visualElementStorage.RelationID)
                    && _visualElementStorageDatabase.Elements.TryGetValue(visualElementStorage.RelationID.Id, out containeeToVisualElement))
                {
                    // Use all relation elements with that id to find possible cyclic elements.
                    foreach (var visualElementStorageRelation in containeeToVisualElement.Values)
                    {
                        // A true result means the relation leads back to an element on the current
                        // path, so this element (under its owner) is recorded as part of the
                        // cycle.
                        if (RediscoverCyclicElements(visualElementStorageRelation, knownVisualElements))
                        {
                            // Has anybody, that contains this element, already been identified as part of a cycle?
                            if (_visualElementStorageDatabase.CyclicElements.TryGetValue(visualElementID, out ownerToVisualElement))
                            {
                                if (!ownerToVisualElement.ContainsKey(visualOwnerID))
                                {
                                    ownerToVisualElement.Add(visualOwnerID, visualElementStorage);
                                }
                            }
                            else
                            {
                                // Heading towards a cyclic element, add the container element.
                                ownerToVisualElement = new Dictionary<string, IVisualElementStorage> { { visualOwnerID, visualElementStorage } };
                                _visualElementStorageDatabase.CyclicElements.Add(visualElementID, ownerToVisualElement);
                            }
                        }
                    }
                }

                // False is returned even after recording this element, so only the element that
                // closes the loop propagates true to its direct caller.
                return false;
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// The purpose of this method is to search for unreachable visual elements that contains visualElement in their structure from the element under investigation.
        /// </summary>
        /// <param name="firstRoot">True only for the first iteration of the recursion</param>
        /// <param name="visualElementStorage">Element under investigation</param>
        /// <param name="unreachableElements">Collection of unreachable elements, from where elements visual elements will be removed, if they are reachable.</param>
        private void RediscoverRootElements(bool firstRoot, IVisualElementStorage visualElementStorage, HashSet<IVisualElementStorage> unreachableElements)
        {
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                if (unreachableElements.Contains(visualElementStorage))
                {
                    // Removing the element both marks it reachable and stops the walk from
                    // visiting it twice, so cycles end here.
                    unreachableElements.Remove(visualElementStorage);
                }
                else
                {
                    return;
                }

                var visualElementID = visualElementStorage.ID.Id;

                // Check if the element is no longer a root element.
                if (!firstRoot || visualElementStorage.IsDeleted)
                {
                    // Only the starting element of a walk may stay a root; any root reached from
                    // another root, or a deleted one, is demoted.
                    if (_visualElementStorageDatabase.RootElements.ContainsKey(visualElementID))
                    {
                        _visualElementStorageDatabase.RootElements.Remove(visualElementID);
                    }
                }

                // Check the children elements.
                if (_visualElementStorageDatabase.OwnerElements.TryGetValue(visualElementID, out var containeeToVisualElement))
                {
                    foreach (var visualElementStorageChild in containeeToVisualElement.Values)
                    {
                        RediscoverRootElements(false, visualElementStorageChild, unreachableElements);
                    }
                }

                // If the element has a local relation, search the relation element for the owner and thereby search for more elements, that needs to stay.
                if (!visualElementStorage.IsDeleted
                    && visualElementStorage.RelationID?.Id != null
                    && !string.IsNullOrEmpty(visualElementStorage.RelationID.Id)
                    && HasLocalRelation(visualElementStorage.RelationID)
                    && _visualElementStorageDatabase.Elements.TryGetValue(visualElementStorage.RelationID.Id, out containeeToVisualElement))
                {
                    // Use all relation elements with that id to find elements to delete.
                    foreach (var visualElementStorageRelation in containeeToVisualElement.Values)
                    {
                        RediscoverRootElements(false, visualElementStorageRelation, unreachableElements);
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// The purpose of this method is to search for any unreachable elements that this visual element is part of and determine the length of the path.
        /// </summary>
        /// <param name="visualElementStorage">The element that contains all elements, that should be marked as root elements.</param>
        /// <param name="knownVisualElements">Visual elements, that has been marked for deletion. No other element can rely on any of these.</param>
        /// <returns>The length of the path of relations starting at the element.</returns>
        private int RediscoverUnreachableElements(IVisualElementStorage visualElementStorage, HashSet<IVisualElementStorage> knownVisualElements)
        {
            _visualElementStorageDatabase.EnterWriteLock();

            try
            {
                var pathElements = 0;

                // Lookups here use the normalized guid form, unlike the other walks, which use the
                // raw id.
                var visualElementID = ConvertGuidString(visualElementStorage.ID.Id);

                // Work on a copy, so that the calling instance is not modified by the addition.
                knownVisualElements = new HashSet<IVisualElementStorage>(knownVisualElements) { visualElementStorage };

                // Check the children elements.
                if (_visualElementStorageDatabase.OwnerElements.TryGetValue(visualElementID, out var containeeToVisualElement))
                {
                    foreach (var visualElementStorageChild in containeeToVisualElement.Values)
                    {
                        // Each child overwrites the count, so the value kept is that of the last
                        // child in dictionary order, not the maximum.
                        pathElements = RediscoverUnreachableElements(visualElementStorageChild, knownVisualElements);
                    }
                }

                // If the element has a existing local relation, search the relation element for the owner and thereby search for more elements, that needs to stay.
                if (visualElementStorage.RelationID?.Id != null
                    && !string.IsNullOrEmpty(visualElementStorage.RelationID.Id)
                    && HasLocalRelation(visualElementStorage.RelationID)
                    && _visualElementStorageDatabase.Elements.TryGetValue(ConvertGuidString(visualElementStorage.RelationID.Id), out containeeToVisualElement))
                {
                    // Use all relation elements with that id to find elements to delete.
                    foreach (var visualElementStorageRelation in containeeToVisualElement.Values)
                    {
                        // Skipping elements already on the path stops endless recursion through a
                        // cycle, and deleted elements count for nothing.
                        if (knownVisualElements.Contains(visualElementStorageRelation) || visualElementStorageRelation.IsDeleted)
                        {
                            continue;
                        }

                        var visualElementId = RediscoverUnreachableElements(visualElementStorageRelation, knownVisualElements);
                        if (visualElementId > pathElements)
                        {
                            pathElements = visualElementId;
                        }
                    }

                    // The increment counts this relation step, e.g. a relation leading to an
                    // element whose own chain is 2 gives 3.
                    pathElements++;
                }

                return pathElements;
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Convert the format of the guid from string to the .Net format. otherwise the string is used as is.
        /// </summary>
        /// <param name="guidStr">Guid represented by "XXXXXXXX-XXXX-XXXX-XXXXXXXXXXXXXXXX" or a string that is not a guid.</param>
        /// <returns>Guid represented by "XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX", if guidStr is "XXXXXXXX-XXXX-XXXX-XXXXXXXXXXXXXXXX", else guidStr.</returns>
        public string ConvertGuidString(string guidStr)
        {
            if (guidStr == null)
            {
                return string.Empty;
            }

            // A parseable guid is rewritten in the standard lowercase hyphenated form, so
            // differently formatted spellings of the same guid map to one key.
            if (Guid.TryParse(guidStr, out var guid))
            {
                return guid.ToString();
            }
            
            return guidStr;
        }

        /// <summary>
        /// Determines if the relation is local
        /// </summary>
        /// <param name="relationId">The identification of the relation to delete or deactivate</param>
        public bool HasLocalRelation(ITypeIdStorage relationId)
        {
            if (relationId != null)
            {
                // A relation is local only when it has a non-empty id and its server id equals the
                // empty guid.
                var idValue = !string.IsNullOrEmpty(relationId.Id) ? relationId.Id : string.Empty;
                if (!string.IsNullOrEmpty(idValue))
                {
                    var serverIdStr = relationId.ServerId;
                    return serverIdStr.Equals(Guid.Empty);
                }
            }

            return false;
        }

        /// <summary>
        /// The purpose of this method is to recreate information about cyclic elements from the part of the tree. 
        /// </summary>
        public void RediscoverCyclicElements()
        {
            _visualElementStorageDatabase.EnterWriteLock();

            try
            {
                // The cyclic map is rebuilt from scratch from the current roots, so entries for
                // elements no longer in a cycle disappear.
                _visualElementStorageDatabase.CyclicElements.Clear();

                foreach (var visualElementStorage in _visualElementStorageDatabase.RootElements.Values)
                {
                    RediscoverCyclicElements(visualElementStorage, new HashSet<IVisualElementStorage>());
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// The purpose of this method is to make sure the root element collection _rootElement always contains up to date information about the root element(s). 
        /// <para />
        /// Elements from the _elementStorageCollection can be deleted and removed, which opens the possibility of up to all remaining elements being roots if they are no longer the root element.
        /// <para />
        /// Also elements from _elementStorageCollection can be modified, which can cause circular dependencies. 
        /// <para />
        /// If an elements RelationID is changed from X to Y, where Y contains a reference X, then both X and Y needs to removed from the stable part of the tree. 
        /// <para />
        /// These elements needs to be moved in collection and all their dependent elements updated as well. 
        /// <para />
        /// The primary platform component taking care of adding and deleting objects are the management server and the SCS.
        /// <para />
        /// The management server sorts all data at initialization and returns it in a sorted way to the MARS. The problem with the communication between MARS and the Event server is, that multiple objects can be added/updated/deleted by one call, which creates the same problem mentioned above.
        /// <para />
        /// </summary>
        public void RediscoverRootElements()
        {
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                var allElements = new HashSet<IVisualElementStorage>();
                // An element may appear under several owners, so the set collapses them into one
                // entry per instance.
                foreach (var element in _visualElementStorageDatabase.Elements.Values.SelectMany(ownerElements => ownerElements.Values))
                {
                    allElements.Add(element);
                }

                // Trying to find the root elements, Make copy to be able to remove any elements that are not reachable.
                var rootElements = new HashSet<IVisualElementStorage>(allElements);

                //Any existing root element pointing to a NULL visual element after adding the new element need to be removed.
                var nullRootElements = _visualElementStorageDatabase.RootElements.Where(rootElement => rootElement.Value == null);

                // If a root element is a null element, remove it from _rootElements.
                foreach (var nullRootElement in nullRootElements.ToArray())
                {
                    // The null entries are collected into an array first because removing from the
                    // dictionary while enumerating the query would throw.
                    _visualElementStorageDatabase.RootElements.Remove(nullRootElement.Key);
                }

                // Find if the root is changed, because all the variables have been processed already.
                foreach (var visualElementStorage in _visualElementStorageDatabase.RootElements.ToArray())
                {
                    // An earlier walk in this loop may already have demoted this root, so it is
                    // checked again before being used as a starting point.
                    if (_visualElementStorageDatabase.RootElements.ContainsKey(visualElementStorage.Key))
                    {
                        // Each walk consumes its own copy; what remains after it is everything
                        // this root cannot reach.
                        var tmpUnreachableElements = new HashSet<IVisualElementStorage>(allElements);
                        RediscoverRootElements(true, visualElementStorage.Value, tmpUnreachableElements);

                        // After finding one root element, all elements that can be reached from that are not root elements.
                        // Remove all elements common to rootElement and tmpUnreachableElements from rootElements.
                        rootElements = new HashSet<IVisualElementStorage>(rootElements.Intersect(tmpUnreachableElements));
                    }
                }

                // Find new root element candidates, where owner is not defined and elements are not already being used as relations.
                var rootElementsCandidates = rootElements.Where(x => !x.IsDeleted && (x.VisualOwnerID == null || string.IsNullOrWhiteSpace(x.VisualOwnerID.Id))).ToDictionary(o => o, o => 0);
                if (rootElementsCandidates.Any())
                {
                    foreach (var element in rootElementsCandidates.Keys.ToArray())
                    {
                        // A candidate no one uses as a relation is taken as a root at once, and
                        // the method restarts so the new root's reach is subtracted before more
                        // are chosen.
                        if (!_visualElementStorageDatabase.RelationElements.ContainsKey(element.ID.Id))
                        {
                            _visualElementStorageDatabase.RootElements.Add(element.ID.Id, element);

                            // Recursive broadcast of change, go back to beginning of method.
                            RediscoverRootElements();

                            // Returning after the recursive call avoids continuing with candidate
                            // data that the restart has made stale.
                            return;
                        }
                    }

                    foreach (var element in rootElementsCandidates.Keys.ToArray())
                    {
                        // When every candidate is used as a relation, the one with the longest
                        // relation chain is chosen, since it is the best chance of reaching the
                        // others.
                        var pathElements = RediscoverUnreachableElements(element, new HashSet<IVisualElementStorage>());
                        rootElementsCandidates[element] = pathElements;
                    }

                    IVisualElementStorage rootElement = null;
                    // Starting at -1 lets a candidate with a path length of 0 still be chosen; on
                    // equal lengths the first one enumerated wins.
                    var rootPathElements = -1;
                    foreach (var element in rootElementsCandidates)
                    {
                        if (element.Value > rootPathElements)
                        {
                            rootElement = element.Key;
                            rootPathElements = element.Value;
                        }
                    }

                    if (rootElement != null)
                    {
                        _visualElementStorageDatabase.RootElements.Add(rootElement.ID.Id, rootElement);

                        // Recursive broadcast of change, go back to beginning of method.
                        RediscoverRootElements();
                    }
                }
            }
            finally
            {
                _visualElementStorageDatabase.ExitWriteLock();
            }
        }

        /// <summary>
        /// Update the last timestamp when any elements of this type were created, deleted or their users was modified
        /// </summary>
        /// <param name="visualElementStorage">Visual element data</param>
        public void UpdateTypeTimestamp(IVisualElementStorage visualElementStorage)
        {
            _visualElementStorageDatabase.EnterWriteLock();
            try
            {
                // The per-type timestamp only moves forward; an older or equal timestamp is
                // ignored.
                if (_visualElementStorageDatabase.TypeTimestamps.TryGetValue(visualElementStorage.ID.Type, out var timestamp))
                {
                    if (visualElementStorage.Timestamp.CompareTo(timestamp) > 0)
                    {
                        _visualElementStorageDatabase.TypeTimestamps[visualElementStorage.ID.Type] = visualElementStorage.Timestamp;
                    }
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
