/*
 * Builds and maintains the maps branch of a TreeView owned elsewhere, plus the context-menu
 * handlers that act on it. The constructor adds the top node and subscribes to the server's
 * map-tree-changed event; each event rebuilds the branch from serverData.mapHiarchy on the tree's
 * thread, while UpdateMapTree refreshes names and icons in place. Map handlers act on
 * sharedGUIdata.treeNodeUnderMouse, open modal dialogs recorded in sharedGUIdata.openDialog, and
 * notify sharedGUIdata when a currently shown map changes. Two file handlers read chosen files
 * whole and save their bytes to the server under the bare file name.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Collections;
using VideoOS.Central.ClientControl.Dialogs;
using VideoOS.Central.ClientControl.Panels;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Shared;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.Resources;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Dialogs.Config;
using VideoOS.Central.ClientControl.Dialogs.Config.Map;




namespace VideoOS.Central.ClientControl.Panels.NavigationTree
{
	/// <summary>
	/// Used as a holder for menus and handlers: it adds nodes to the TreeView it is given and
	/// places no controls on its own surface.
	/// </summary>
	class MapTree : UserControl
	{
		private ServerData serverData;					// Shared connection to server -- Cache !
		private SharedGUIdata sharedGUIdata;			// Cache !
		/// <summary>
		/// Created once in the constructor; only its children are cleared and rebuilt, so the node
		/// itself stays in the tree.
		/// </summary>
		internal TreeNode mapTopNode;					// The Root/First node for this kind tree

		// Local data
		private TreeView cfgTree;						// Containing tree table.

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private ContextMenu contextMenuMapTop;
		private MenuItem menuItemCMMapSettings;
		private ContextMenu contextMenuBackground;
		private MenuItem menuItem4;
		private ContextMenu contextMenuSounds;
		private MenuItem menuItem10;
		/// <summary>
		/// One dialog serves both the image and the sound handlers, so its Multiselect and
		/// directory settings carry over between them.
		/// </summary>
		private OpenFileDialog file=new OpenFileDialog();
		private ContextMenu contextMenuMap;
		private MenuItem menuItemCMMapNew;
		private MenuItem menuItemCMMapEdit;
		private MenuItem menuItemCMMapDelete;

		internal MapTree(EnvContainer env, TreeView treeView)
		{
			serverData = env.serverData;
			sharedGUIdata = env.sharedGUIdata;
			cfgTree = treeView;

			// Required designer method.
			InitializeComponent();

			mapTopNode = cfgTree.Nodes.Add(sharedGUIdata.stringResourceManager.GetString("TREE_MAPS"));
			mapTopNode.ImageIndex = sharedGUIdata.mapIconIx;
			mapTopNode.SelectedImageIndex = sharedGUIdata.mapIconIx;
			// A TagInfo built from ItemType.maps alone, unlike the map nodes added by AddMapTree,
			// which carry an ItemID with the map's id.
			mapTopNode.Tag = new TagInfo(ItemType.maps, contextMenuMapTop);	// Set to use the correct Context Menu !!

			file.InitialDirectory="c:\\";
			file.Filter = "image files (*.gif)|Jpeg files *.jpg|All files (*.*)|*.*" ;
			// FilterIndex is 1-based, so 2 selects the second description/pattern pair of Filter.
			file.FilterIndex = 2 ;
			file.RestoreDirectory = true ;

			// Removed again in Dispose; the handler may be raised off the UI thread, which is why
			// it goes through BeginInvoke.
			serverData.mapTreeChangedEvent += new ServerData.MapTreeChangedDelegate(serverData_mapTreeChangedEvent);
		}

		/// <summary>
		/// Hides the four items rather than disabling them; ContextMenuSelect separately sets
		/// Enabled on edit and delete, so both settings apply together.
		/// </summary>
		internal void SetConfigAccess(bool c)
		{
            menuItemCMMapNew.Visible = c;
            menuItemCMMapEdit.Visible = c;
            menuItemCMMapDelete.Visible = c;
            menuItemCMMapSettings.Visible = c;
		}

		internal void configMapSettings(object sender, System.EventArgs e)
		{
			// A null result means the settings are not available, and no dialog is shown.
			GeneralSettings generalSettings = serverData.getObject(0, typeof(GeneralSettings)) as GeneralSettings;
			if (generalSettings == null)
				return;

			MapSettingsForm mapSettingsForm = new MapSettingsForm(generalSettings, sharedGUIdata);
			// Set only while the modal dialog is up, so other code can see which dialog is open.
			sharedGUIdata.openDialog = mapSettingsForm;
			DialogResult dialogResult = mapSettingsForm.ShowDialog();
			sharedGUIdata.openDialog = null;
			if (dialogResult == DialogResult.OK)
			{
				// Saved to the server first, then copied into the local cache and turned into the
				// default map font.
				serverData.saveObject("", typeof(GeneralSettings), mapSettingsForm.generalSettings);

				serverData.generalSettings = mapSettingsForm.generalSettings;
				FontStyle fontStyle = FontStyle.Regular;
				// Matched by substring, so a value such as "Bold, Italic" yields Bold | Italic; a
				// value with none of the words stays Regular.
				if (serverData.generalSettings.fontStyle.IndexOf("Bold") != -1) fontStyle |= FontStyle.Bold;
				if (serverData.generalSettings.fontStyle.IndexOf("Underline") != -1) fontStyle |= FontStyle.Underline;
				if (serverData.generalSettings.fontStyle.IndexOf("Italic") != -1) fontStyle |= FontStyle.Italic;
				try
				{
					sharedGUIdata.defaultMapFont = new Font(serverData.generalSettings.fontName,
						serverData.generalSettings.fontSize, fontStyle);
				}
				catch (Exception )
				{
					// On failure defaultMapFont keeps its previous value, and the redraw below
					// still runs.
					Utils.ShowMessageAsError(Strings.ERROR, Strings.ERROR_FONT, this);
				}
				
				sharedGUIdata.redraw = true;
				ServerData.getInstance().serverCommandThread.RedrawMaps();
			}
		}
		internal void mapConfigNew(object server, System.EventArgs e)
		{
			// The node under the mouse is recorded elsewhere; null means there is no target, so
			// nothing happens.
			if (sharedGUIdata.treeNodeUnderMouse == null)
				return;

			TagInfo tagInfo = sharedGUIdata.treeNodeUnderMouse.Tag as TagInfo;
			// A null or empty id becomes the parent "root", so the new map goes to the top level.
			string parentId = tagInfo.itemID.ID;
			if (parentId == null || parentId.Equals(""))
				parentId = "root";
			MapInfo mapInfo = new MapInfo("no name", parentId, "", Color.LightBlue, "", "", 0);
			MapForm mapForm = new MapForm(mapInfo, serverData, sharedGUIdata);
			sharedGUIdata.openDialog = mapForm;
			// The dialog result is not used and the tree is not changed here.
			mapForm.ShowDialog();
			sharedGUIdata.openDialog = null;
		}

		internal void mapConfigEdit(object server, System.EventArgs e)
		{
			if (sharedGUIdata.treeNodeUnderMouse == null)
				return;

			TagInfo tagInfo = sharedGUIdata.treeNodeUnderMouse.Tag as TagInfo;
			string id = tagInfo.itemID.ID;
			if (id == null || id.Equals(""))
				return;
			
			MapInfo mapInfo = serverData.getObject(id, typeof(VideoOS.Central.Shared.Command.MapInfo)) as MapInfo;
			if (mapInfo == null)
			{
				// MapInfo couldn't be found.
				// Probably, the map tree was updated and this map is no longer a part of the tree.
				return;
			}

			MapForm mapForm = new MapForm(mapInfo, serverData, sharedGUIdata);
			sharedGUIdata.openDialog = mapForm;
			DialogResult dialogResult = mapForm.ShowDialog();
			sharedGUIdata.openDialog = null;
			if (DialogResult.OK == dialogResult)
			{
				// Fetched again after OK because the dialog may have changed the map; null if it
				// was removed meanwhile.
				mapInfo = serverData.getObject(id, typeof(VideoOS.Central.Shared.Command.MapInfo)) as MapInfo;
				// Just in case MapInfo was delete by someone.
				if (mapInfo != null)
				{
					sharedGUIdata.treeNodeUnderMouse.Text = mapInfo.name;
					if (sharedGUIdata.CurrentMapIdList.Contains(mapInfo.id))
					{
						// changes in this map must be updated on the section.
						sharedGUIdata.currentMapChanged(mapInfo.id);
					}
				}
			}
		}

		internal void mapConfigDelete(object server, System.EventArgs e)
		{
			if (sharedGUIdata.treeNodeUnderMouse == null)
				return;

			TagInfo tagInfo = sharedGUIdata.treeNodeUnderMouse.Tag as TagInfo;
			string delID = tagInfo.itemID.ID;
			if (delID == null || delID.Equals(""))
				return;

			// A map that still has cameras is refused before the root check is reached.
			ArrayList cameras = serverData.getCameraList(delID);

			if (cameras != null && cameras.Count > 0)
			{
				Utils.ShowMessageAsError(Strings.ERROR, Strings.CANNOTDELETEMAP, this);
			}
			else if (delID == "root")
			{
				Utils.ShowMessageAsError(Strings.ERROR, Strings.CANNOTDELETEROOT, this);
			}
			else
			{
				// Deleted on the server, then the node is removed and the reference cleared so
				// later handlers do not act on a detached node.
				serverData.deleteMap(delID);
				sharedGUIdata.treeNodeUnderMouse.Remove();
				sharedGUIdata.treeNodeUnderMouse = null;
				if (sharedGUIdata.CurrentMapIdList.Contains(delID))
				{
					// changes in this map must be updated on the section.
					sharedGUIdata.currentMapChanged(delID);
				}
			}
		}

		internal void backgroundImageConfig(object server, System.EventArgs e)
		{
			file.Multiselect=true;//允許複選檔案
			if(file.ShowDialog()==DialogResult.OK)
			{
				foreach(string fileName in file.FileNames)
				{
					FileStream fileStream=File.OpenRead((string)fileName);//開啟檔案
					BinaryReader br=new BinaryReader(fileStream);//讀取檔案串流
					// Convert.ToInt32 throws OverflowException for files longer than
					// Int32.MaxValue bytes.
					int num=Convert.ToInt32(fileStream.Length);//檔案長度
					byte[] buffer=br.ReadBytes(num);//讀取檔案內容
					char[] c={'\\'};
					// Splitting on backslashes and taking the last part gives the bare name, e.g.
					// "c:\\img\\a.gif" gives "a.gif"; past 100 parts the last one keeps the rest
					// of the path.
					string[] split=fileName.Split(c,100);
					serverData.saveObject(split[split.GetLength(0)-1],typeof(byte),buffer);
					br.Close();
					fileStream.Close();
				}
			}
		}

		/// <summary>
		/// Same steps as backgroundImageConfig, using the shared dialog and the same typeof(byte)
		/// key.
		/// </summary>
		private void clickLoadSound(object sender, System.EventArgs e)
		{
			file.Multiselect=true;//允許複選檔案
			if(file.ShowDialog()==DialogResult.OK)
			{
				foreach(string fileName in file.FileNames)
				{
					FileStream fileStream=File.OpenRead((string)fileName);//開啟聲音檔
					BinaryReader br=new BinaryReader(fileStream);//讀取檔案

					int num=Convert.ToInt32(fileStream.Length);//聲音檔長度
					byte[] buffer=br.ReadBytes(num);//讀取聲音檔內容
					char[] c={'\\'};
					string[] split=fileName.Split(c,100);
					serverData.saveObject(split[split.GetLength(0)-1],typeof(byte),buffer);
					br.Close();//關閉聲音檔
					fileStream.Close();//關閉聲音檔
				}
			}
		}
	
		/// <summary>
		/// Item types other than map and maps leave the Enabled state as it was.
		/// </summary>
		internal void ContextMenuSelect(ItemType itemType)
		{
			if (itemType == ItemType.map)
			{
				menuItemCMMapEdit.Enabled = true;
				menuItemCMMapDelete.Enabled = true;
			}
			else if (itemType == ItemType.maps)
			{
				menuItemCMMapEdit.Enabled = false;
				menuItemCMMapDelete.Enabled = false;
			}
		}

		// Remove all items from the Navigation tree.
		internal void RemoveAll()
		{
			// Only the children go; the top node stays.
			mapTopNode.Nodes.Clear();
		}


		// call by serverData when a map tree event is recieved
		private void serverData_mapTreeChangedEvent()
		{
			// Queues MakeMapTree on the thread that owns the tree and returns without waiting.
			cfgTree.BeginInvoke(new VoidFunctionDelegate(MakeMapTree));
		}

		// Add branches to the tree
		private void MakeMapTree()
		{
			if (mapTopNode == null)
				return;
			Hashtable openItems = new Hashtable();
			// Expanded nodes are recorded before the clear and reopened after the rebuild, so the
			// user's expansion survives.
			TreeNodeUtil.GetOpenItems(mapTopNode, ref openItems);

			mapTopNode.Nodes.Clear();

			if (serverData.mapHiarchy != null)
			{
				foreach (MapInfo map in serverData.mapHiarchy)
				{
					AddMapTree(map, mapTopNode);
				}
			}
			TreeNodeUtil.OpenItems(mapTopNode, openItems);
		}
		/// <summary>
		/// Depth-first recursion: each map becomes a child of cur, then its children hang under it,
		/// ordered by the children collection's Values; null entries add nothing.
		/// </summary>
		private void AddMapTree(MapInfo mapInfo, TreeNode cur)
		{
			if (mapInfo != null)
			{
				TreeNode node = cur.Nodes.Add(mapInfo.name);
				node.Tag = new TagInfo(new ItemID(ItemType.map, mapInfo.id), contextMenuMap);
				node.SelectedImageIndex = sharedGUIdata.imageIx(mapInfo.status);
				node.ImageIndex = sharedGUIdata.imageIx(mapInfo.status);

				foreach (MapInfo item in mapInfo.children.Values)
				{
					AddMapTree(item, node);
				}
			}
		}

		internal bool UpdateMapTree(ArrayList maps)
		{
			if (maps == null) return false;
			int count = updateTreeMap(maps, mapTopNode);
			// True when the matched count differs from the list size, e.g. 3 maps with 3 matching
			// nodes gives false, and a map with no node gives 2 and true.
			return !(count == maps.Count);
		}

		/// <summary>
		/// Walks every child recursively, renaming and re-iconing each node whose id is found in
		/// maps, and returns how many nodes matched in this subtree.
		/// </summary>
		internal int updateTreeMap(ArrayList maps, TreeNode node)
		{
			int count = 0;
			if (maps == null || node == null)
				return count;
			for (int i=0; i<node.Nodes.Count; i++)
			{
				// Assumes every child node carries a TagInfo; a null Tag would throw here.
				TagInfo tagInfo = node.Nodes[i].Tag as TagInfo;
				MapInfo mapInfo = findMap(tagInfo.itemID.ID , maps);
				if (mapInfo != null)
				{
					node.Nodes[i].Text = mapInfo.name;
					node.Nodes[i].SelectedImageIndex = sharedGUIdata.imageIx(mapInfo.status);
					node.Nodes[i].ImageIndex = sharedGUIdata.imageIx(mapInfo.status);
					if (mapInfo.status.Length > 2 && mapInfo.status[2] == 'N')
						return 0;	// User doesn't have read rights => Recheck !! (Server update isn't working)
					count += 1;
				}
				count += updateTreeMap(maps, node.Nodes[i]);
			}
			return count;
		}

		/// <summary>
		/// Linear scan returning the first map whose id equals the string by value, or null.
		/// </summary>
		static private MapInfo findMap(string id, ArrayList maps)
		{
			if (maps == null)
				return null;
			foreach (MapInfo map in maps)
				if (map.id == id)
					return map;
			return null;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				// A new delegate instance removes the earlier subscription because delegates
				// compare equal by target and method.
				serverData.mapTreeChangedEvent -= new ServerData.MapTreeChangedDelegate(serverData_mapTreeChangedEvent);
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.contextMenuMapTop = new System.Windows.Forms.ContextMenu();
			this.menuItemCMMapSettings = new System.Windows.Forms.MenuItem();
			this.contextMenuBackground = new System.Windows.Forms.ContextMenu();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.contextMenuSounds = new System.Windows.Forms.ContextMenu();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.contextMenuMap = new System.Windows.Forms.ContextMenu();
			this.menuItemCMMapNew = new System.Windows.Forms.MenuItem();
			this.menuItemCMMapEdit = new System.Windows.Forms.MenuItem();
			this.menuItemCMMapDelete = new System.Windows.Forms.MenuItem();
			// 
			// contextMenuMapTop
			// 
			this.contextMenuMapTop.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                              this.menuItemCMMapSettings});
			this.contextMenuMapTop.RightToLeft = System.Windows.Forms.RightToLeft.No;
			// 
			// menuItemCMMapSettings
			// 
			this.menuItemCMMapSettings.Index = 0;
			this.menuItemCMMapSettings.Text = "Edit Map Settings ...";
			this.menuItemCMMapSettings.Click += new System.EventHandler(this.configMapSettings);
			// 
			// contextMenuBackground
			// 
			this.contextMenuBackground.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                                  this.menuItem4});
			this.contextMenuBackground.RightToLeft = System.Windows.Forms.RightToLeft.No;
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 0;
			this.menuItem4.Text = "Load Image...";
			this.menuItem4.Click += new System.EventHandler(this.backgroundImageConfig);
			// 
			// contextMenuSounds
			// 
			this.contextMenuSounds.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                              this.menuItem10});
			this.contextMenuSounds.RightToLeft = System.Windows.Forms.RightToLeft.No;
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 0;
			this.menuItem10.Text = "Load sound ...";
			this.menuItem10.Click += new System.EventHandler(this.clickLoadSound);
			// 
			// contextMenuMap
			// 
            this.contextMenuMap.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                            this.menuItemCMMapNew,
                                                                                            this.menuItemCMMapEdit,
                                                                                            this.menuItemCMMapDelete});
            this.contextMenuMap.RightToLeft = System.Windows.Forms.RightToLeft.No;
			// 
			// menuItemCMMapNew
			// 
			this.menuItemCMMapNew.Index = 0;
			this.menuItemCMMapNew.Text = "New Map ...";
			this.menuItemCMMapNew.Click += new System.EventHandler(this.mapConfigNew);
			// 
			// menuItemCMMapEdit
			// 
			this.menuItemCMMapEdit.Index = 1;
			this.menuItemCMMapEdit.Text = "Edit Map...";
			this.menuItemCMMapEdit.Click += new System.EventHandler(this.mapConfigEdit);
			// 
			// menuItemCMMapDelete
			// 
			this.menuItemCMMapDelete.Index = 2;
			this.menuItemCMMapDelete.Text = "Delete Map...";
			this.menuItemCMMapDelete.Click += new System.EventHandler(this.mapConfigDelete);
			// 
			// MapTree
			// 
			this.Name = "MapTree";
			this.Size = new System.Drawing.Size(150, 110);

		}
		#endregion
	}
}
