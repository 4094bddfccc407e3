/*
 * Builds and maintains a tree node whose children are configured server folders and server nodes.
 * Each server node holds child nodes for its cameras, inputs and outputs, all driven by tables
 * held in ServerData. The constructor subscribes to three ServerData events. Fill runs an initial
 * folder pass and a server pass, and the handlers rerun those passes on the TreeView's thread when
 * events arrive from elsewhere. ServerTreeChangedDisplay is the full rebuild, while
 * serverTreeStateChangedHandler only refreshes server icons and names. Cleanup removes the
 * subscriptions, and Logout resets the server lookup.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Util;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Controls;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.Panels;
using VideoOS.Central.ClientControl.Shared;

namespace VideoOS.Central.ClientControl.Util
{
	/// <summary>
	/// Tree showing servers and any cameras, inputs or outputs...
	/// </summary>
	public class TreeNodeServers : TreeNode
	{
        public delegate void DelegateFunction();

        private readonly ServerData serverData;
		private readonly SharedGUIdata sharedGUIdata;
		/// <summary>
		/// Maps each server's itemID.ID string to its node. This is the only lookup used to find a
		/// server node, so a server missing from it gets a new node on the next rebuild.
		/// </summary>
		private Hashtable serverTreeNodes = new Hashtable();

        private readonly ContextMenu folderContextMenu;
        private readonly ContextMenu itemContextMenu;
        private readonly ContextMenu cameraContextMenu;
        private readonly bool showTextStatus;

        /// <summary>
        /// Set when a rebuild has been posted to the UI thread and cleared when that rebuild
        /// starts. Change events that arrive in between are dropped, since the pending rebuild
        /// reads the current tables anyway.
        /// </summary>
        private bool InvokeInProgress;
        
        public TreeNodeServers(ServerData serverData, SharedGUIdata sharedGUIdata, ContextMenu folderContext, ContextMenu ItemContext, ContextMenu cameraContext, bool showTextStatus) 
        {
			this.serverData = serverData;
			this.sharedGUIdata = sharedGUIdata;

            itemContextMenu = ItemContext;
            folderContextMenu = folderContext;
            cameraContextMenu = cameraContext;
            this.showTextStatus = showTextStatus;

            Text = sharedGUIdata.stringResourceManager.GetString("SERVERS");
            ImageIndex = sharedGUIdata.folderClosedIx;
            SelectedImageIndex = sharedGUIdata.folderClosedIx;

            Tag = new TagInfo(ItemType.servers, folderContextMenu);

			serverData.serverTreeChangedEvent += serverTreeChangedHandler;
			serverData.serverTreeStateChangedEvent += serverTreeStateChangedHandler;
			serverData.configFoldersChangedEvent += serverData_configFoldersChangedEvent;
		}
		/// <summary>
		/// Runs both passes directly without marshalling, so it must be called on the TreeView's
		/// thread.
		/// </summary>
		internal void Fill()
		{
			FillFolders();
			ServerTreeChangedDisplay();
		}
		private void serverData_configFoldersChangedEvent()
		{
            // The node must already be in a TreeView, because TreeView is dereferenced here.
            if (TreeView.InvokeRequired)
			{
				TreeView.BeginInvoke(new DelegateFunction(FillFolders));
				return;
			}
			FillFolders();
		}
		private void FillFolders()
		{
			if (serverData.ConfigFolders != null)
			{
				// Folder nodes are added for configured names under "servers" that have no node
				// yet, and then RemoveUndefinedFolders receives the same list.
				ArrayList names = serverData.ConfigFolders.FolderNodes("servers");
				if (names != null)
				{
					foreach (string cfgName in names)
					{
						if (TreeNodeUtil.FindTreeNodeName(this, cfgName, false) == null)
						{
							TreeNodeUtil.MakeOrGetNode(this, sharedGUIdata, cfgName, folderContextMenu, ItemType.servers);
						}
					}
				}
				TreeNodeUtil.RemoveUndefinedFolders(this, ItemType.servers, names);
			}
		}
		public void serverTreeChangedHandler()
		{
            // Nothing happens before the tree has a top-level control or while a rebuild is
            // already pending.
            if (TreeView.TopLevelControl != null && !InvokeInProgress)
            {
                if (TreeView.TopLevelControl.InvokeRequired)
                {
                    InvokeInProgress = true;
                    TreeView.BeginInvoke(new DelegateFunction(ServerTreeChangedDisplay));
                    return;
                }


                ServerTreeChangedDisplay();
            }
		}

        private void ServerTreeChangedDisplay()
        {
			TimerCheck.Start("serverTreeChangeDisplay");
			sharedGUIdata.ServerTreeUpdateInProgress = true;
            // Clearing the flag at the start rather than at the end lets a change that arrives
            // during this rebuild post another one.
            InvokeInProgress = false;
			Hashtable openItems = new Hashtable();
			// Expanded nodes are recorded before anything is removed or added and are reopened at
			// the end, so the user's expansion survives the rebuild.
			TreeNodeUtil.GetOpenItems(this, ref openItems);
			RemoveUnknownServers(this, serverData.baseInfoServerTable);

			Hashtable oldBaseInfoServerTable = serverData.baseInfoServerTable;
			Hashtable alreadyDisplayed = new Hashtable();
			foreach (BaseInfo baseInfo in oldBaseInfoServerTable.Values)
			{
				Guid baseInfoGuid = new Guid(baseInfo.itemID.ID);
				ServerSessionInfo ssi = serverData.getSSI(baseInfoGuid);

                TreeNode serv = (TreeNode)serverTreeNodes[baseInfo.itemID.ID];
                if (serv == null)
				{ // server node is missing - must be created
					System.Windows.Forms.TreeNode parent;
					// A null or empty group puts the server directly under this node; otherwise
					// the server goes under a folder node that is created or reused by group name.
					if (baseInfo.group == null || baseInfo.group == "")
					{ // no group
						parent = this;
					}
					else
					{ // group present - make folder
						parent = TreeNodeUtil.MakeOrGetNode(this, sharedGUIdata, baseInfo.group, folderContextMenu, ItemType.servers);
					}

					serv = parent.Nodes.Add(baseInfo.name);
					TagInfo ti = new TagInfo(new ItemID(ItemType.server, baseInfo.itemID.ID), itemContextMenu);
					serv.Tag = ti;
					serv.ImageIndex = serv.SelectedImageIndex = sharedGUIdata.ToIconStateIX(baseInfo.itemID, ssi);
					serverTreeNodes.Add (baseInfo.itemID.ID, serv);
				}

				// Text and icons are assigned only when they differ from the current values.
				if (serv.Text != baseInfo.name)
				{
					serv.Text = baseInfo.name;
				}

				if (ssi != null)
				{
				    int imageX = sharedGUIdata.ToIconStateIX(baseInfo.itemID, ssi);
                    if (serv.ImageIndex != imageX)
				    {
                        serv.ImageIndex = serv.SelectedImageIndex = imageX;
				    }

					// A non-empty engine name replaces the configured name. Example: with name
					// "S1" and engine name "E", each rebuild sets the text to "S1" above and then
					// back to "E" here.
					if (!string.IsNullOrEmpty(ssi.engineName) && ssi.engineName != serv.Text) 
					{
						serv.Text = ssi.engineName;
					}
				}
				TreeNodeCollection children = serv.Nodes;
				ArrayList remove = new ArrayList();

				foreach (TreeNode cn in children)
				{
					TagInfo ti = (TagInfo)cn.Tag;
					BaseInfo childInfo = (BaseInfo)serverData.baseInfoObjectTable[ti.itemID.ID];
					
					if (childInfo == null) 
					{ 
						// camera, input or output not found - removed
						try
						{  // could be more than one child node... safer to do in two steps...
							// Removal is deferred until after the loop, because removing from the
							// collection while enumerating it would invalidate the enumerator.
							remove.Add(cn);
						}
						catch
						{
						}
						continue; 
					}
					if (cn.Text != childInfo.name)
					{
						cn.Text = childInfo.name;
					}
					ObjectNodeUpdate(cn, childInfo);
					// Child IDs must be unique across all server nodes, because Hashtable.Add
					// throws on a repeated key.
					alreadyDisplayed.Add(childInfo.itemID.ID, cn);
				}
				foreach (TreeNode removeItem in remove)
				{
					serv.Nodes.Remove(removeItem);
				}
			}

			// Every child that is not already displayed gets a new node under the server named by
			// its parentID. That server must already be in serverTreeNodes.
			ArrayList allBaseInfoNodes = new ArrayList(serverData.baseInfoObjectTable.Values);
			for (int i = 0; i < allBaseInfoNodes.Count; i++)
			{
				BaseInfo childInfo = (BaseInfo)allBaseInfoNodes[i];
				if (childInfo.itemID.TypeOfID != ItemType.server)
				{
					TreeNode serv = (TreeNode)serverTreeNodes[childInfo.parentID.ID];
					TreeNode childnode = (TreeNode)alreadyDisplayed[childInfo.itemID.ID];
					if (childnode == null)
					{
						// The new node's Tag and icon come from ObjectNodeUpdate. Types other than
						// camera, input and output get neither.
						childnode = serv.Nodes.Add(childInfo.name);
						ObjectNodeUpdate(childnode, childInfo);
					}
				}
			}
			TreeNodeUtil.OpenItems(this, openItems);
			sharedGUIdata.ServerTreeUpdateInProgress = false;
			TimerCheck.End("serverTreeChangeDisplay");
		}

		/// <summary>
		/// Picks the disabled or normal icon for a camera, input or output according to toDelete. A
		/// Tag is attached only when the node has none, and all three types use the camera context
		/// menu.
		/// </summary>
		private void ObjectNodeUpdate(TreeNode camNode, BaseInfo baseInfo)
		{
			if (baseInfo.itemID.TypeOfID == ItemType.camera)
			{
				if (baseInfo.toDelete)
				{
					camNode.ImageIndex = sharedGUIdata.cameraDisabledIx;
					camNode.SelectedImageIndex = sharedGUIdata.cameraDisabledIx;
				}
				else
				{
					camNode.ImageIndex =sharedGUIdata.cameraIconIx;
					camNode.SelectedImageIndex = sharedGUIdata.cameraIconIx;
				}
				if (camNode.Tag == null)
				{
					camNode.Tag = new TagInfo(new ItemID(ItemType.camera, baseInfo.itemID.ID), cameraContextMenu);
				}
			}
            else if (baseInfo.itemID.TypeOfID == ItemType.input)
			{
				if (baseInfo.toDelete)
				{
					camNode.ImageIndex = sharedGUIdata.inputDisabledIconIx;
					camNode.SelectedImageIndex = sharedGUIdata.inputDisabledIconIx;
				}
				else
				{
                    camNode.ImageIndex = sharedGUIdata.inputIconIx;
				    camNode.SelectedImageIndex = sharedGUIdata.inputIconIx;
				}
				if (camNode.Tag == null)
				{
					camNode.Tag = new TagInfo(new ItemID(ItemType.input, baseInfo.itemID.ID), cameraContextMenu);
				}
			}
			else if (baseInfo.itemID.TypeOfID == ItemType.output)
			{
				if (baseInfo.toDelete)
				{
					camNode.ImageIndex = sharedGUIdata.outputDisabledIconIx;
					camNode.SelectedImageIndex = sharedGUIdata.outputDisabledIconIx;
				}
				else
				{
					camNode.ImageIndex = sharedGUIdata.outputIconIx;
					camNode.SelectedImageIndex = sharedGUIdata.outputIconIx;
				}
				if (camNode.Tag == null)
				{
					camNode.Tag = new TagInfo(new ItemID(ItemType.output, baseInfo.itemID.ID), cameraContextMenu);
				}
			}
		}

		/// <summary>
		/// Updates only the icons and text of existing server nodes that have session info, and
		/// never adds or removes nodes. Unlike the full rebuild, it has no pending flag, so each
		/// off-thread event posts its own call.
		/// </summary>
		public void serverTreeStateChangedHandler()
		{
            if (TreeView.TopLevelControl != null)
            {
                if (TreeView.TopLevelControl.InvokeRequired)
                {
                    TreeView.BeginInvoke(new DelegateFunction(serverTreeStateChangedHandler));
                    return;
                }
				TimerCheck.Start("serverTreeStateChangedHandler");
				Hashtable oldBaseInfoServerTable = serverData.baseInfoServerTable;
				foreach (BaseInfo baseInfo in oldBaseInfoServerTable.Values)
				{
					Guid baseInfoGuid = new Guid(baseInfo.itemID.ID);
					ServerSessionInfo ssi = serverData.getSSI(baseInfoGuid);

					TreeNode serv = (TreeNode)serverTreeNodes[baseInfo.itemID.ID];

					if (serv != null && ssi!=null)
					{
                        int imageX = sharedGUIdata.ToIconStateIX(baseInfo.itemID, ssi);
                        if (imageX != serv.ImageIndex)
						{
                            serv.ImageIndex = serv.SelectedImageIndex = imageX;
						}

						if (!string.IsNullOrEmpty(ssi.engineName) && ssi.engineName != serv.Text)
						{
								serv.Text = ssi.engineName;
						}
					}
				}
				TimerCheck.End("serverTreeStateChangedHandler");
			}
		}

		// remove server nodes no longer known
		private void RemoveUnknownServers(TreeNode folderNode, Hashtable serverList)
		{
			ArrayList remove = new ArrayList();
			foreach (TreeNode node in serverTreeNodes.Values)
			{
				TagInfo ti = (TagInfo)node.Tag;
				// Nodes without a Tag are kept. IDs are collected and removed after the loop,
				// because changing the Hashtable while enumerating its Values would throw.
				if (ti != null && serverList[ti.itemID.ID] == null)
				{
					node.Nodes.Clear();
					node.Parent.Nodes.Remove (node);
					remove.Add(ti.itemID.ID);
				}
			}
			foreach (string s in remove)
			{
				serverTreeNodes.Remove(s);
			}
		}

		public void Logout()
		{
			// Only the ID-to-node lookup is reset, and the tree's nodes stay in place. The next
			// rebuild creates new server nodes for every listed server.
			serverTreeNodes = new Hashtable();
		}
		public void Cleanup()
		{
			// Removes the same three subscriptions that the constructor added.
			serverData.serverTreeChangedEvent -= serverTreeChangedHandler;
			serverData.serverTreeStateChangedEvent -= serverTreeStateChangedHandler;
			serverData.configFoldersChangedEvent -= serverData_configFoldersChangedEvent;
		}
    }
}
