/*
 * Builds the threshold tree for a performance rule: for camera rules the roots are camera device
 * groups whose contents load lazily, otherwise the roots are parentless rule sources, each with
 * its direct children. Group nodes get a placeholder child so the tree shows them as expandable.
 * On first expansion, ExpandAction swaps the placeholders for real subgroup and camera items, and
 * FetchAllDevices forces that expansion through the whole group hierarchy. RuleSources holds a
 * wrapper for every rule-source item created so far (group items excluded) and is replaced with a
 * longer list after each group expansion.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Management.VmoClient;
using VideoOS.UI.Common.TreeViewTemplates;
using VideoOS.Utilities.Sorting;
using System.Windows.Forms;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// ViewModel for tree view control
    /// </summary>
    public class ThresholdTreeViewModel : TreeViewModel
    {
        #region Fields

        /// <summary>
        /// Backing list for RootNodes; filled only while the constructor runs CreateRootNodes, then
        /// sorted in place.
        /// </summary>
        private readonly List<BaseTreeItemViewModel> _rootNodes = new List<BaseTreeItemViewModel>();
        private readonly ImageList _imageList;
        private readonly IPerformanceStateRuleConfigurationHelper _performanceStateRuleConfigurationHelper;
        /// <summary>
        /// Cached delegate handed to items as their expand callback; it points at the same
        /// ExpandAction that placeholder and group items receive directly.
        /// </summary>
        private readonly Action<BaseTreeItemViewModel> _expandAction;
        private readonly PerformanceStateRuleConfiguration _vmoRuleConfiguration;
        /// <summary>
        /// All rule sources known for the rule; used both to build parent/child roots and to match
        /// cameras by the id inside their counter path.
        /// </summary>
        private readonly RuleSource[] _ruleSources;
        private readonly ManagementServer _managementServer;

        //device groups
        private readonly CameraDeviceGroupCollection _deviceGroups;

        //place holders
        private PlaceHolderItemViewModel _placeholderItem;
        #endregion

        #region Ctor

        /// <summary>
        /// The steps run in order: groups are refreshed before CreateRootNodes reads _deviceGroups,
        /// and RootNodes is assigned only after the roots are built and sorted, so the placeholders
        /// are added to the final root set.
        /// </summary>
        public ThresholdTreeViewModel(PerformanceStateRuleConfiguration vmoRuleConfiguration,
            ManagementServer managementServer,
            RuleSource[] ruleSources,
            ImageList imageList,
            TreeItemSelectionReporter selectionReporter,
            IPerformanceStateRuleConfigurationHelper performanceStateRuleConfigurationHelper)
            : base(selectionReporter)
        {
            _vmoRuleConfiguration = vmoRuleConfiguration ?? throw new ArgumentNullException("vmoRuleConfiguration");
            _performanceStateRuleConfigurationHelper = performanceStateRuleConfigurationHelper;
            _ruleSources = ruleSources ?? throw new ArgumentNullException("ruleSources");
            _managementServer = managementServer ?? throw new ArgumentNullException("managementServer");
            _imageList = imageList ?? throw new ArgumentNullException("imageList");
            _expandAction = ExpandAction;

            // Refresh the camera groups and get the collection.
            _managementServer.DeviceGroupSection.CameraDeviceGroups.Refresh(false);
            _deviceGroups = _managementServer.DeviceGroupSection.CameraDeviceGroups;

            CreateRootNodes();

            // ReadOnlyCollection wraps _rootNodes rather than copying it.
            RootNodes = new ReadOnlyCollection<BaseTreeItemViewModel>(_rootNodes);

            //if the configuration is for a camera type add placeholders 
            if (_performanceStateRuleConfigurationHelper.LookupSourceType(_vmoRuleConfiguration) == SourceType.Camera)
            {
                // One placeholder instance is shared by all root nodes; ExpandAction checks only
                // the type of children, not which instance they are.
                _placeholderItem = new PlaceHolderItemViewModel(_selectionTracker, Guid.NewGuid(), ExpandAction);

                //add placeholder for root items
                RootNodes.ForEach(model => model.AddChild(_placeholderItem));
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Rule source wrappers presented in the tree
        /// </summary>
        public IEnumerable<IRuleSourceWrapper> RuleSources { get; private set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// expand all groups. used by parent model when "what parameter to use" switch back to camera
        /// </summary>
        internal void FetchAllDevices()
        {
            // Walks each root; ExpendActionRecursive skips anything that is not a group, so in
            // non-camera trees this does no expansion.
            foreach (var node in _rootNodes)
            {
                ExpendActionRecursive(node);
            }
        }

        #endregion

        #region Private Methods

        #region expandAction
        /// <summary>
        /// Lazy loader called when a node expands: it acts only while a node's children are all
        /// placeholders, so each group is loaded once and later expansions leave the loaded
        /// children alone.
        /// </summary>
        private void ExpandAction(BaseTreeItemViewModel expandedViewModel)
        {
            // A node with no children at all, such as a group that turned out empty, is skipped
            // here and is never reloaded.
            if (expandedViewModel.Children.Any())
            {
                //only expand if each child is place holder
                if (expandedViewModel.Children.All(model => model is PlaceHolderItemViewModel) && _performanceStateRuleConfigurationHelper.LookupSourceType(_vmoRuleConfiguration) == SourceType.Camera)
                {
                    // Placeholders are dropped before loading; if the group id is not found, the
                    // node is simply left with no children.
                    expandedViewModel.Children = new List<BaseTreeItemViewModel>();
                    var group = FindGroupRecursively(expandedViewModel.Id, _deviceGroups);
                    if (group != null)
                    {
                        ExpandGroup(expandedViewModel, group);
                    }
                }
            }
        }

        /// <summary>
        /// Adds subgroup items (each with its own placeholder, so they also load lazily) and camera
        /// items under the expanded node, then publishes an extended copy of RuleSources.
        /// </summary>
        private void ExpandGroup(BaseTreeItemViewModel expandedViewModel, CameraDeviceGroup deviceGroup)
        {
            // Starts from the current wrappers so cameras from earlier expansions stay in
            // RuleSources.
            List<IRuleSourceWrapper> newRuleSources = new List<IRuleSourceWrapper>(RuleSources);

            deviceGroup.CameraDeviceGroupMembers.Refresh(false);
            //fetch groups
            foreach (CameraDeviceGroup group in deviceGroup.CameraDeviceGroupMembers)
            {
                // Subgroups are non-configurable with -1 thresholds and time window; IsDeviceGroup
                // relies on them being non-configurable.
                ThresholdTreeItemViewModel viewModel = new ThresholdTreeItemViewModel(
                    new RuleSourceWrapper(new RuleSource(_managementServer, group.Id)
                    {
                        Configurable = false,
                        Name = group.Name
                    },
                    -1.0f, //unknown values
                    -1.0f,
                    -1), //unknown values
                    group.Id,
                    _selectionTracker,
                    ExpandAction,
                    _imageList.Images[(int)ImageListIndex.Group]);

                _placeholderItem = new PlaceHolderItemViewModel(_selectionTracker, Guid.NewGuid(), ExpandAction);
                viewModel.AddChild(_placeholderItem);

                expandedViewModel.AddChild(viewModel);
            }

            // Refresh the camera devices and get the collection.
            deviceGroup.CameraDeviceMembers.Refresh(false);

            //fetch cameras
            foreach (CameraDevice camera in deviceGroup.CameraDeviceMembers)
            {
                //fetch rule sources belonging to this camera
                var foundSources = _ruleSources.Where(s => GetCameraId(s.CounterPath).Equals(camera.Id.ToString(), StringComparison.OrdinalIgnoreCase)).ToArray();
                // A camera whose id appears in brackets in a rule source's counter path reuses
                // that source; only the first match is used.
                if (foundSources.Length > 0)
                {
                    //if found, modify the Name property in the RuleSource so the slider picks up the correct device name
                    foundSources[0].Name = camera.Name;
                    // The wrapper gets the rule's own thresholds and time window alongside the
                    // source's values.
                    var wrapper = new RuleSourceWrapper(foundSources[0], _vmoRuleConfiguration.CriticalThreshold, _vmoRuleConfiguration.WarningThreshold, _vmoRuleConfiguration.TimeWindow);
                    newRuleSources.Add(wrapper);

                    ThresholdTreeItemViewModel viewModel = new ThresholdTreeItemViewModel(
                        wrapper,
                        deviceGroup.Id,
                        _selectionTracker,
                        ExpandAction,
                        _imageList.Images[(int)ImageListIndex.Camera]);

                    expandedViewModel.AddChild(viewModel);
                }
                else
                {
                    // Cameras without a source get a new configurable one with -1 thresholds, the
                    // camera id as counter path and parent id, and the rule id in CounterRuleId.
                    var wrapper = new RuleSourceWrapper(new RuleSource(_managementServer, Guid.NewGuid())
                    {
                        Configurable = true,
                        Name = camera.Name,
                        CounterPath = camera.Id.ToString(),
                        ParentId = camera.Id.ToString(),
                        CriticalThreshold = -1,
                        WarningThreshold = -1,
                        TimeWindow = -1,
                        RuleType = _vmoRuleConfiguration.RuleType,
                        CounterRuleId = _vmoRuleConfiguration.Id.ToString()//store parent rule id, so we can create rulesource
                    },
                    _vmoRuleConfiguration.CriticalThreshold,
                    _vmoRuleConfiguration.WarningThreshold,
                    _vmoRuleConfiguration.TimeWindow);
                    newRuleSources.Add(wrapper);

                    ThresholdTreeItemViewModel viewModel = new ThresholdTreeItemViewModel(
                        wrapper,
                        deviceGroup.Id,
                        _selectionTracker,
                        ExpandAction,
                        _imageList.Images[(int)ImageListIndex.Camera]);

                    expandedViewModel.AddChild(viewModel);
                }
            }

            // Replaces the property with the new list instead of changing the old one.
            this.RuleSources = newRuleSources;
        }
        #endregion expandAction

        #region expand all

        /// <summary>
        /// Depth-first forced expansion: each group is expanded first, so the loop below sees its
        /// freshly loaded children and descends into subgroups, stopping at cameras and
        /// placeholders.
        /// </summary>
        private void ExpendActionRecursive(BaseTreeItemViewModel node)
        {
            //only nodes created by groups should be expanded
            if (!IsDeviceGroup(node))
            {
                return;
            }

            ExpandAction(node);

            //iterate through children
            foreach (var childNode in node.Children)
            {
                //recursive function call for node expansion
                ExpendActionRecursive(childNode);
            }
        }

        /// <summary>
        /// Treats only non-configurable ThresholdTreeItemViewModel nodes as groups; placeholders
        /// and configurable camera items return false.
        /// </summary>
        private static bool IsDeviceGroup(BaseTreeItemViewModel node)
        {
            ThresholdTreeItemViewModel thresholdViewModel = node as ThresholdTreeItemViewModel;
            if (thresholdViewModel == null)
            {
                return false;
            }
            return !thresholdViewModel.IsConfigurable;
        }

        #endregion expand all

        #region Create nodes

        /// <summary>
        /// create the nodes relying on root rule sources and device group sections.
        /// </summary>
        private void CreateRootNodes()
        {
            // In camera mode this stays empty; RuleSources is filled later by ExpandGroup.
            List<IRuleSourceWrapper> newRuleSources = new List<IRuleSourceWrapper>();

            //if the rule is camera configuration then fetch camera groups
            if (SystemThresholdCommon.IsCameraConfigurations(_vmoRuleConfiguration))
            {
                AddNodesByDeviceGroups();
            }
            else
            {
                // root nodes are those without any parent rule source and which belongs to the current rule type
                if (_ruleSources.Any())
                {
                    // With no rule sources the tree has no roots and RuleSources stays empty.
                    AddNodesByParents(ref newRuleSources);
                }
            }

            RuleSources = newRuleSources;
        }

        /// <summary>
        /// Roots are sources with no ParentId, a non-empty Name and the rule's RuleType; each
        /// source whose ParentId parses to a root's Id becomes that root's child, one level deep.
        /// Example: A (Id g1, no parent) is a root, B with ParentId "g1" goes under A, C with
        /// ParentId "x" is dropped.
        /// </summary>
        private void AddNodesByParents(ref List<IRuleSourceWrapper> ruleSourceWappers)
        {
            List<IRuleSourceWrapper> tempWrappers = new List<IRuleSourceWrapper>();

            // ToDictionary throws if two root sources share an Id.
            var roots = _ruleSources.Where(r => string.IsNullOrEmpty(r.ParentId) && !string.IsNullOrEmpty(r.Name) && r.RuleType == _vmoRuleConfiguration.RuleType)
                .ToDictionary(p => p.Id, s =>
                    {
                        IRuleSourceWrapper wrapper = new RuleSourceWrapper(s, _vmoRuleConfiguration.CriticalThreshold, _vmoRuleConfiguration.WarningThreshold, _vmoRuleConfiguration.TimeWindow);
                        tempWrappers.Add(wrapper);
                        // Root items use the Root image; children below are created with no image.
                        return new ThresholdTreeItemViewModel(wrapper, s.Id, _selectionTracker, _expandAction, _imageList.Images[(int)ImageListIndex.Root]);
                    });

            ruleSourceWappers.AddRange(tempWrappers);

            ThresholdTreeItemViewModel rootViewModel;

            // go through all sources and add them into list.
            foreach (var child in _ruleSources)
            {
                Guid childId;
                // Children are not filtered by RuleType, and a source whose parent is itself a
                // child is not attached anywhere.
                if (Guid.TryParse(child.ParentId, out childId) && roots.TryGetValue(childId, out rootViewModel))
                {
                    IRuleSourceWrapper wrapper = new RuleSourceWrapper(child, _vmoRuleConfiguration.CriticalThreshold, _vmoRuleConfiguration.WarningThreshold, _vmoRuleConfiguration.TimeWindow);
                    ruleSourceWappers.Add(wrapper);

                    // The child item's id is the parent's Guid (childId holds the parsed
                    // ParentId), not the child source's own Id.
                    rootViewModel.AddChild(new ThresholdTreeItemViewModel(wrapper, childId, _selectionTracker, _expandAction, null));
                }
            }

            //create the final list of parent nodes
            foreach (var roonViewModel in roots.Values)
            {
                _rootNodes.Add(roonViewModel);
            }

            // Sorted by name with an alphanumeric comparison before the first one is selected.
            _rootNodes.Sort((left, right) => AlphanumericComparatorFast.CompareStrings(left.Name, right.Name));

            if (_rootNodes.Count > 0)
            {
                //set first item to be selected
                _rootNodes.First().IsSelected = true;
            }
        }

        /// <summary>
        /// Only top-level groups become roots; nested groups appear when ExpandGroup loads their
        /// parent. No item is preselected in this mode.
        /// </summary>
        private void AddNodesByDeviceGroups()
        {
            foreach (CameraDeviceGroup group in _deviceGroups)
            {
                ThresholdTreeItemViewModel viewModel = new ThresholdTreeItemViewModel(
                    new RuleSourceWrapper(new RuleSource(_managementServer, group.Id)
                    {
                        Configurable = false,
                        Name = group.Name
                    },
                    -1.0f, //unknown values
                    -1.0f,
                    -1), //unknown values
                    group.Id,
                    _selectionTracker,
                    _expandAction,
                    _imageList.Images[(int)ImageListIndex.Group]);
                _rootNodes.Add(viewModel);
            }

            _rootNodes.Sort((left, right) => AlphanumericComparatorFast.CompareStrings(left.Name, right.Name));
        }


        #endregion


        /// <summary>
        /// Helper method for finding a group recursively
        /// </summary>
        /// <param name="id">Search key</param>
        /// <param name="groups">Group to search in</param>
        /// <returns>The first group with the given Id</returns>
        private CameraDeviceGroup FindGroupRecursively(Guid id, CameraDeviceGroupCollection groups)
        {
            // Pre-order depth-first search over the group hierarchy; returns the first group whose
            // Id matches, or null.
            foreach (CameraDeviceGroup group in groups)
            {
                if (group.Id == id)
                    return group;

                // Groups with no subgroups are not searched further.
                if (group.CameraDeviceGroupMembers.Count != 0)
                {
                    CameraDeviceGroup result = FindGroupRecursively(id, group.CameraDeviceGroupMembers);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        /// <summary>
        /// extract camera ID from rulesource counter path
        /// </summary>
        private static string GetCameraId(string counterPath)
        {
            // Uses the last '[' and last ']'. Example: "Cam[ab12]" gives open 3, close 8, length
            // 4, result "ab12".
            int openBracket = counterPath.LastIndexOf('[');
            int closeBracket = counterPath.LastIndexOf(']');

            if (openBracket > -1 && closeBracket > -1)
            {
                int idLength = closeBracket - openBracket - 1;
                return counterPath.Substring(openBracket + 1, idLength);
            }
            // Returned when either bracket is missing, so that source matches no camera id.
            return string.Empty;
        }
        #endregion Private Methods

        #region inner classes

        private class PlaceHolderItemViewModel : BaseTreeItemViewModel
        {
            public PlaceHolderItemViewModel(ITreeItemSelectionTracker<BaseTreeItemViewModel> itemSelectionTracker, Guid id, Action<BaseTreeItemViewModel> expandAction)
                : base(itemSelectionTracker, id, expandAction)
            {
            }
        }
        #endregion inner classes
    }
}
