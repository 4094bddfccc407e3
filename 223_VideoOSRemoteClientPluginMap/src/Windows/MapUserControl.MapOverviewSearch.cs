/*
 * Finds where a target map sits among the map overview tree by walking hotzone links one request
 * at a time, then drives the tree to expand down to that map and select it. InitSearch picks root
 * tree items for the current server and sends the first request. ObjectsReceived handles each
 * reply by growing a private tree of SearchNode objects and then either finishing, going deeper,
 * or moving to another branch or root. On a hit it stores the path in _searchResult, and
 * SelectOrExpand consumes that path from the end as tree items load. All shared state is guarded
 * by _searchLock.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// Keeps one search at a time; StopSearch resets the state, so a new InitSearch should follow
    /// it.
    /// </summary>
    class MapOverviewSearch
    {

        /// <summary>
        /// Request ids that were still outstanding when a search stopped, so their late replies are
        /// swallowed once by ObjectsReceived.
        /// </summary>
        private List<int> _cancelledSearches = new List<int>();
        /// <summary>
        /// Id of the single outstanding request, or -1 when none is outstanding.
        /// </summary>
        private int _currentSearch = -1;
        /// <summary>
        /// Id of the map being searched for; IsSearchRunning treats null or empty as no search.
        /// </summary>
        private string _currentMapSearch;
        /// <summary>
        /// Node whose children are being fetched; it is also the cursor the search moves with, not
        /// only the root.
        /// </summary>
        private MapOverviewSearch.SearchNode _searchStart;
        /// <summary>
        /// Root tree items still waiting to be searched after the current root's branches are
        /// exhausted.
        /// </summary>
        private List<TreeViewItemData> _nodesUsedInSearch = new List<TreeViewItemData>();
        /// <summary>
        /// Path to the found map, target first and the node nearest the root last, so consumers
        /// read and remove from the end.
        /// </summary>
        private List<MapCommandToken.TypeForTree> _searchResult = new List<MapCommandToken.TypeForTree>();
        private object _searchLock = new object();
        private Guid _relationTypeHotzone = new Guid(Constants.objectTypeHotzone);

        /// <summary>
        /// Queues its work on the dispatcher and returns at once, so the first request is sent
        /// later, under the lock and on the UI thread.
        /// </summary>
        internal void InitSearch(MapUserControl newMapUserCtrl, CommThread commExpandThread, Dictionary<Guid, List<TreeViewItemData>> mapOverViewItems)
        {
            // Everything below runs inside the dispatcher callback, so the tree items are read on
            // the UI thread.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate
            {
                lock (_searchLock)
                {
                    Guid serverId = commExpandThread.ServerID;

                    //Before we start make sure this thread is communicating with the right server
                    if (newMapUserCtrl.GuidMapServerID == serverId)
                    {
                        //Expand all unexpanded maps (loaded from file), and all expanded that haven't been loaded from server
                        foreach (List<TreeViewItemData> listItems in mapOverViewItems.Values)
                        {
                            // Only the first item of each list is examined, so each list is
                            // expected to hold at least one entry.
                            TreeViewItemData item = listItems[0];
                            if (item != null)
                            {
                                MapOverview.MapOverviewID mapItem = item.Identifier as MapOverview.MapOverviewID;
                                if (mapItem != null && mapItem.ServerID == serverId)
                                {
                                    if (item.IsExpanded == false)
                                    {
                                        _nodesUsedInSearch.Add(item);
                                    }
                                    else if (item.SubItems != null && item.SubItems.Count == 1)
                                    {
                                        TreeViewItemData subItem = item.SubItems[0];
                                        if (subItem.Identifier == null)
                                        {
                                            // subitem is a "dummy" indicating that this node has not been expanded - force it to be expanded (loaded)
                                            item.IsExpanded = false;
                                            _nodesUsedInSearch.Add(item);
                                        }
                                    }
                                }
                            }
                        }

                        //Start the search
                        if (_nodesUsedInSearch.Count > 0)
                        {
                            // Only the first collected item starts the search; the rest stay in
                            // _nodesUsedInSearch for BeginNewSearchAndStopIfNotPossible.
                            TreeViewItemData newItemData = _nodesUsedInSearch[0];

                            MapOverview.MapOverviewID mapItem = newItemData.Identifier as MapOverview.MapOverviewID;

                            if (mapItem != null)
                            {
                                _searchStart = new MapOverviewSearch.SearchNode(null, newItemData, null);
                                // Removing the started item keeps it from being searched a second
                                // time when the search falls back to the unused roots.
                                _nodesUsedInSearch.Remove(newItemData);

                                _currentMapSearch = newMapUserCtrl.MapGuid;
                                // The id is stored before the request goes out so the reply can be
                                // matched in ObjectsReceived.
                                int requestNumber = commExpandThread.RequestNumber;
                                _currentSearch = requestNumber;

                                commExpandThread.BeginGetAllObjectsOfType(requestNumber,
                                                                Constants.ConvertStringToGuid(Constants.objectTypeMap),
                                                            _relationTypeHotzone,
                                                            mapItem.Map.ID.ID,
                                                            1,
                                                            false);
                            }
                        }
                    }
                }
            })
                );
        }

        /// <summary>
        /// Returns true when the reply belongs to this search, either current or cancelled, and
        /// false for any other request id. Calls StopSearch and BeginNewSearchAndStopIfNotPossible
        /// while already holding _searchLock; the lock is reentrant, so this does not block.
        /// </summary>
        internal bool ObjectsReceived(int requestId, MapCommandToken.TypeForTree[] typesFound, CommThread commExpandThread)
        {
            lock (_searchLock)
            {
                if (requestId == _currentSearch)
                {
                    // Cleared first so that StopSearch, called below, does not also record this
                    // already answered id as cancelled.
                    _currentSearch = -1;

                    if (typesFound != null)
                    {
                        List<MapCommandToken.TypeForTree> noHotZone = new List<MapCommandToken.TypeForTree>();
                        MapCommandToken.TypeForTree match = null;
                        foreach (MapCommandToken.TypeForTree newItem in typesFound)
                        {
                            // A match ends the loop at once, so no-hotzone items after it are
                            // never gathered.
                            if (!newItem.IsCyclic && newItem.ID.ID.Equals(_currentMapSearch)) //Success - searched map found
                            {
                                match = newItem;
                                break;
                            }
                            if (!newItem.IsCyclic && newItem.ID.ServerID == Guid.Empty) //If serverID = Guid.Empty, no hotzone found, add it just in case...
                            {
                                noHotZone.Add(newItem);
                            }
                        }

                        if (match != null)
                        {
                            // The target goes in first; ancestors are appended after it below.
                            _searchResult.Add(match);
                            //Found and Success - but in which class?
                            // If in the initial class (1st TreeViewItemData), just expand it - if not, expand all nessesary nodes and add them to _searchResult
                            if (_searchStart.RealNode != null)
                            {
                                //Not 100% sure it's necessary to BeginInvoke, but better safe than sorry...
                                TreeViewItemData item = _searchStart.RealNode;
                                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate
                                {
                                    item.IsExpanded = true;
                                })
                                );
                            }
                            else
                            {
                                //Create the new node, add it to the search-tree and to the search-result list
                                SearchNode newNode = new SearchNode(_searchStart, null, match);
                                _searchStart.Items.Add(newNode);
                                _searchStart = newNode;
                                SearchNode traverseNode = _searchStart.Parent;
                                //Add each TypeForTree to the search result list
                                while (traverseNode.Parent != null)
                                {
                                    _searchResult.Add(traverseNode.SearchType);
                                    traverseNode = traverseNode.Parent;
                                }
                                //Make sure that the first node in the list gets expanded
                                if (traverseNode.RealNode != null)
                                {
                                    System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate
                                    {
                                        traverseNode.RealNode.IsExpanded = true;
                                    })
                                    );
                                }
                            }

                            // false keeps _searchResult so SelectOrExpand can still walk the found
                            // path.
                            StopSearch(false); //Stop search
                        }
                        else if (noHotZone.Count > 0) //No hotzone - added in case things are added later... add them to the search-tree and start examine all
                        {
                            // Each such item becomes a child of the cursor, and the search goes
                            // one level deeper into the first of them.
                            foreach (MapCommandToken.TypeForTree newItem in noHotZone)
                            {
                                _searchStart.Items.Add(new SearchNode(_searchStart, null, newItem));
                            }

                            BeginNewSearchAndStopIfNotPossible(_searchStart.Items[0], commExpandThread);
                        }
                        else
                        {
                            // No match and no children to follow: this node is a dead end, so move
                            // to a sibling branch or higher up.
                            SearchNode startNode = RemoveSearchBranchAndFindNextBranch(_searchStart);

                            BeginNewSearchAndStopIfNotPossible(startNode, commExpandThread);
                        }
                    }
                    else //typesFound == null
                    {
                        SearchNode startNode = RemoveSearchBranchAndFindNextBranch(_searchStart);

                        BeginNewSearchAndStopIfNotPossible(startNode, commExpandThread);
                    }

                    return true;
                }

                // A reply to a stopped search is consumed here and its id forgotten, so a second
                // reply with the same id returns false.
                if (_cancelledSearches.Contains(requestId))
                {
                    _cancelledSearches.Remove(requestId);

                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the id of the next map on the found path that still has to be reached, or an
        /// empty string when there is no path.
        /// </summary>
        internal string GetSearchId()
        {
            lock (_searchLock)
            {
                if (_searchResult != null && _searchResult.Count > 0)
                {
                    MapCommandToken.TypeForTree searchTwigParent = _searchResult[_searchResult.Count - 1];
                    if (searchTwigParent != null)
                    {
                        return searchTwigParent.ID.ID;
                    }
                }

                return "";
            }
        }

        /// <summary>
        /// Called for a loaded tree item; it acts only when the item is the next map on the path.
        /// Intermediate maps are expanded, which in turn loads their children, and the final one is
        /// selected and the path cleared.
        /// </summary>
        internal void SelectOrExpand(MapOverview.MapOverviewID id, TreeViewItemData item)
        {
            lock (_searchLock)
            {
                if (_searchResult != null && _searchResult.Count > 0)
                {
                    MapCommandToken.TypeForTree searchTwigParent = _searchResult[_searchResult.Count - 1];
                    if (searchTwigParent != null && searchTwigParent.ID.ID.Equals(id.Map.ID.ID))
                    {
                        if (_searchResult.Count == 1) //Last Twig to be found - Selected it
                        {
                            _searchResult.Clear();

                            id.IsCodeSelected = true;
                            item.IsSelected = true;
                        }
                        else //More twigs to be expanded...
                        {
                            // Dropping the consumed entry makes the next deeper map the new last
                            // element.
                            _searchResult.RemoveAt(_searchResult.Count - 1);

                            item.IsExpanded = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// true also discards any found path; false keeps it for SelectOrExpand.
        /// </summary>
        internal void StopSearch(bool stopResultShow)
        {
            lock (_searchLock)
            {
                if (stopResultShow)//Succeeded with new search tree?
                {
                    _searchResult = new List<MapCommandToken.TypeForTree>();
                }

                // An outstanding request is remembered so its reply is still recognised and
                // dropped.
                if (_currentSearch != -1)
                {
                    _cancelledSearches.Add(_currentSearch);
                }

                _currentSearch = -1;
                _currentMapSearch = "";

                // Reset so a later InitSearch starts collecting roots from nothing.
                _nodesUsedInSearch = new List<TreeViewItemData>();
                _searchStart = null;
            }
        }

        /// <summary>
        /// Reflects only _currentMapSearch, which StopSearch clears, so it stays true between a
        /// request and its reply.
        /// </summary>
        internal bool IsSearchRunning()
        {
            lock (_searchLock)
            {
                if (String.IsNullOrEmpty(_currentMapSearch))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        //Recursive method to REMOVE nodes in search-tree and find next node to expand
        private SearchNode RemoveSearchBranchAndFindNextBranch(SearchNode node)
        {
            // Picks the last child of the parent that is not node; for example, with children [A,
            // B, C] and node A it returns C and removes A.
            SearchNode nextNode = null;
            SearchNode parent = node.Parent;

            // The root has no parent, so reaching it returns null and the caller moves on to the
            // next unused root.
            if (parent != null) // parent == null if node is _searchStart - in theory that's not possible since search ends earlier, I think...
            {
                foreach (SearchNode childNode in parent.Items)
                {
                    if (childNode != node)
                    {
                        nextNode = childNode;
                    }
                }
            }
            else
            {
                return null;
            }

            if (nextNode != null)
            {
                parent.Items.Remove(node);
                return nextNode;
            }
            else
            {
                // No sibling remains, so the whole parent branch is finished and the search climbs
                // one level.
                return RemoveSearchBranchAndFindNextBranch(parent);
            }
        }

        /// <summary>
        /// Moves the cursor to search, or to the next unused root when search is null, and sends
        /// the request for it; with nothing left it stops the search and discards any result.
        /// </summary>
        private void BeginNewSearchAndStopIfNotPossible(SearchNode search, CommThread commExpandThread)
        {
            if (search == null)
            {
                //Start on unusednodes or abort - all branches are searched...
                if (_nodesUsedInSearch.Count > 0)
                {
                    _searchStart = new SearchNode(null, _nodesUsedInSearch[0], null);
                    _nodesUsedInSearch.Remove(_searchStart.RealNode);
                }
                else
                {
                    // StopSearch sets _searchStart to null, so the check below sends no request.
                    StopSearch(true); //This means that no search is possible - stop searching!!!
                }
            }
            else
            {
                _searchStart = search;
            }

            if (_searchStart != null)
            {
                string id = "";

                // A root search node maps to a tree item; any deeper node comes from a server
                // reply and carries its id in SearchType.
                if (_searchStart.RealNode != null)
                {
                    MapOverview.MapOverviewID mapOverId = _searchStart.RealNode.Identifier as MapOverview.MapOverviewID;
                    if (mapOverId != null)
                    {
                        id = mapOverId.Map.ID.ID;
                    }
                }
                else
                {
                    id = _searchStart.SearchType.ID.ID; //Begin on a new Twig node in tree
                }

                // The fresh request number replaces the answered one, so only the reply to this
                // request is processed.
                int requestNumber = commExpandThread.RequestNumber;
                _currentSearch = requestNumber;
                commExpandThread.BeginGetAllObjectsOfType(requestNumber,
                                                Constants.ConvertStringToGuid(Constants.objectTypeMap),
                                                _relationTypeHotzone,
                                                id,
                                                1,
                                                false);
            }

        }

        /// <summary>
        /// Node in the private search tree: the root holds a tree item and no SearchType, and each
        /// deeper node holds a server result and no tree item.
        /// </summary>
        private class SearchNode
        {
            private SearchNode _parent;
            private TreeViewItemData _realNode;
            private MapCommandToken.TypeForTree _searchType;
            /// <summary>
            /// Children still to be searched; RemoveSearchBranchAndFindNextBranch removes finished
            /// ones.
            /// </summary>
            private List<SearchNode> _items = new List<SearchNode>();

            internal SearchNode(SearchNode parent, TreeViewItemData realNode, MapCommandToken.TypeForTree searchType)
            {
                _parent = parent;
                _realNode = realNode;
                _searchType = searchType;
            }

            public List<SearchNode> Items
            {
                get { return _items; }
            }

            internal SearchNode Parent
            {
                get { return _parent; }
            }

            internal TreeViewItemData RealNode
            {
                get { return _realNode; }
            }

            internal MapCommandToken.TypeForTree SearchType
            {
                get { return _searchType; }
            }
        }
    }
}
