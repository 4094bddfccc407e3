/*
 * Answers a get-outputs-and-events command by building a two-branch tree: hardware outputs grouped
 * under their cameras, and trigger events. ProcessCommandGetOutputsAndEvents checks the parameters
 * and the configuration switch. ProcessOutputAndEventsData then gathers cameras (one camera, or
 * all of them when the camera id is empty), attaches outputs to camera groups, adds events, sorts
 * and composes the tree. On a COP server, outputs are matched to cameras by folder names in the
 * output configuration; on other servers they come from each camera's related items. A
 * whole-system tree is cached and reused for later whole-system requests, while per-camera trees
 * are rebuilt each time; _cameraGroups is emptied after every composition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.OEGroupItem;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Windows.Log;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal class CommChannelOutputsEvents
    {
        private readonly ICommChannelUserContex _iContext;
        /// <summary>
        /// The tree last composed or taken from the cache; ProcessCommandGetOutputsAndEvents reads
        /// its top-level members after ProcessOutputAndEventsData returns.
        /// </summary>
        private OEGroupTree _oeTree;
        /// <summary>
        /// Set only when a whole-system tree is composed; once non-null, whole-system requests
        /// return it without reading the configuration again.
        /// </summary>
        private OEGroupTree _completeTreeCache;
        /// <summary>
        /// Outputs that matched no camera, keyed by object id; it stays null until a whole-system
        /// request finds one, which is why readers check it for null.
        /// </summary>
        private Dictionary<Guid, IOEGroupItem> _unassignedOutputs;
        /// <summary>
        /// Camera groups keyed by camera object id; filled per request and cleared at the end of
        /// ComposeOutputsAndEventsTree.
        /// </summary>
        private Dictionary<Guid, IOEGroupItem> _cameraGroups;
        /// <summary>
        /// Events keyed by object id; never cleared, so TryAddToCache skips events already added by
        /// an earlier request.
        /// </summary>
        private Dictionary<Guid, IOEGroupItem> _eventsList;
        private IEnumerable<VideoOS.Platform.Item> _outputsConfigCache;
        private IEnumerable<VideoOS.Platform.Item> _eventsConfigCache;
        /// <summary>
        /// Whether each output has been placed under some camera group; ItemComparer keys it by
        /// FQID, so separate Item instances of the same output share one entry.
        /// </summary>
        private Dictionary<VideoOS.Platform.Item, bool> _outputAssignments;
        public bool OutputsAndEventsEnabled { get; private set; }
        public CommChannelOutputsEvents(ICommChannelUserContex iContext)
        {
            _iContext = iContext;
            _cameraGroups = new Dictionary<Guid, IOEGroupItem>();
            _eventsList = new Dictionary<Guid, IOEGroupItem>();
            _unassignedOutputs = null;
            _outputAssignments = null;
            // Both configuration lists are fetched once here; GetItemList fetches again only if a
            // cache field is null.
            _outputsConfigCache = _iContext.UserContext.Configuration.GetItemsByKind(Kind.Output);
            _eventsConfigCache = _iContext.UserContext.Configuration.GetItemsByKind(Kind.TriggerEvent);
            // A snapshot of the flag; the command handler checks the live configuration value
            // instead of this property.
            OutputsAndEventsEnabled = InternalConfig.Config.OutputsAndEventsEnabled;
        }
        private IEnumerable<VideoOS.Platform.Item> GetItemList(ref IEnumerable<VideoOS.Platform.Item> cachedItems, Guid itemKind)
        {
            // Fills the caller's cache field through ref: a set field is returned as is, otherwise
            // the items of the given kind are fetched, stored in the field and returned.
            return cachedItems ?? (cachedItems = _iContext.UserContext.Configuration.GetItemsByKind(itemKind));
        }
        private void SortOutputsAndEvents()
        {
            // Rebuilds the dictionary from entries sorted by group name; the 'as' cast assumes
            // every value is an OEGroupTree, otherwise ItemName throws out of this method.
            _cameraGroups = _cameraGroups
                            .OrderBy(camGroup => (camGroup.Value as OEGroupTree).ItemName)
                            .ToDictionary(x => x.Key, x => x.Value);
            foreach (Guid key in _cameraGroups.Keys)
            {
                // Each group's own outputs are sorted as well; a failure for one group is
                // swallowed so the remaining groups are still sorted.
                try
                {
                    OEGroupTree cameraGroup = (OEGroupTree)_cameraGroups[key];
                    cameraGroup.SortItems();
                }
                catch
                {
                    // do nothing
                }
            }
            // Null until a whole-system request records an unassigned output.
            if (_unassignedOutputs != null)
            {
                _unassignedOutputs = _unassignedOutputs
                                     .OrderBy(output => ((OEGroupTree)output.Value).ItemName)
                                     .ToDictionary(pair => pair.Key, pair => pair.Value);
            }
            _eventsList = _eventsList
                          .OrderBy(x => ((OEGroupTree)x.Value).ItemName)
                          .ToDictionary(pair => pair.Key, pair => pair.Value);
        }
        /// <summary>
        /// Depth-first walk. A non-folder item of the wanted kind goes to processItem and is not
        /// descended into. Any other item is first offered to processFolderItem; if that returns
        /// true its children are skipped, otherwise the walk recurses into them. Example: folder
        /// Lobby holding output O1 and subfolder Sub with output O2 hands O1, then O2, to
        /// processItem. An exception stops only the loop at the level where it was thrown; it is
        /// logged and the enclosing levels continue.
        /// </summary>
        private void ExtractItems(
            IEnumerable<VideoOS.Platform.Item> itemTree,
            Guid type,
            Action<VideoOS.Platform.Item> processItem,
            Func<VideoOS.Platform.Item, bool> processFolderItem = null)
        {
            if (_iContext == null ||
                itemTree == null ||
                processItem == null)
            {
                return;
            }
            try
            {
                foreach (VideoOS.Platform.Item item in itemTree)
                {
                    if (item.FQID.Kind == type &&
                        item.FQID.FolderType == FolderType.No)
                    {
                        processItem.Invoke(item);
                        continue;
                    }
                    if (processFolderItem != null && processFolderItem.Invoke(item))
                    {
                        continue;
                    }
                    ExtractItems(item.GetChildren(), type, processItem, processFolderItem);
                }
            }
            catch (Exception ex)
            {
                Log.Error("CommChannelOutputsEvents.ExtractItems", ex.Message);
            }
        }
        /// <summary>
        /// Creates an output/event group item for the given item.
        /// </summary>
        /// <returns>If not matched with specific element group types then returns null.</returns>
        public IOEGroupItem CreateOEGroupItem(VideoOS.Platform.Item item, OEItemType oeItemType, Guid camId)
        {
            IOEGroupItem oegroupItemResult = null;
            // The OEGroupTree arguments differ by type. An event puts its own id first with an
            // empty camera id. A camera group puts its object id in the slot that outputs use for
            // their camera id. An output carries both its own id and the owning camera id. Any
            // other type, such as oeGroup, leaves the result null.
            switch (oeItemType)
            {
                case OEItemType.oeEvent:
                    oegroupItemResult = new OEGroupTree(OEItemType.oeEvent, item.Name, item.FQID.ObjectId, Guid.Empty, item.FQID.ServerId.Id);
                    break;
                case OEItemType.oeCameraGroup:
                    oegroupItemResult = new OEGroupTree(OEItemType.oeCameraGroup, item.Name, Guid.Empty, item.FQID.ObjectId, item.FQID.ServerId.Id);
                    break;
                case OEItemType.oeOutput:
                    oegroupItemResult = new OEGroupTree(OEItemType.oeOutput, item.Name, item.FQID.ObjectId, camId, item.FQID.ServerId.Id);
                    break;
            }
            return oegroupItemResult;
        }
        /// <summary>
        /// Matches by name: an output joins every camera group on the same server whose name is a
        /// substring of the output name, so one output can appear under several cameras. When a
        /// complete tree is built, an output that matches none is recorded as unassigned with an
        /// empty camera id.
        /// </summary>
        private void AssignOutputsToCameraGroups(List<VideoOS.Platform.Item> outputs, bool isCompleteTree)
        {
            ExtractItems(outputs, Kind.Output, (sourceItem) =>
            {
                bool matchFound = false;
                foreach (Guid cameraGroupId in _cameraGroups.Keys)
                {
                    OEGroupTree cameraGroup = (OEGroupTree)_cameraGroups[cameraGroupId];
                    string cameraName = cameraGroup.ItemName;
                    if (!sourceItem.Name.Contains(cameraName) ||
                        sourceItem.FQID.ServerId.Id != cameraGroup.ServerId)
                    {
                        continue;
                    }
                    OEGroupTree outputItem = CreateOEGroupItem(sourceItem, OEItemType.oeOutput, cameraGroup.CameraId) as OEGroupTree;
                    cameraGroup.AddSubItem(outputItem);
                    matchFound = true;
                    // don't break here: add output also to other cameras on the same surround video group 
                }
                // Per-camera requests never record unassigned outputs.
                if (!isCompleteTree || matchFound)
                {
                    return;
                }
                OEGroupTree unassignedOutput = CreateOEGroupItem(sourceItem, OEItemType.oeOutput, new Guid()) as OEGroupTree;
                _unassignedOutputs.Add(sourceItem.FQID.ObjectId, unassignedOutput);
            });
        }
        /// <summary>
        /// Used on servers other than COP. Each camera found gets a camera group, and the outputs
        /// reachable through the camera's related items are added beneath it. A camera already
        /// present in _cameraGroups is skipped entirely, so its outputs are not added twice within
        /// one request.
        /// </summary>
        private void ProcessXpeCameraHierarchy(IEnumerable<VideoOS.Platform.Item> cameras)
        {
            ExtractItems(cameras, Kind.Camera, (item) =>
            {
                if (!TryAddToCache(item, _cameraGroups, OEItemType.oeCameraGroup, Guid.Empty))
                {
                    return;
                }
                OEGroupTree cameraGroup = _cameraGroups[item.FQID.ObjectId] as OEGroupTree;
                if (cameraGroup == null)
                {
                    return;
                }
                ExtractItems(item.GetRelated(), Kind.Output, (outputItem) =>
                {
                    OEGroupTree outputItemGroup = CreateOEGroupItem(outputItem, OEItemType.oeOutput, cameraGroup.CameraId) as OEGroupTree;
                    cameraGroup.AddSubItem(outputItemGroup);
                });
            });
        }
        /// <summary>
        /// True wins: a missing output is added with the given state, and a false entry can be
        /// raised to true but a true entry never goes back. Example: marking false, then true, then
        /// false leaves true, so an output found both loose and under a camera folder ends up
        /// assigned.
        /// </summary>
        private void SetOutputAssignmentState(VideoOS.Platform.Item outputItem, bool state)
        {
            try
            {
                if (_outputAssignments == null)
                {
                    // Created on first use, with ItemComparer so that identity is by FQID.
                    _outputAssignments = new Dictionary<VideoOS.Platform.Item, bool>(new ItemComparer());
                }
                if (!_outputAssignments.ContainsKey(outputItem))
                {
                    _outputAssignments.Add(outputItem, state);
                }
                else if (_outputAssignments[outputItem] == false)
                {
                    _outputAssignments[outputItem] = state;
                }
            }
            catch (Exception ex)
            {
                Log.Error("CommChannelOutputsEvents.SetOutputAssignmentState", ex.Message);
            }
        }
        /// <summary>
        /// Collects the distinct outputs found anywhere under the tree. Deduplication uses a linear
        /// Contains by FQID, so the cost grows quadratically with the number of outputs.
        /// </summary>
        private void FlattenOutputsList(IEnumerable<VideoOS.Platform.Item> tree, ICollection<VideoOS.Platform.Item> resultList)
        {
            if (tree == null || resultList == null)
            {
                return;
            }
            ExtractItems(tree, Kind.Output, item =>
            {
                ItemComparer itemComparer = new ItemComparer();
                if (resultList.Contains(item, itemComparer))
                {
                    return;    // omit multiple same output elements
                }
                resultList.Add(item);
            });
        }
        private IEnumerable<VideoOS.Platform.Item> GetFlattenedOutputsList(IEnumerable<VideoOS.Platform.Item> tree)
        {
            var result = new List<VideoOS.Platform.Item>();
            FlattenOutputsList(tree, result);
            return result;
        }
        /// <summary>
        /// Needs an exact name match and the same server; the first match in enumeration order
        /// wins.
        /// </summary>
        private OEGroupTree GetMatchingCameraGroup(string groupName, Guid serverId)
        {
            foreach (Guid cameraGroupId in _cameraGroups.Keys)
            {
                OEGroupTree matchCandidateIOEGroupItem = (OEGroupTree)_cameraGroups[cameraGroupId];
                if (!matchCandidateIOEGroupItem.ItemName.Equals(groupName) || !matchCandidateIOEGroupItem.ServerId.Equals(serverId))
                {
                    continue;
                }
                return matchCandidateIOEGroupItem;
            }
            return null;
        }
        /// <summary>
        /// Compares names only, on any server.
        /// </summary>
        private bool IsCameraName(string groupName)
        {
            foreach (Guid cameraGroupId in _cameraGroups.Keys)
            {
                if (((OEGroupTree)_cameraGroups[cameraGroupId]).ItemName.Equals(groupName))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Folder hook for TraverseOutputsTree. A folder whose name equals a camera name has every
        /// distinct output beneath it attached to the same-named camera group on that output's
        /// server, and returning true keeps the walk out of the folder. If an output's server has
        /// no same-named camera, the method logs and returns false. The walk then descends into the
        /// folder and marks outputs unassigned unless already marked; outputs attached before the
        /// failure stay under their camera.
        /// </summary>
        private bool TryAssignOutputsFromGroup(VideoOS.Platform.Item groupItem)
        {
            if (!IsCameraName(groupItem.Name))
            {
                return false;
            }
            IEnumerable<VideoOS.Platform.Item> outputItemList = GetFlattenedOutputsList(groupItem.GetChildren());
            foreach (VideoOS.Platform.Item outputItem in outputItemList)
            {
                OEGroupTree cameraGroup = GetMatchingCameraGroup(groupItem.Name, outputItem.FQID.ServerId.Id);
                if (cameraGroup == null)
                {
                    Log.Error("CommChannelOutputsEvents.TraverseOutputsTree", "Could not match output to camera located on the same server!");
                    return false;
                }
                // The same output can be reached by several paths under the folder, and a camera
                // group can be filled from more than one same-named folder; the object id check
                // keeps one copy.
                if (cameraGroup.Contains(outputItem.FQID.ObjectId))
                {
                    continue;    // omit funnel shape elements causing multiple same output elements
                }
                OEGroupTree outputItemGroup = CreateOEGroupItem(outputItem, OEItemType.oeOutput, cameraGroup.CameraId) as OEGroupTree;
                cameraGroup.AddSubItem(outputItemGroup);
                SetOutputAssignmentState(outputItem, true);
            }
            return true;
        }
        private void TraverseOutputsTree(IEnumerable<VideoOS.Platform.Item> outputs)
        {
            if (outputs == null)
            {
                return;
            }
            // Outputs outside camera-named folders are recorded as unassigned here;
            // TryAssignOutputsFromGroup marks the ones it places as assigned.
            ExtractItems(outputs, Kind.Output, item =>
            {               // initial assignment list - all outputs unassigned
                SetOutputAssignmentState(item, false);
                return;
            }, TryAssignOutputsFromGroup);
        }
        /// <summary>
        /// Turns every output still marked false into an unassigned entry with an empty camera id,
        /// creating the dictionary on first need.
        /// </summary>
        private void CollectUnassignedOutputs()
        {
            if (_outputAssignments == null)
            {
                return;
            }
            foreach (VideoOS.Platform.Item key in _outputAssignments.Keys)
            {
                if (_outputAssignments[key])
                {
                    continue;
                }
                if (_unassignedOutputs == null)
                {
                    _unassignedOutputs = new Dictionary<Guid, IOEGroupItem>();
                }
                OEGroupTree unassignedOutput = CreateOEGroupItem(key, OEItemType.oeOutput, new Guid()) as OEGroupTree;
                _unassignedOutputs.Add(key.FQID.ObjectId, unassignedOutput);
            }
        }
        /// <summary>
        /// COP path. Camera groups are created first, because TryAssignOutputsFromGroup matches
        /// folder names against them. The whole output configuration is then walked, not only the
        /// requested cameras' outputs; with a single camera, only folders named after it match.
        /// Unassigned outputs are collected only for whole-system requests.
        /// </summary>
        private void ProcessXpcoCameraHierarchy(IEnumerable<VideoOS.Platform.Item> cameras, bool completeTreeRequested)
        {
            ExtractItems(cameras, Kind.Camera, (item) =>
            {
                TryAddToCache(item, _cameraGroups, OEItemType.oeCameraGroup, Guid.Empty);
            });
            TraverseOutputsTree(GetItemList(ref _outputsConfigCache, Kind.Output));
            if (completeTreeRequested)
            {
                CollectUnassignedOutputs();
            }
        }
        /// <summary>
        /// Add items to oeCache map if Dictionary of oeCache doesn't contain given Item.
        /// </summary>
        /// <returns>True if Item was added to map of OEGroupElements.</returns>
        public virtual bool TryAddToCache(VideoOS.Platform.Item item, Dictionary<Guid, IOEGroupItem> oeCache, OEItemType itemType, Guid camId)
        {
            bool result = false;
            // On a duplicate object id the first entry is kept and false is returned.
            if (!oeCache.ContainsKey(item.FQID.ObjectId))
            {
                result = true;
                oeCache.Add(item.FQID.ObjectId, CreateOEGroupItem(item, itemType, camId));
            }
            return result;
        }
        /// <summary>
        /// The root gets two children. Outputs holds each camera group with at least one member,
        /// followed by the unassigned outputs on whole-system requests. Events holds every
        /// collected event. Camera groups without outputs are left out.
        /// </summary>
        private void ComposeOutputsAndEventsTree(bool isCompleteTreeRequest)
        {
            _oeTree = new OEGroupTree();
            // top level items: outputs group, events group
            OEGroupTree topOutputsGroup = new OEGroupTree(OEItemType.oeCameraGroup, "Outputs", Guid.Empty, Guid.Empty, Guid.Empty);
            OEGroupTree topEventsGroup = new OEGroupTree(OEItemType.oeGroup, "Events", Guid.Empty, Guid.Empty, Guid.Empty);
            foreach (IOEGroupItem cameraGroupTree in _cameraGroups.Values)
            {
                if (!(cameraGroupTree is OEGroupTree groupTree) ||
                    groupTree.GetMembersCount() <= 0)
                {
                    continue;
                }
                topOutputsGroup.AddSubItem(groupTree);
            }
            if (isCompleteTreeRequest &&
                _unassignedOutputs != null)
            {
                foreach (IOEGroupItem unassignedOutput in _unassignedOutputs.Values)
                {
                    topOutputsGroup.AddSubItem(unassignedOutput);
                }
            }
            foreach (IOEGroupItem eventItem in _eventsList.Values)
            {
                topEventsGroup.AddSubItem(eventItem);
            }
            _oeTree.AddSubItem(topOutputsGroup);
            _oeTree.AddSubItem(topEventsGroup);
            if (isCompleteTreeRequest)
            {
                _completeTreeCache = _oeTree;
            }
            // Emptied so the next request starts with no camera groups; _eventsList and
            // _outputAssignments are kept.
            _cameraGroups.Clear();
        }
        /// <summary>
        /// An empty camera id means a whole-system request, and a cached complete tree is then
        /// reused as is. Otherwise either the single camera or all cameras feed the server-specific
        /// builder, followed by events, sorting and composition in that order, because composition
        /// reads the groups and then clears them. An exception is only logged, and _oeTree is not
        /// reset.
        /// </summary>
        private void ProcessOutputAndEventsData(Guid perCameraId)
        {
            List<VideoOS.Platform.Item> outputsList = null;

            bool isCompleteTreeRequest = Guid.Empty == perCameraId;

            if (isCompleteTreeRequest && _completeTreeCache != null)
            {
                _oeTree = _completeTreeCache;
                return;
            }
            try
            {
                if (Guid.Empty != perCameraId)
                {
                    VideoOS.Platform.Item cameraItem = _iContext.UserContext.Configuration.GetItem(perCameraId, Kind.Camera);
                    outputsList = new List<VideoOS.Platform.Item>();
                    // An unknown camera id leaves the list empty, so the tree has an empty Outputs
                    // branch and only events.
                    if (cameraItem != null)
                    {
                        outputsList.Add(cameraItem);
                    }
                }
                else
                {
                    outputsList = _iContext.UserContext.Configuration.GetItemsByKind(Kind.Camera);
                }
                // The server type picks the matching strategy: folder names on COP, related items
                // elsewhere.
                if (SurveillanceServer.Instance.Type != SurveillanceType.COP)
                {
                    ProcessXpeCameraHierarchy(outputsList);
                }
                else
                {
                    ProcessXpcoCameraHierarchy(outputsList, isCompleteTreeRequest);
                }
                ExtractItems(GetItemList(ref _eventsConfigCache, Kind.TriggerEvent), Kind.TriggerEvent, item =>
                {
                    TryAddToCache(item, _eventsList, OEItemType.oeEvent, Guid.Empty);
                    return;
                });
                SortOutputsAndEvents();
                ComposeOutputsAndEventsTree(isCompleteTreeRequest);
            }
            catch (Exception ex)
            {
                Log.Error("CommChannelOutputsEvents.ProcessOutputAndEventsData", ex.Message);
            }
            finally
            {
                if (outputsList != null)
                {
                    outputsList.Clear();
                }
            }
        }
        /// <summary>
        /// Parameters are checked first, then a disabled configuration switch overrides that result
        /// with OutputsAndEventsDisabled. Only on AllOK is the tree built, and each top-level
        /// branch, Outputs then Events, is wrapped in an OEHeaderGroup on the command. Any
        /// exception is logged and reported as ProgrammingError.
        /// </summary>
        public ErrorCodes ProcessCommandGetOutputsAndEvents(Command tCommand, string tChannelID, VideoOS.Mobile.MetaChannel.IInputResponse iResponse)
        {
            ErrorCodes errorCode = ErrorCodes.AllOK;
            try
            {
                OutputsEventsParams tInputParams = new OutputsEventsParams(tCommand, 1u);
                errorCode = tInputParams.CheckOutputsAndEventsParams(1u);
                if (!InternalConfig.Config.OutputsAndEventsEnabled)
                {
                    errorCode = ErrorCodes.OutputsAndEventsDisabled;
                }
                if (errorCode == ErrorCodes.AllOK)
                {
                    ProcessOutputAndEventsData(tInputParams.CameraId);
                    tCommand.OutputsAndEvents = new List<OEHeaderGroup>();
                    foreach (IOEGroupItem oeItem in _oeTree.GetMembersList())
                    {
                        tCommand.OutputsAndEvents.Add(new OEHeaderGroup(oeItem));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("CommChannelOutputsEvents.ProcessCommandGetOutputsAndEvents", ex.Message);
                errorCode = ErrorCodes.ProgrammingError;
            }
            return errorCode;
        }
        /// <summary>
        /// Treats Items as equal when their FQIDs are equal, handling null on either side; the hash
        /// comes from the FQID as well, which keeps it consistent with Equals.
        /// </summary>
        private class ItemComparer : IEqualityComparer<VideoOS.Platform.Item>
        {
            public bool Equals(VideoOS.Platform.Item x, VideoOS.Platform.Item y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }
                if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                {
                    return false;
                }
                return x.FQID.Equals(y.FQID);
            }
            public int GetHashCode(VideoOS.Platform.Item item)
            {
                if (ReferenceEquals(item, null))
                {
                    return 0;
                }
                return item.FQID.GetHashCode();
            }
        }
    }
}
