/*
 * Keeps plug-in branches inside an existing configuration TreeView in step with serverData.
 * MakePlugInTree adds one top-level node per top-level plug-in type and records it in
 * plugInNodeTable. UpdatePlugInTree then reconciles the item nodes under those type nodes, and the
 * children of each item, against serverData.plugInItems by removing, renaming and adding nodes.
 * Each node carries a TagInfo holding an ItemID and an optional context menu. The menu handlers
 * act on sharedGUIdata.treeNodeUnderMouse, opening a configuration form or sending save, delete,
 * enable or disable requests through serverData.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using VideoOS.Central.ClientControl.Panels;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Controls.General;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Resources;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;

using VideoOS.Central.PlugIn;
using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.ClientControl.Panels
{
	public class PlugInTree : UserControl
	{
		ServerData serverData;
		SharedGUIdata sharedGUIdata;

		/// <summary>
		/// Maps a plug-in type to its top-level TreeNode. MakePlugInTree checks it to avoid
		/// duplicate type nodes, UpdatePlugInTree walks its values, and RemovePlugInTree replaces
		/// it.
		/// </summary>
		System.Collections.Hashtable plugInNodeTable = new System.Collections.Hashtable ();

		private System.Windows.Forms.TreeView cfgTree;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem20;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem menuItem22;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.ContextMenu contextMenuPlugInTop;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.ContextMenu contextMenuPlugIn;

		/// <summary>
		/// cfgTree is the caller's tree, and the control adds itself to that tree's Controls before
		/// InitializeComponent creates the context menus.
		/// </summary>
		public PlugInTree(EnvContainer env, System.Windows.Forms.TreeView treeView)
		{
			serverData = env.serverData;
			sharedGUIdata = env.sharedGUIdata;
			cfgTree = treeView;
			this.Visible = false;
			treeView.Controls.Add (this);// Invisible - but searchable

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PlugInTree));
			this.contextMenuPlugInTop = new System.Windows.Forms.ContextMenu();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.contextMenuPlugIn = new System.Windows.Forms.ContextMenu();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuItem22 = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			// 
			// contextMenuPlugInTop
			// 
			this.contextMenuPlugInTop.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItem13});
			this.contextMenuPlugInTop.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuPlugInTop.RightToLeft")));
			// 
			// menuItem13
			// 
			this.menuItem13.Enabled = ((bool)(resources.GetObject("menuItem13.Enabled")));
			this.menuItem13.Index = 0;
			this.menuItem13.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem13.Shortcut")));
			this.menuItem13.ShowShortcut = ((bool)(resources.GetObject("menuItem13.ShowShortcut")));
			this.menuItem13.Text = resources.GetString("menuItem13.Text");
			this.menuItem13.Visible = ((bool)(resources.GetObject("menuItem13.Visible")));
			this.menuItem13.Click += new System.EventHandler(this.PlugInServerNew);
			// 
			// contextMenuPlugIn
			// 
			this.contextMenuPlugIn.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							   this.menuItem1,
																							   this.menuItem20,
																							   this.menuItem22,
																							   this.menuItem21,
																							   this.menuItem23});
			this.contextMenuPlugIn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenuPlugIn.RightToLeft")));
			// 
			// menuItem20
			// 
			this.menuItem20.Enabled = ((bool)(resources.GetObject("menuItem20.Enabled")));
			this.menuItem20.Index = 1;
			this.menuItem20.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem20.Shortcut")));
			this.menuItem20.ShowShortcut = ((bool)(resources.GetObject("menuItem20.ShowShortcut")));
			this.menuItem20.Text = resources.GetString("menuItem20.Text");
			this.menuItem20.Visible = ((bool)(resources.GetObject("menuItem20.Visible")));
			this.menuItem20.Click += new System.EventHandler(this.PlugInServerDelete);
			// 
			// menuItem22
			// 
			this.menuItem22.Enabled = ((bool)(resources.GetObject("menuItem22.Enabled")));
			this.menuItem22.Index = 2;
			this.menuItem22.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem22.Shortcut")));
			this.menuItem22.ShowShortcut = ((bool)(resources.GetObject("menuItem22.ShowShortcut")));
			this.menuItem22.Text = resources.GetString("menuItem22.Text");
			this.menuItem22.Visible = ((bool)(resources.GetObject("menuItem22.Visible")));
			// 
			// menuItem21
			// 
			this.menuItem21.Enabled = ((bool)(resources.GetObject("menuItem21.Enabled")));
			this.menuItem21.Index = 3;
			this.menuItem21.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem21.Shortcut")));
			this.menuItem21.ShowShortcut = ((bool)(resources.GetObject("menuItem21.ShowShortcut")));
			this.menuItem21.Text = resources.GetString("menuItem21.Text");
			this.menuItem21.Visible = ((bool)(resources.GetObject("menuItem21.Visible")));
			this.menuItem21.Click += new System.EventHandler(this.PlugInServerEnable);
			// 
			// menuItem23
			// 
			this.menuItem23.Enabled = ((bool)(resources.GetObject("menuItem23.Enabled")));
			this.menuItem23.Index = 4;
			this.menuItem23.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem23.Shortcut")));
			this.menuItem23.ShowShortcut = ((bool)(resources.GetObject("menuItem23.ShowShortcut")));
			this.menuItem23.Text = resources.GetString("menuItem23.Text");
			this.menuItem23.Visible = ((bool)(resources.GetObject("menuItem23.Visible")));
			this.menuItem23.Click += new System.EventHandler(this.PlugInServerDisable);
			// 
			// menuItem1
			// 
			this.menuItem1.Enabled = ((bool)(resources.GetObject("menuItem1.Enabled")));
			this.menuItem1.Index = 0;
			this.menuItem1.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem1.Shortcut")));
			this.menuItem1.ShowShortcut = ((bool)(resources.GetObject("menuItem1.ShowShortcut")));
			this.menuItem1.Text = resources.GetString("menuItem1.Text");
			this.menuItem1.Visible = ((bool)(resources.GetObject("menuItem1.Visible")));
			this.menuItem1.Click += new System.EventHandler(this.PlugInServerEdit);
			// 
			// PlugInTree
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "PlugInTree";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
		}
		#endregion

		#region public methods
		public void MakePlugInTree()
		{
			// Off the UI thread the call re-posts itself with BeginInvoke and returns at once, so
			// the tree changes later and asynchronously.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new VoidFunctionDelegate(this.MakePlugInTree));
				return;
			}

			if (serverData.plugInTypes != null && serverData.plugInTypes.Count > 0)
			{
				// The top-level menu is attached only for users allowed "config"; other users get
				// nodes with no context menu.
				ContextMenu cm = serverData.isAllowed ("config", null) ? contextMenuPlugInTop : null;

				// Create PlugIn if not already done (might happen before the initial configuration load)
				foreach (PlugInItemTypeDefinition plugInTypeDef in serverData.plugInTypes)
				{
					// A type gets a node only if it is top-level, has an icon index, and is not
					// already in the table. Hashtable lookups of missing keys return null, so
					// repeated calls add only newly seen types.
					if (plugInTypeDef.TopLevel && sharedGUIdata.PlugInTypeToAllIconIX != null && sharedGUIdata.PlugInTypeToAllIconIX[plugInTypeDef.Type] != null && plugInNodeTable[plugInTypeDef.Type] == null)
					{
						int imageIx = (int)sharedGUIdata.PlugInTypeToAllIconIX[plugInTypeDef.Type];

						System.Windows.Forms.TreeNode plugInNode = cfgTree.Nodes.Add (plugInTypeDef.Name);
						plugInNode.ImageIndex = imageIx;
						plugInNode.SelectedImageIndex = imageIx;
						// The tag ID is the type's string form, which UpdatePlugInTree later
						// matches against each item's PlugInType.ToString().
						plugInNode.Tag = new TagInfo(new ItemID(ItemType.plugin, plugInTypeDef.Type.ToString()), cm);
						plugInNodeTable.Add (plugInTypeDef.Type, plugInNode);
					}
				}
			}
		}

		/// <summary>
		/// Update the tree with server changes.
		/// </summary>
		public void UpdatePlugInTree()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new VoidFunctionDelegate(this.UpdatePlugInTree));
				return;
			}

			// First pass: item nodes under every type node are checked against the server items,
			// and those with no match are collected here.
			System.Collections.ArrayList removedNodes = new System.Collections.ArrayList ();
			foreach (System.Windows.Forms.TreeNode plugInNode in plugInNodeTable.Values)
			{
				foreach (System.Windows.Forms.TreeNode tn in plugInNode.Nodes)
				{
					PlugInItem serverItem = null;
					foreach (PlugInItem item in serverData.plugInItems.Values)
					{
						TagInfo ti = (TagInfo)tn.Tag;
						// A match needs both the same Guid and "view" permission, so an item the
						// user may no longer view is dropped just like a deleted one.
						if (ti.itemID.ID == item.Guid.ToString() && serverData.isAllowed ("view", ti.itemID.ID))
						{
							serverItem = item;
							break;
						}
					}
					if (serverItem == null)
					{
						removedNodes.Add (tn);
					}
					else
						// Update name - in case it has been modified by others
						if (tn.Text != serverItem.Name)
							tn.Text = tn.Name = serverItem.Name;
				}
			}
			// Remove nodes after iteration of collection
			foreach (System.Windows.Forms.TreeNode tn in removedNodes)
			{
				tn.Remove ();
				plugInNodeTable.Remove(tn);
			}

			// Second pass: each server item is placed under the type node whose tag ID equals its
			// PlugInType string. If no type node matches, for example because the type is not
			// top-level or has no icon, the item is not shown.
			var PlugInConfigs = serverData.plugInItems;

			{
				var aList = PlugInConfigs.Values;
				if (aList.Count > 0)
				{
					// Update existing plug-in configurations - and add new ones
					foreach (PlugInItem serverPlugInItem in aList)
					{
						foreach (System.Windows.Forms.TreeNode plugInNode in plugInNodeTable.Values)
						{
							TagInfo ti = (TagInfo)plugInNode.Tag;
							if (ti.itemID.ID == serverPlugInItem.PlugInType.ToString())
							{
								// Server node
								// Does it already exists?
								System.Windows.Forms.TreeNode snode = null;
								foreach (System.Windows.Forms.TreeNode tn in plugInNode.Nodes)
								{
									TagInfo tt = (TagInfo)tn.Tag;
									if (tt.itemID.ID == serverPlugInItem.Guid.ToString())
									{
										snode = tn;
										break;
									}
								}
								// An existing item node only has its children reconciled; a
								// missing one is created together with its children.
								if (snode != null)
									// Update existing
									UpdatePlugInTreeServer (snode, serverPlugInItem);
								else
									// Add new
									AddPlugInTreeServer (plugInNode, serverPlugInItem);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Despite the parameter name, plugInNode here is an item node. View-allowed children
		/// matching a node's Guid are renamed and recorded in updatedList, unmatched nodes are
		/// removed, and view-allowed children not in updatedList are added.
		/// </summary>
		private void UpdatePlugInTreeServer (System.Windows.Forms.TreeNode plugInNode, PlugInItem serverItem)
		{
			// Update existing
			var removeList = new System.Collections.Generic.List<System.Windows.Forms.TreeNode> ();
			var updatedList = new System.Collections.Generic.List<PlugInItem> ();
			foreach (System.Windows.Forms.TreeNode node in plugInNode.Nodes)
			{
				TagInfo ti = (TagInfo)node.Tag;
				string guid = ti.itemID.ID;

				PlugInItem existing = null;
				foreach (PlugInItem ni in serverItem.Children.Values)
				{
					if (serverData.isAllowed ("view", ni.Id))
					{
						Guid cg = ni.Guid;
						if (cg.ToString () == guid)
						{
							existing = ni;
							updatedList.Add (existing);
							break;
						}
					}
				}
				if (existing != null)
				{
					// Update name - in case it has been modified by others
					if (node.Text != existing.Name)
						node.Text = node.Name = existing.Name;
				}
				else
					// Child no longer exists - remove
					removeList.Add (node);
			}
			// Remove nodes after iteration of collection
			foreach (System.Windows.Forms.TreeNode node in removeList)
			{
				node.Remove ();
			}
			// Add new nodes
			foreach (PlugInItem ni in serverItem.Children.Values)
			{
				// The updatedList.Contains check is by reference, so it relies on Children.Values
				// returning the same objects in both loops.
				if (serverData.isAllowed ("view", ni.Id) && ! updatedList.Contains (ni))
				{
					// New node
					System.Windows.Forms.TreeNode tn = plugInNode.Nodes.Add (ni.Name);
					// Unboxing a null lookup for an unknown type throws and is caught, which
					// leaves the default index 1.
					int imgIx = 1;
					try
					{
						imgIx = (int)sharedGUIdata.PlugInTypeToAllIconIX[ni.PlugInType];
					}
					catch (Exception)
					{
					}
					tn.ImageIndex = imgIx;
					tn.SelectedImageIndex = imgIx;
					tn.Tag = new TagInfo(new ItemID(ItemType.plugin, ni.Guid.ToString()), null);
				}
			}
		}

		//----------------------------------------
		private System.Windows.Forms.TreeNode AddPlugInTreeServer (System.Windows.Forms.TreeNode tn, PlugInItem serverItem)
		{
			// Adds the item node under the given type node, with the item menu only for "config"
			// users. It then adds one level of view-allowed children, which get no menu.
			System.Windows.Forms.TreeNode result = tn.Nodes.Add (serverItem.Name);
			int imgIx = 1;
			try
			{
				imgIx = (int)sharedGUIdata.PlugInTypeToAllIconIX[serverItem.PlugInType];
			}
			catch (Exception)
			{
			}
			ContextMenu cm = serverData.isAllowed ("config", null) ? contextMenuPlugIn : null;
			result.ImageIndex = imgIx;
			result.SelectedImageIndex = imgIx;
			result.Tag = new TagInfo(new ItemID(ItemType.plugin, serverItem.Guid.ToString ()), cm);

			// Only top-level has children
			foreach (PlugInItem ni in serverItem.Children.Values)
			{
				if (serverData.isAllowed ("view", ni.Id))
				{
					System.Windows.Forms.TreeNode childResult = result.Nodes.Add (ni.Name);
					imgIx = 1;
					try
					{
						imgIx = (int)sharedGUIdata.PlugInTypeToAllIconIX[ni.PlugInType];
					}
					catch (Exception)
					{
					}
					childResult.ImageIndex = imgIx;
					childResult.SelectedImageIndex = imgIx;
					childResult.Tag = new TagInfo(new ItemID(ItemType.plugin, ni.Guid.ToString()), null);
				}
			}
			return result;
		}

		/// <summary>
		/// Removes only the type nodes, with their subtrees, from cfgTree. Clearing the table lets
		/// the next MakePlugInTree rebuild them.
		/// </summary>
		internal void RemovePlugInTree()
		{
			foreach (System.Windows.Forms.TreeNode node in plugInNodeTable.Values)
			{
				cfgTree.Nodes.Remove (node);
			}
			plugInNodeTable = new System.Collections.Hashtable ();
		}
		#endregion

		//----------------------------------
		private void PlugInServerNew (object sender, System.EventArgs e)
		{
			// Here the tag ID is a type string, from the top-level menu. It serves both as the key
			// for the type's option table and as the Guid of the new configuration, whose second
			// Guid is empty.
			TagInfo ti = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
			string guid = ti.itemID.ID;
			if (guid != null && !guid.Equals ("") && ti.itemID.TypeOfID == ItemType.plugin && serverData.plugInTypes != null)
			{
				System.Collections.Hashtable options = (System.Collections.Hashtable)serverData.getObject(ti.itemID.ID, typeof(PlugInItemTypeDefinition));
				PlugInServerConfiguration config = new PlugInServerConfiguration (new Guid (guid), Guid.Empty, new System.Collections.ArrayList (options.Values));
				PlugInConfigForm form = new PlugInConfigForm(config, sharedGUIdata.treeNodeUnderMouse.Text);
				// The configuration is sent to the server only when the form closes with OK.
				if (form.ShowDialog() == DialogResult.OK)
				{
					serverData.saveObject (ti.itemID.ID, typeof (PlugInServerConfiguration), form.ServerConfiguration);
				}
			}
		}

		private void PlugInServerEdit (object sender, System.EventArgs e)
		{
			if (sharedGUIdata.treeNodeUnderMouse == null)
			{
				return;
			}
			try
			{
				TagInfo ti = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
				string guid = ti.itemID.ID;
				if (guid != null && !guid.Equals ("") &&
					ti.itemID.TypeOfID == ItemType.plugin)
				{
					//----------------------
					PlugInServerConfiguration config = (PlugInServerConfiguration)serverData.getObject(ti.itemID.ID.ToString(), typeof(PlugInServerConfiguration));
					PlugInConfigForm form = new PlugInConfigForm(config, sharedGUIdata.treeNodeUnderMouse.Text);
					if (form.ShowDialog() == DialogResult.OK)
					{
						serverData.saveObject (ti.itemID.ID, typeof (PlugInServerConfiguration), form.ServerConfiguration);
					}
				}
			}
			catch (Exception ex)
			{
				Utils.ShowMessageAsError(Strings.ERROR, ex, this);
			}

		}

		private void PlugInServerDelete (object sender, System.EventArgs e)
		{
			if (sharedGUIdata.treeNodeUnderMouse == null)
			{
				return;
			}
			try
			{
				TagInfo ti = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
				string itemName = sharedGUIdata.treeNodeUnderMouse.Text;
				string guid = ti.itemID.ID;
				// The confirmation is the last operand of the condition, so the dialog appears
				// only for nodes with a non-empty plug-in ID. Deletion happens only on Yes, and
				// errors are ignored silently.
				if (guid != null && !guid.Equals ("") &&
					ti.itemID.TypeOfID == ItemType.plugin &&
					Utils.ShowMessageYesNoButtons(Strings.CONFIRM, String.Format (Strings.CONFIRMREMOVE, itemName), this) == DialogResult.Yes)
				{
					serverData.deleteObject(typeof(PlugInServerConfiguration), ti.itemID.ID);
				}
			}
			catch {}
		}

		private void PlugInServerEnable (object sender, System.EventArgs e)
		{
			if (sharedGUIdata.treeNodeUnderMouse == null)
			{
				return;
			}
			try
			{
				TagInfo ti = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
				string guid = ti.itemID.ID;
				if (guid != null && !guid.Equals ("") &&
					ti.itemID.TypeOfID == ItemType.plugin)
				{
					// Sends the status request only; the tree itself is not changed here, and
					// exceptions are ignored.
					serverData.serverCommandThread.SetItemStatus("ENABLE", ti.itemID, 0);
				}
			}
			catch{}

		}

		private void PlugInServerDisable (object sender, System.EventArgs e)
		{
			if (sharedGUIdata.treeNodeUnderMouse == null)
			{
				return;
			}
			try
			{
				TagInfo ti = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
				string guid = ti.itemID.ID;
				if (guid != null && !guid.Equals ("") &&
					ti.itemID.TypeOfID == ItemType.plugin)
				{
					// Mirrors PlugInServerEnable with "DISABLE".
					serverData.serverCommandThread.SetItemStatus("DISABLE", ti.itemID, 0);
				}
			}
			catch{}

		}
	}
}
