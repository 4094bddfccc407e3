using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Tree showing a VideoWall hierarchy. Can show various levels.
    /// </summary>
    public class VideoWallTree : TreeBase
    {
        /// <summary>
        /// Used to determine which objects in the hierarchy to show in the tree.
        /// </summary>
        public enum LoadHierarchy
        {
            /// <summary>Tree shows VideoWalls with their Monitors.</summary>
            VideoWallsMonitors,
            /// <summary>Tree shows VideoWalls with their Monitors and Presets</summary>
            VideoWallsMonitorsAndPresets,
            /// <summary>Tree shows VideoWalls</summary>
            VideoWalls,
            /// <summary>Tree shows Monitors for the specified VideoWall</summary>
            Monitors,
            /// <summary>Tree shows Presets for the specified VideoWall</summary>
            Presets
        }

        /// <summary>
        /// These three fields hold the last load parameters, so RefreshTree can rebuild the same
        /// view.
        /// </summary>
        private LoadHierarchy _loadHierarchy;
        private bool _labelEdit;
        private Guid _videoWallId;

        public VideoWallTree()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the current loaded hierarchy for the Tree.
        /// </summary>
        public LoadHierarchy CurrentHierarchy {get {return _loadHierarchy;}}

        /// <summary>Used to load the tree's path and nodes - must be called
        /// before any of the tree's accessing methods and properties.</summary>
        /// <remarks>Items are non-editable by default.</remarks>
        /// <param name="loadHierarchy">specifies whether to load all the VideoWalls
        /// or only monitors within specified VideoWall - see also
        /// <see cref="VideoWallTree.LoadMonitors(System.Guid,bool)" /></param>
        /// <param name="labelEdit">true - nodes of tree are editable</param>
        public void Load(LoadHierarchy loadHierarchy, bool labelEdit)
        {
            Load(loadHierarchy, Guid.Empty, labelEdit);
        }

        /// <summary>Used to load the tree's path and nodes - must be called
        /// before any of the tree's accessing methods and properties.</summary>
        /// <remarks>Only monitor tree nodes are added under the root node.
        /// Items are non-editable by default.</remarks>
        /// <param name="videoWallId">The VideoWall to display monitors for</param>
        /// <param name="labelEdit">true - nodes of tree are editable</param>
        public void LoadMonitors(Guid videoWallId, bool labelEdit)
        {
            Load(LoadHierarchy.Monitors, videoWallId, labelEdit);
        }

        /// <summary>Used to load the tree's path and nodes - must be called
        /// before any of the tree's accessing methods and properties.</summary>
        /// <remarks>Only preset tree nodes are added under the root node.
        /// Items are non-editable by default.</remarks>
        /// <param name="videoWallId">The VideoWall to display presets for</param>
        /// <param name="labelEdit">true - nodes of tree are editable</param>
        public void LoadPresets(Guid videoWallId, bool labelEdit)
        {
            Load(LoadHierarchy.Presets, videoWallId, labelEdit);
        }

        private void Load(LoadHierarchy loadHierarchy, Guid videoWallId, bool labelEdit)
        {
            // The image list is assigned before any node is built, because the icons are looked up
            // through it.
            ImageList = StaticApp.App.ImageList;
            // Sets the tree-wide edit default. Root nodes override it to non-editable in
            // CreateRootNode.
            Override.LabelEdit = labelEdit ? Infragistics.Win.DefaultableBoolean.True : Infragistics.Win.DefaultableBoolean.False;
            _loadHierarchy = loadHierarchy;
            _videoWallId = videoWallId;
            _labelEdit = labelEdit;

            try
            {
                BeginUpdate();
                HashSet<string> expandedNodes = new HashSet<string>();
                // Expanded node keys are captured before the nodes are cleared, so a reload keeps
                // open branches open. Wall, monitor and preset keys are their ids, so they match
                // again after the rebuild.
                SaveExpandedNodes(Nodes, expandedNodes);
                Nodes.Clear();
                VideoWallTreeRootNode rootNode = LoadTreeNodesHierarchy();
                Nodes.Add(rootNode);
                // Must run after the new nodes are added, because it matches saved keys against
                // the new nodes.
                RestoreExpandedNodes(Nodes, expandedNodes);
                // The root gets a new GUID key on every load, so it is never in the saved set and
                // has to be expanded explicitly.
                rootNode.Expanded = true;
            }
            finally
            {
                EndUpdate();
            }
            // Selection happens after EndUpdate, so it acts on the finished tree.
            SelectRootNode();
            Update(); // Driver redraw of yourself, workaround to ensure the 'RootNode' never appears outside the drawing pane until the user interacts with the component for the first time.
        }

        private VideoWallTreeRootNode LoadTreeNodesHierarchy()
        {
            VideoWallTreeRootNode rootNode = CreateRootNode();
            // The first three modes all build wall nodes. LoadVideoWalls then decides which
            // children to add from _loadHierarchy.
            switch (_loadHierarchy)
            {
                case LoadHierarchy.VideoWallsMonitors:
                    LoadVideoWalls(rootNode);
                    break;
                case LoadHierarchy.VideoWallsMonitorsAndPresets:
                    LoadVideoWalls(rootNode);
                    break;
                case LoadHierarchy.VideoWalls:
                    LoadVideoWalls(rootNode);
                    break;
                case LoadHierarchy.Monitors:
                    LoadMonitorsForVideoWall(rootNode);
                    break;
                case LoadHierarchy.Presets:
                    LoadPresetsForVideoWall(rootNode);
                    break;
            }
            return rootNode;
        }

        private static void SaveExpandedNodes(TreeNodesCollection nodes, ICollection<string> expandedNodes)
        {
            // Depth-first walk over the whole subtree. Keys are collected into a set, so repeated
            // keys are stored only once.
            using (NodeEnumerator en = nodes.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    UltraTreeNode node = en.Current;
                    if (node.Expanded)
                        expandedNodes.Add(node.Key);
                    if (node.Nodes != null)
                        SaveExpandedNodes(node.Nodes, expandedNodes);
                }
            }
        }

        /// <summary>
        /// Depth-first walk over the new nodes. Nodes whose key was not saved keep their current
        /// expansion state.
        /// </summary>
        private static void RestoreExpandedNodes(TreeNodesCollection nodes, ICollection<string> expandedNodes)
        {
            using (NodeEnumerator en = nodes.GetEnumerator())
            {
                while (en.MoveNext())
                {
                    UltraTreeNode node = en.Current;
                    if (expandedNodes.Contains(node.Key))
                        node.Expanded = true;
                    if (node.Nodes != null)
                        RestoreExpandedNodes(node.Nodes, expandedNodes);
                }
            }
        }

        private VideoWallTreeRootNode CreateRootNode()
        {
            string text = "";
            // initializes to something to avoid compile error.
            IconDefinition icon = IconDefinition.VideoWall;
            switch (_loadHierarchy)
            {
                case LoadHierarchy.Monitors:
                    text = Properties.Forms.TopNodeInTreeMonitors;
                    icon = IconDefinition.Monitor;
                    break;
                case LoadHierarchy.Presets:
                    // The resource text is a format string that receives the short video wall
                    // application name.
                    text = string.Format(CultureInfo.InvariantCulture, Properties.Forms.TopNodeInTreeVideoWallPresets, OemResources.Instance.VideoWall.ApplicationNameShort);
                    icon = IconDefinition.SmartWallPreset;
                    break;
                default:
                    text = string.Format(CultureInfo.InvariantCulture, Properties.Forms.TopNodeInTreeVideoWalls, OemResources.Instance.VideoWall.ApplicationNameShort);
                    icon = IconDefinition.VideoWall;
                    break;
            }
            VideoWallTreeRootNode node = new VideoWallTreeRootNode(Guid.NewGuid().ToString(), text);
            node.Override.NodeAppearance.Image = GetImageListBitmap((int)icon);
            node.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.False;
            return node;
        }

        private void LoadVideoWalls(VideoWallTreeRootNode parentNode)
        {
            foreach (VideoWall videoWall in StaticApp.App.VmoClient.ManagementServer.VideoWalls)
            {
                VideoWallNode node = null;
                // If building the node fails, the partly built node is disposed and the exception
                // is rethrown. This aborts the whole load, and Load's finally block still calls
                // EndUpdate.
                try
                {
                    node = new VideoWallNode(videoWall.Id.ToString(), videoWall.Name);
                    Bitmap icon = GetImageListBitmap((int)IconDefinition.VideoWall);
                    node.Tag = new VideoWallInfoTree(videoWall, icon);
                    node.Override.NodeAppearance.Image = (node.Tag as VideoWallInfoTree).RenderIcon(null);

                    // Plain VideoWalls mode falls through with no case, so its wall nodes get no
                    // children.
                    switch (_loadHierarchy)
                    {
                        case LoadHierarchy.VideoWallsMonitors:
                            LoadMonitors(node, videoWall);
                            break;
                        case LoadHierarchy.VideoWallsMonitorsAndPresets:
                            LoadMonitors(node, videoWall);
                            LoadPresets(node, videoWall);
                            break;
                    }
                }
                catch
                {
                    if (node != null)
                    {
                        node.Dispose();
                        node = null;
                    }
                    throw;
                }

                // The node is added to the parent only once it is fully built, so no
                // half-initialised node enters the tree.
                parentNode.Nodes.Add(node);
            }
        }

        private void LoadMonitorsForVideoWall(VideoWallTreeRootNode parentNode)
        {
            // Uses the wall id stored by LoadMonitors. The other load modes store Guid.Empty and
            // never reach this method.
            VideoWall videoWall = StaticApp.App.VmoClient.ManagementServer.VideoWalls[_videoWallId];
            LoadMonitors(parentNode, videoWall);
        }

        /// <summary>
        /// Takes the base node type, so monitors can be added under a wall node or directly under
        /// the root.
        /// </summary>
        private void LoadMonitors(VideoWallTreeNodeBase parentNode, VideoWall videoWall)
        {
            foreach (Monitor monitor in videoWall.Monitors)
            {
                MonitorNode node = null;
                // Same dispose-and-rethrow pattern as for wall nodes: a failed node is never
                // added, and the load is aborted.
                try
                {
                    node = new MonitorNode(monitor.Id.ToString(), monitor.Name);
                    Bitmap icon = GetImageListBitmap((int)IconDefinition.Monitor);
                    node.Tag = new VideoWallMonitorInfoTree(monitor, icon);
                    node.Override.NodeAppearance.Image = (node.Tag as VideoWallMonitorInfoTree).RenderIcon(null);
                }
                catch
                {
                    if (node != null)
                    {
                        node.Dispose();
                        node = null;
                    }
                    throw;
                }
                parentNode.Nodes.Add(node);
            }
        }

        private void LoadPresetsForVideoWall(VideoWallTreeRootNode parentNode)
        {
            // Uses the wall id stored by LoadPresets.
            VideoWall videoWall = StaticApp.App.VmoClient.ManagementServer.VideoWalls[_videoWallId];
            LoadPresets(parentNode, videoWall);
        }

        /// <summary>
        /// Takes the base node type, so presets can be added under a wall node or directly under
        /// the root.
        /// </summary>
        private void LoadPresets(VideoWallTreeNodeBase parentNode, VideoWall videoWall)
        {
            foreach (VideoWallPreset preset in videoWall.VideoWallPresets)
            {
                VideoWallPresetNode node = null;
                try
                {
                    node = new VideoWallPresetNode(preset.Id.ToString(), preset.Name);
                    Bitmap icon = GetImageListBitmap((int)IconDefinition.SmartWallPreset);
                    node.Tag = new VideoWallPresetInfoTree(preset, icon);
                    node.Override.NodeAppearance.Image = (node.Tag as VideoWallPresetInfoTree).RenderIcon(null);
                }
                catch
                {
                    if (node != null)
                    {
                        node.Dispose();
                        node = null;
                    }
                    throw;
                }
                parentNode.Nodes.Add(node);
            }
        }

        /// <summary>Used to refresh the tree from the database.</summary>
        public new void RefreshTree()
        {
            // Reloads with the stored parameters, so the same view is rebuilt and expanded
            // branches stay open.
            Load(_loadHierarchy, _videoWallId, _labelEdit);
        }

        /// <summary>This method is used to select in the tree the <see cref="VideoOS.Management.VmoClient.VideoWall"/>
        /// node related to <b>videoWall</b> parameter.</summary>
        /// <param name="videoWall">VideoWall to be shown as current selected node</param>
        /// <remarks>If <b>videoWall</b> is <b>null</b> then the top node is selected and it will be marked as modified.</remarks>
        public new void SelectVideoWallNode(VideoWall videoWall)
        {
            if (videoWall != null)
            {
                // Wall node keys are the wall id string, so the id locates the node.
                SelectNode(videoWall.Id.ToString());
            }
            else
            {
                SelectRootNode();   // Clear selection, marking 'modified'
            }
        }

        /// <summary>
        /// Select node for the given monitor
        /// </summary>
        /// <param name="monitor"><see cref="Monitor"/> object to select, or null to clear selection</param>
        public new void SelectMonitorNode(Monitor monitor)
        {
            if (monitor != null)
            {
                // Monitor node keys are the monitor id string, so the id locates the node.
                SelectNode(monitor.Id.ToString());
            }
            else
            {
                SelectRootNode();   // Clear selection, marking 'modified'
            }
        }

        /// <summary>Used to update the VideoWall's node when changed in the database.</summary>
        /// <remarks>VideoWall node appearance is updated (Name).</remarks>
        /// <param name="videoWall">VideoWall in database to update</param>
        public new void UpdateVideoWallNode(VideoWall videoWall)
        {
            if (videoWall == null)
                throw new ArgumentNullException(nameof(videoWall));

            // Only the node text changes. The tag and icon keep the objects set at load time.
            UpdateNodeText(videoWall.Id.ToString(), videoWall.Name);
        }

        /// <summary>Used to update the Monitors's node when changed in the database.</summary>
        /// <remarks>Monitor node appearance is updated (Name).</remarks>
        /// <param name="monitor">Monitor in database to update</param>
        public new void UpdateMonitorNode(Monitor monitor)
        {
            if (monitor == null)
                throw new ArgumentNullException(nameof(monitor));

            // Only the node text changes. The tag and icon keep the objects set at load time.
            UpdateNodeText(monitor.Id.ToString(), monitor.Name);
        }

        #region Component Designer generated code
/// <summary> 
/// Required method for Designer support - do not modify 
/// the contents of this method with the code editor.
/// </summary>
[ExcludeFromCodeCoverage()]
private void InitializeComponent() 
{
    ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
    SuspendLayout();
    // 
    // VideoWallTree
    // 
    ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
    ResumeLayout(false);
}
        
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion
    }

    #region VideoWallTreeNodeBase, VideoWallTreeRootNode, VideoWallNode, MonitorNode and VideoWallPresetNode classes
    /// <summary>
    /// Base class for the nodes
    /// </summary>
    public abstract class VideoWallTreeNodeBase : UltraTreeNode
    {
        /// <summary>
        /// Returns the <see cref="VmoObject"/> for the node, or null for <see cref="VideoWallTreeRootNode"/>.
        /// </summary>
        public abstract VmoObject VmoObject { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        public VideoWallTreeNodeBase(string key, string text)
            : base(key, text)
        {
        }
    }

    /// <summary>
    /// Tree node of root type
    /// </summary>
    public class VideoWallTreeRootNode : VideoWallTreeNodeBase
    {
        /// <summary>Returns null for <see cref="VideoWallTreeRootNode"/>.</summary>
        public override VmoObject VmoObject { [DebuggerStepThrough] get { return null; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public VideoWallTreeRootNode(string key, string text)
            : base(key, text)
        {
        }
    }

    /// <summary>
    /// Tree node of type VideoWall with a tag for <see cref="VideoWallInfoTree"/>
    /// </summary>
    public class VideoWallNode : VideoWallTreeNodeBase
    {
        /// <summary>Returns <see cref="VideoWall"/> from <see cref="VideoWallInfoTree"/>.</summary>
        public override VmoObject VmoObject { [DebuggerStepThrough] get { return Info.VideoWall; } }
        /// <summary><see cref="VideoWall"/> from <see cref="VideoWallInfoTree"/></summary>
        public VideoWall VideoWall { [DebuggerStepThrough] get { return Info.VideoWall; } }
        /// <summary><see cref="VideoWallInfoTree"/> Tag for node</summary>
        public VideoWallInfoTree Info { [DebuggerStepThrough] get { return Tag as VideoWallInfoTree; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Key (as normal <see cref="UltraTreeNode.Key"/>)</param>
        /// <param name="text">Text (as normal <see cref="UltraTreeNode.Text"/>)</param>
        public VideoWallNode(string key, string text)
            : base(key, text)
        {
        }
    }

    /// <summary>
    /// Tree node of type Monitor with a tag for <see cref="VideoWallMonitorInfoTree"/>
    /// </summary>
    public class MonitorNode : VideoWallTreeNodeBase
    {
        /// <summary>Returns <see cref="Monitor"/> from <see cref="VideoWallMonitorInfoTree"/>.</summary>
        public override VmoObject VmoObject { [DebuggerStepThrough] get { return Info.Monitor; } }
        /// <summary><see cref="Monitor"/> from <see cref="VideoWallMonitorInfoTree"/></summary>
        public Monitor Monitor { [DebuggerStepThrough] get { return Info.Monitor; } }
        /// <summary><see cref="VideoWallMonitorInfoTree"/> Tag for node</summary>
        public VideoWallMonitorInfoTree Info { [DebuggerStepThrough] get { return Tag as VideoWallMonitorInfoTree; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Key (as normal <see cref="UltraTreeNode.Key"/>)</param>
        /// <param name="text">Text (as normal <see cref="UltraTreeNode.Text"/>)</param>
        public MonitorNode(string key, string text)
            : base(key, text)
        {
        }
    }

    /// <summary>
    /// Tree node of type VideoWallPreset with a tag for <see cref="VideoWallPresetInfoTree"/>
    /// </summary>
    public class VideoWallPresetNode : VideoWallTreeNodeBase
    {
        /// <summary>Returns <see cref="VideoWallPreset"/> from <see cref="VideoWallPresetInfoTree"/>.</summary>
        public override VmoObject VmoObject { [DebuggerStepThrough] get { return Info.Preset; } }
        /// <summary><see cref="VideoWallPreset"/> from <see cref="VideoWallPresetInfoTree"/></summary>
        public VideoWallPreset Preset { [DebuggerStepThrough] get { return Info.Preset; } }
        /// <summary><see cref="VideoWallPresetInfoTree"/> Tag for node</summary>
        public VideoWallPresetInfoTree Info { [DebuggerStepThrough] get { return Tag as VideoWallPresetInfoTree; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">Key (as normal <see cref="UltraTreeNode.Key"/>)</param>
        /// <param name="text">Text (as normal <see cref="UltraTreeNode.Text"/>)</param>
        public VideoWallPresetNode(string key, string text)
            : base(key, text)
        {
        }
    }
    #endregion
}
