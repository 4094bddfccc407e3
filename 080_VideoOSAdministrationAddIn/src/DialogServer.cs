/*
 * Lets the user build a list of servers and hands it back as ids. The left ServerTree lists the
 * offline configuration's servers and groups, and the right treeSelected holds the picks. On load,
 * ids the caller put in SelectedSingleItems are resolved to nodes by GetServerObjectNode and
 * added. Later additions come through the Add button, double-click or drag-drop, which all copy
 * nodes with ConvertTagToNode and pass them to AddToSelectedTree. UpdateButtons recomputes the
 * enabled buttons after each change, and the add and remove helpers return early when their button
 * is disabled, so button state also gates the mouse paths. On OK, the ids of treeSelected's
 * top-level nodes replace SelectedSingleItems; Cancel leaves that property as it was.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Reactive.Disposables;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.VmoClient;
using Infragistics.Win.UltraWinTree;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// A dialog to pick a list of servers
	/// </summary>
	public class DialogServer : HelpForm
	{
		private PersistWindowState _windowState;
		/// <summary>
		/// Passed to treeGenericServer.Load when the form loads, together with the offline
		/// configuration manager.
		/// </summary>
		private ServerTreeSupportedServers _supportedServerTypes;
		/// <summary>
		/// The ids of the selected servers
		/// </summary>
		public IEnumerable<Guid> SelectedSingleItems { get; set; }
		/// <summary>
		/// Image list to use in the picker tree.
		/// </summary>
		public ImageList ImageList { get; set; }
		/// <summary>
		/// When true, server group nodes are skipped in AddToSelectedTree, and UpdateButtons also
		/// requires an empty treeSelected and exactly one source node before enabling Add.
		/// </summary>
		private bool _singleDeviceOnly;
		/// <summary>
		/// Read by OkToAddSelected: a selection that reaches a server group is addable only when
		/// this is true, except that the 'All servers' group is also addable when
		/// _supportAllServers is true.
		/// </summary>
		private bool _supportServerGroups;
		private bool _supportAllServers;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel pnlRight;
		private Infragistics.Win.Misc.UltraButton cmdOK;
		private Infragistics.Win.Misc.UltraButton cmdCancel;
		private Infragistics.Win.Misc.UltraLabel lblSelected;
		private Infragistics.Win.Misc.UltraButton cmdRemove;
		private Infragistics.Win.Misc.UltraButton cmdAdd;
		private Infragistics.Win.UltraWinTree.UltraTree treeSelected;
		private ServerTree treeGenericServer;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private Infragistics.Win.Misc.UltraLabel lblSources;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="supportedServerTypes">Supported server types</param>
		/// <param name="singleDeviceOnly">If true only one device in selection is allowed, typical used for single sources (video)</param>
		/// <param name="supportServerGroups">Support selection of server groups</param>
		/// <param name="supportAllServers">Support selection of the 'All serves' server group</param>
		public DialogServer(ServerTreeSupportedServers supportedServerTypes, bool singleDeviceOnly, bool supportServerGroups, bool supportAllServers)
		{
			_supportedServerTypes = supportedServerTypes;
			InitializeComponent();

			// Must follow InitializeComponent, which creates treeSelected. The ascending sort with
			// TreeSortComparer orders the picked nodes, and RefreshSort reapplies it after each
			// add or remove.
			treeSelected.Override.SortComparer = new TreeSortComparer();
			treeSelected.Override.Sort = SortType.Ascending;

			_windowState = new PersistWindowState(this, AdminSettings.LocalUserUISettingsFolder);

			_singleDeviceOnly = singleDeviceOnly;
			_supportServerGroups = supportServerGroups;
			_supportAllServers = supportAllServers;
		}

		private void DialogGenericServer_Load(object sender, System.EventArgs e)
		{
            Text = Forms.DialogGenericServers_Title;
			lblSources.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Forms.DialogGenericServersSelectTypeLabel, Forms.DialogGenericServersSources);
			// ImageList is read only here, at load, so it has to be set before the dialog is
			// shown; later changes to the property do not reach the tree.
			treeGenericServer.ImageList = ImageList;
			// Fills the source tree from the offline configuration manager, which is fetched
			// through HandledVmoAccess, and passes the server types given to the constructor.
			treeGenericServer.Load(Pickers.ServerPickerSources, HandledVmoAccess.Instance.VmoAccess(() => ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager).Result, _supportedServerTypes);

            var nodes = new List<UltraTreeNode>();
			//if some sources are selected (in one of the sources in the left picker), add them directly
			if (SelectedSingleItems != null)
			{
				// Ids that match no server are dropped without notice, because GetServerObjectNode
				// returns null for them.
				foreach (var id in SelectedSingleItems) {
					var node = GetServerObjectNode(id);
					if (node != null)
						nodes.Add(node);
				}
			}

			// selectAddedNodes is false, so preloaded nodes are added without highlighting.
			// AddToSelectedTree still returns early if cmdAdd is disabled at this moment.
			// UpdateButtons then sets all three buttons from the resulting trees.
			AddToSelectedTree(nodes, false);
			UpdateButtons();
		}

		/// <summary>
		/// Returns the 'All servers' group node only for the SourceGuid.AnySource id, and null
		/// otherwise; this is the last fallback of GetServerObjectNode.
		/// </summary>
		private static UltraTreeNode GetAllServerNode(Guid id)
		{
			if (id.Equals(SourceGuid.AnySource))
			{
				return ServerTree.BuildAllServerNode(new ServerGroupInfoTree(id, Pickers.ServerPickerAllServers));
			}
			return null;
		}

		/// <summary>
		/// Resolves one id by checking, in order, the management server, the recorders, the
		/// failover servers, the registered servers and finally the 'All servers' id. The first
		/// match wins and null means no match. Every call reads the configuration again through
		/// HandledVmoAccess.
		/// </summary>
		private static UltraTreeNode GetServerObjectNode(Guid id)
		{
			var mgmtId = HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer.Id).Result;
			// On a match, the management server node is built from a fresh read of both its id and
			// its name.
			if (mgmtId.Equals(id))
			{
				return ServerTree.BuildManagementServerNode(new ManagementServerInfoTree(HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer.Id).Result, HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer.Name).Result));
			}
			foreach (Recorder recorder in HandledVmoAccess.Instance.VmoAccess(() => ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.Recorders.Values).Result)
			{
				var recId = recorder.ID;
				if (recId.Equals(id))
				{
					return ServerTree.BuildRecorderServerNode(new RecorderInfoTree(recorder));
				}
			}
			foreach (FailoverServer failoverServer in ConfigurationLookupHelper.GetAllFailoverServers())
			{
				var failoverId = failoverServer.Id;
				if (failoverId.Equals(id))
				{
					return ServerTree.BuildFailoverServerNode(new FailoverServerInfoTree(failoverServer));
				}
			}
			foreach (RegisteredServer registeredServer in HandledVmoAccess.Instance.VmoAccess(() => ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.RegisteredServers).Result)
			{
				var regId = registeredServer.ID;
				if (regId.Equals(id))
				{
					return ServerTree.BuildRegisteredServerNode(new RegisteredServerInfoTree(registeredServer.ID, registeredServer.Name, registeredServer.Type));
				}
			}
			return GetAllServerNode(id);
		}

		#region Button events

		/// <summary>
		/// Copies each selected source node with ConvertTagToNode, so treeSelected gets new nodes
		/// and the source tree keeps its own. Tags that ConvertTagToNode does not handle give null
		/// and are skipped.
		/// </summary>
		private void cmdAdd_Click(object sender, System.EventArgs e)
		{
			//Collect the selected tag from the treeGenericServer and generate a tag for the selectedTree, then attach that tag to the selectedTree nodes
			var nodes = new List<UltraTreeNode>();
			foreach (UltraTreeNode node in treeGenericServer.SelectedNodes)
			{
				var newNode = ConvertTagToNode(node);
				if (newNode != null)
					nodes.Add(newNode);
			}

			//Add nodes to the selectedTree
			AddToSelectedTree(nodes, true);
		}

		private void cmdRemove_Click(object sender, System.EventArgs e)
		{
			RemoveFromSelectedTree(treeSelected.SelectedNodes);
		}

		/// <summary>
		/// Runs before the dialog closes with DialogResult.OK, which the designer code sets on
		/// cmdOK. Only top-level nodes are read, in their sorted display order, and tags of any
		/// other type are left out.
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			var guids = new List<Guid>();
			// Select all the actually selected nodes
			foreach (UltraTreeNode node in (treeSelected.Nodes))
			{
				if (node.Tag is RegisteredServerInfoTree registeredServer)
					guids.Add(registeredServer.Id);
				else if (node.Tag is ManagementServerInfoTree managementServer)
					guids.Add(managementServer.Id);
				else if (node.Tag is RecorderInfoTree recorder)
					guids.Add(recorder.Recorder.ID);
				else if (node.Tag is FailoverServerInfoTree failoverServer)
					guids.Add(failoverServer.FailoverServer.Id);
				else if (node.Tag is ServerGroupInfoTree serverGroup)
					guids.Add(serverGroup.Id);
			}
			SelectedSingleItems = guids;
		}

		#endregion

		#region Trees common events

        /// <summary>
        /// Any selection change in the source tree can change whether Add is allowed.
        /// </summary>
        private void treeCommon_AfterSelect(object sender, SelectEventArgs e)
        {
			UpdateButtons();
		}

        /// <summary>
        /// Builds a fresh node for treeSelected from a source node's tag, using the ServerTree
        /// builder for the tag's type. Every ServerGroupInfoTree goes through BuildAllServerNode.
        /// Any other tag gives null.
        /// </summary>
        private static UltraTreeNode ConvertTagToNode(UltraTreeNode node)
        {
			if (node.Tag is RegisteredServerInfoTree regInfoTree)
			{
				return ServerTree.BuildRegisteredServerNode(regInfoTree);
			}
            if (node.Tag is ManagementServerInfoTree mgmtSrvInfoTree)
            {
                return ServerTree.BuildManagementServerNode(mgmtSrvInfoTree);
            }
            if (node.Tag is RecorderInfoTree recorderInfoTree)
            {
                return ServerTree.BuildRecorderServerNode(recorderInfoTree);
            }
            if (node.Tag is FailoverServerInfoTree failoverInfoTree)
            {
                return ServerTree.BuildFailoverServerNode(failoverInfoTree);
            }
            if (node.Tag is ServerGroupInfoTree srvGrpInfoTree)
            {
                return ServerTree.BuildAllServerNode(srvGrpInfoTree);
            }

			return null;
        }

		/// <summary>
		/// Common treeview double click event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeCommon_DoubleClick(object sender, System.EventArgs e)
		{
			// Only a double-click on a node that is already selected adds anything. What is added
			// is the whole selection of treeGenericServer, not only the clicked node.
			var tree = sender as UltraTree;
            if (e is MouseEventArgs args && tree != null)
            {
                var node = tree.GetNodeFromPoint(args.Location);
                if (node != null && tree.SelectedNodes.Contains(node))
                {
                    // Add the nodes selected in the 'all servers' treeview to the selected treeview
                    var newNodes = new List<UltraTreeNode>();
                    foreach (UltraTreeNode selectedNode in treeGenericServer.SelectedNodes)
                    {
                        var newNode = ConvertTagToNode(selectedNode);
                        if (newNode != null)
                            newNodes.Add(newNode);
                    }

                    AddToSelectedTree(newNodes, true);
                }
            }
		}

		/// <summary>
		/// Common treeview drag start event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeCommon_SelectionDragStart(object sender, System.EventArgs e)
		{
			// Offers the selection as a copy; treeSelected_DragEnter accepts it only when
			// OkToAddSelected holds for the dragged nodes.
			var tree = sender as UltraTree;
			if (tree != null)
				tree.DoDragDrop(tree.SelectedNodes, DragDropEffects.Copy);
		}
		/// <summary>
		/// Common treeview drag enter event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeCommon_DragEnter(object sender, DragEventArgs e)
		{
			// Accepts nodes dragged back from treeSelected, which starts its drags as a move.
			if (e.Data.GetDataPresent(typeof(SelectedNodesCollection)))
				e.Effect = DragDropEffects.Move;
			else
				e.Effect = DragDropEffects.None;
		}
		
		/// <summary>
		/// Common treeview drag drop event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeCommon_DragDrop(object sender, DragEventArgs e)
		{
			var nodes = (SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection));
			// The dropped nodes are taken out of treeSelected.
			RemoveFromSelectedTree(nodes);
		}
		
		#endregion

		#region SelectedTree helpers
		/// <summary>
		/// Remove the nodes from the selectedTree.
		/// </summary>
		/// <param name="nodes"></param>
		private void RemoveFromSelectedTree(SelectedNodesCollection nodes)
		{
			// The guard looks at treeSelected's own selection, so when nothing is highlighted
			// there the call removes nothing.
			if (!cmdRemove.Enabled)
				return;
			treeSelected.BeginUpdate();

			// The nodes are first copied into a list, so the removal loop does not enumerate a
			// collection that the removals themselves change.
			var selectedNodes = new List<UltraTreeNode>();
			foreach (UltraTreeNode node in nodes)
			{
				selectedNodes.Add(node);
			}
			foreach (var node in selectedNodes)
			{
				treeSelected.Nodes.Remove(node);
			}
			treeSelected.EndUpdate();
			// Reapplies the ascending sort set in the constructor, then repaints and recomputes
			// the buttons.
			treeSelected.RefreshSort();
			treeSelected.Update();
			UpdateButtons();
		}


		/// <summary>
		/// Add nodes to the selectedTree.
		/// </summary>
		/// <param name="nodes">The nodes to add</param>
		/// <param name="selectAddedNodes">Select the added nodes in the selectedTree</param>
		private void AddToSelectedTree(IEnumerable<UltraTreeNode> nodes, bool selectAddedNodes)
		{
			// Every add path, including the initial load, depends on the button state from the
			// last UpdateButtons call.
			if (!cmdAdd.Enabled)
				return; //All nodes are already added

			var selectAfterAdd = new List<UltraTreeNode>();

			treeSelected.BeginUpdate();
			foreach (var node in nodes)
			{
				//Don't add server groups if only supporting one device
				if (_singleDeviceOnly && node.Tag is ServerGroupInfoTree)
					continue;

				bool addedNode = true;
				// The duplicate check compares ids from GetId, which throws for any tag type it
				// does not handle. Every top-level node is scanned for each incoming node, so
				// adding 3 nodes to a tree of 100 costs up to 300 comparisons.
				foreach (UltraTreeNode alreadyAdded in treeSelected.Nodes)
				{
					if (GetId(alreadyAdded.Tag).Equals(GetId(node.Tag)))
					{
						//Node is already added, don't add it again.
						addedNode = false;
						// A duplicate is not added again, but its existing node is still
						// highlighted along with the new ones.
						selectAfterAdd.Add(alreadyAdded);
						break;
					}
				}
				if (addedNode)
				{
					treeSelected.Nodes.Add(node);
					selectAfterAdd.Add(node);
				}
			}
			//If amount of selected nodes are large, select none so we don't overwork the selectedTree, it will be so slow it is almost unusable
			const int maxSelectedNodesToShow = 600;
			// Example: adding 700 nodes with selectAddedNodes true leaves selectAfterAdd above
			// 600. The list is cleared and nothing is highlighted, though all 700 nodes are still
			// added.
			if (!selectAddedNodes || selectAfterAdd.Count > maxSelectedNodesToShow)
				selectAfterAdd.Clear();
			// treeSelected_AfterSelect skips UpdateButtons while this is false, so selecting a
			// large range does not recompute the buttons once per node. UpdateButtons runs once at
			// the end instead.
			_shouldProcessSelectionEvents = false;
			treeSelected.SelectedNodes.AddRange(selectAfterAdd, true);
			_shouldProcessSelectionEvents = true;

			treeSelected.EndUpdate();
			treeSelected.RefreshSort();
			treeSelected.Update();
			UpdateButtons();
		}
		#endregion

		#region SelectedTree events

		/// <summary>
		/// AfterSelect, update buttons if this selection is a user selection, this event is fired when the highlight is removed etc.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeSelected_AfterSelect(object sender, SelectEventArgs e)
		{
            if (_shouldProcessSelectionEvents)
                UpdateButtons();
		}

		/// <summary>
		/// Set to false only around the programmatic AddRange in AddToSelectedTree.
		/// </summary>
		private bool _shouldProcessSelectionEvents = true;

		/// <summary>
		/// Drag and drop support, start a drag operation on the selected tree
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeSelected_SelectionDragStart(object sender, System.EventArgs e)
		{
			// Offers the selection as a move; the source tree's DragEnter accepts it and its
			// DragDrop removes the nodes.
			treeSelected.DoDragDrop(treeSelected.SelectedNodes, DragDropEffects.Move);
		}

		/// <summary>
		/// Drag and drop support, check if the item can be dropped
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeSelected_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(SelectedNodesCollection)))
			{
				// Applies the same rule as the Add button's first condition, without the
				// single-device checks. AddToSelectedTree still enforces those checks through
				// cmdAdd.Enabled.
				if (OkToAddSelected((SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection))))
					e.Effect = DragDropEffects.Copy;
				else
					e.Effect = DragDropEffects.None;
			}
			else
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Drag and drop support, the item is dropped at this point, add the selection to the selectedTree
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeSelected_DragDrop(object sender, DragEventArgs e)
		{
			// Copies the dropped nodes the same way the Add button does, and adds them with
			// highlighting.
			var nodes = (SelectedNodesCollection)e.Data.GetData(typeof(SelectedNodesCollection));
			var newNodes = new List<UltraTreeNode>();
			foreach (UltraTreeNode node in nodes)
			{
				UltraTreeNode newNode = ConvertTagToNode(node);
				if (newNode != null)
					newNodes.Add(newNode);
			}
			AddToSelectedTree(newNodes, true);
		}

		
		/// <summary>
		/// Remove from selectedTree
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeSelected_DoubleClick(object sender, System.EventArgs e)
		{
			// As in the source tree, only a double-click on an already selected node acts, and
			// then every selected node is removed.
			var args = e as MouseEventArgs;
			if (sender == treeSelected && args != null)
			{
				var node = treeSelected.GetNodeFromPoint(args.Location);
				if (node != null && treeSelected.SelectedNodes.Contains(node))
				{  
					RemoveFromSelectedTree(treeSelected.SelectedNodes);
				}
			}
		}

		/// <summary>
		/// Enter and Leave switch the selection colors between the system highlight colors and the
		/// muted colors that the designer code sets as the starting look.
		/// </summary>
		private void treeSelected_Enter(object sender, EventArgs e)
		{
			SetSelectedColorActivated();
		}

		private void treeSelected_Leave(object sender, EventArgs e)
		{
			SetSelectedColorDeActivated();
		}

		#endregion

		/// <summary>
		/// Maps a tag to its server or group id for the duplicate check. The first matching case
		/// wins, and any other tag throws InvalidArgumentException.
		/// </summary>
		private static Guid GetId(object tag)
		{
            switch (tag)
            {
                case RegisteredServerInfoTree regInfoTree:
                    return regInfoTree.Id;
                case ManagementServerInfoTree mgmtSrvInfoTree:
                    return mgmtSrvInfoTree.Id;
                case RecorderInfoTree recorderInfoTree:
                    return recorderInfoTree.Recorder.ID;
                case FailoverServerInfoTree failoverServerInfoTree:
                    return failoverServerInfoTree.FailoverServer.Id;
                case ServerGroupInfoTree serverGroupInfoTree:
                    return serverGroupInfoTree.Id;
                default:
                    throw new InvalidArgumentException("Not supported server info, failed to lookup id");
            }
        }

		#region SelectedTree selected color helpers
		private void SetSelectedColorActivated()
		{
			treeSelected.BeginUpdate();
			treeSelected.Override.SelectedNodeAppearance.BackColor = Color.FromKnownColor(KnownColor.Highlight);
			treeSelected.Override.SelectedNodeAppearance.ForeColor = Color.FromKnownColor(KnownColor.HighlightText);
			treeSelected.EndUpdate();
			treeSelected.Refresh();
		}
		private void SetSelectedColorDeActivated()
		{
			treeSelected.BeginUpdate();
			treeSelected.Override.SelectedNodeAppearance.BackColor = Color.FromKnownColor(KnownColor.InactiveBorder);
			treeSelected.Override.SelectedNodeAppearance.ForeColor = Color.FromKnownColor(KnownColor.WindowText);
			treeSelected.EndUpdate();
			treeSelected.Refresh();
		}
		#endregion

		#region Button helpers

		/// <summary>
		/// Called after each change to either tree and after the initial load.
		/// </summary>
		private void UpdateButtons()
		{
			//Update add button
			bool okToAddSelected = OkToAddSelected(treeGenericServer.SelectedNodes);
			// In single-device mode Add is only possible while treeSelected is empty and a single
			// source node is selected, so at most one server can be picked through the guarded add path.
			cmdAdd.Enabled = okToAddSelected && (!_singleDeviceOnly || (_singleDeviceOnly && treeSelected.Nodes.Count == 0 && treeGenericServer.SelectedNodes.Count == 1));

			//Update remove button
			cmdRemove.Enabled = treeSelected.SelectedNodes.Count > 0;

			//Update OK button
			cmdOK.Enabled = treeSelected.Nodes.Count > 0;
		}

		/// <summary>
		/// A null or empty selection gives false. Server nodes are passed over, and any other tag
		/// gives false. The first server group decides the result at once, so nodes after it are
		/// not checked. Example: with group support off and _supportAllServers true, [recorder,
		/// 'All servers'] returns true, while [recorder, other group] returns false.
		/// </summary>
		private bool OkToAddSelected(SelectedNodesCollection nodes)
		{
			if (nodes == null || nodes.Count == 0)
				return false;
			foreach (UltraTreeNode node in nodes)
			{
				if (node.Tag is ServerGroupInfoTree serverGroup)
				{
					if (IsAllServerGroup(serverGroup) && _supportAllServers)
						return true;
					return _supportServerGroups;
				}
                if (node.Tag is ManagementServerInfoTree ||
                    node.Tag is RecorderInfoTree ||
                    node.Tag is RegisteredServerInfoTree ||
                    node.Tag is FailoverServerInfoTree)
                    continue;
                return false;
			}
            return true;
		}

        /// <summary>
        /// Checks if the specified server group is the 'All servers' server group.
        /// </summary>
        /// <param name="serverGroup">Server group to check</param>
        /// <returns>True if server group is the 'All servers' server group</returns>
        private static bool IsAllServerGroup(ServerGroupInfoTree serverGroup)
        {
            // Compares against SourceGuid.AnySource, the same id that GetAllServerNode matches.
            return serverGroup.Id == SourceGuid.AnySource;
        }

		#endregion

		#region Dispose and windows forms code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer-created components are disposed only when called from Dispose(), not from a
			// finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogServer));
            var appearance2 = new Infragistics.Win.Appearance();
            var appearance3 = new Infragistics.Win.Appearance();
            var selectedTreeoverride = new Infragistics.Win.UltraWinTree.Override();
            var appearance4 = new Infragistics.Win.Appearance();
            var genericServertreeoverride = new Infragistics.Win.UltraWinTree.Override();
            var appearance1 = new Infragistics.Win.Appearance();
            var sortComparer = new VideoOS.Administration.Controls.TreeSortComparer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lblSources = new Infragistics.Win.Misc.UltraLabel();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.lblSelected = new Infragistics.Win.Misc.UltraLabel();
            this.cmdRemove = new Infragistics.Win.Misc.UltraButton();
            this.cmdAdd = new Infragistics.Win.Misc.UltraButton();
            this.treeSelected = new Infragistics.Win.UltraWinTree.UltraTree();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.treeGenericServer = new VideoOS.Administration.Controls.ServerTree();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeSelected)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeGenericServer)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lblSources);
            this.splitContainer1.Panel1.Controls.Add(this.treeGenericServer);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pnlRight);
            // 
            // lblSources
            // 
            resources.ApplyResources(this.lblSources, "lblSources");
            this.lblSources.Name = "lblSources";
            // 
            // pnlRight
            // 
            this.pnlRight.BackColor = System.Drawing.SystemColors.Control;
            this.pnlRight.Controls.Add(this.lblSelected);
            this.pnlRight.Controls.Add(this.cmdRemove);
            this.pnlRight.Controls.Add(this.cmdAdd);
            this.pnlRight.Controls.Add(this.treeSelected);
            resources.ApplyResources(this.pnlRight, "pnlRight");
            this.pnlRight.Name = "pnlRight";
            // 
            // lblSelected
            // 
            resources.ApplyResources(this.lblSelected, "lblSelected");
            this.lblSelected.Name = "lblSelected";
            // 
            // cmdRemove
            // 
            resources.ApplyResources(this.cmdRemove, "cmdRemove");
            appearance2.Image = resources.GetObject("appearance2.Image");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            this.cmdRemove.Appearance = appearance2;
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // cmdAdd
            // 
            resources.ApplyResources(this.cmdAdd, "cmdAdd");
            appearance3.Image = resources.GetObject("appearance3.Image");
            appearance3.ImageHAlign = Infragistics.Win.HAlign.Right;
            resources.ApplyResources(appearance3, "appearance3");
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            appearance3.ForceApplyResources = "FontData|";
            this.cmdAdd.Appearance = appearance3;
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // treeSelected
            // 
            this.treeSelected.AllowDrop = true;
            resources.ApplyResources(this.treeSelected, "treeSelected");
            this.treeSelected.HideSelection = false;
            this.treeSelected.Name = "treeSelected";
            appearance4.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance4.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            resources.ApplyResources(appearance4, "appearance4");
            appearance4.ForceApplyResources = "FontData|";
            selectedTreeoverride.SelectedNodeAppearance = appearance4;
            selectedTreeoverride.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            this.treeSelected.Override = selectedTreeoverride;
            this.treeSelected.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeSelected.ShowRootLines = false;
            this.treeSelected.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeSelected_AfterSelect);
            this.treeSelected.SelectionDragStart += new System.EventHandler(this.treeSelected_SelectionDragStart);
            this.treeSelected.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeSelected_DragDrop);
            this.treeSelected.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeSelected_DragEnter);
            this.treeSelected.DoubleClick += new System.EventHandler(this.treeSelected_DoubleClick);
            this.treeSelected.Enter += new System.EventHandler(this.treeSelected_Enter);
            this.treeSelected.Leave += new System.EventHandler(this.treeSelected_Leave);
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            // 
            // treeGenericServer
            // 
            this.treeGenericServer.AllowDrop = true;
            resources.ApplyResources(this.treeGenericServer, "treeGenericServer");
            this.treeGenericServer.FullRowSelect = true;
            this.treeGenericServer.HideSelection = false;
            this.treeGenericServer.Name = "treeGenericServer";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            genericServertreeoverride.SelectedNodeAppearance = appearance1;
            genericServertreeoverride.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            genericServertreeoverride.Sort = Infragistics.Win.UltraWinTree.SortType.None;
            genericServertreeoverride.SortComparer = sortComparer;
            this.treeGenericServer.Override = genericServertreeoverride;
            this.treeGenericServer.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeGenericServer.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeCommon_AfterSelect);
            this.treeGenericServer.SelectionDragStart += new System.EventHandler(this.treeCommon_SelectionDragStart);
            this.treeGenericServer.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeCommon_DragDrop);
            this.treeGenericServer.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeCommon_DragEnter);
            this.treeGenericServer.DoubleClick += new System.EventHandler(this.treeCommon_DoubleClick);
            // 
            // DialogServer
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogServer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogGenericServer_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnlRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeSelected)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeGenericServer)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
	}
}
