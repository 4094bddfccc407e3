/*
 * Shows items as a checkbox tree that is built from a flat list of BaseInfoTree entries and read
 * back as the set of checked entries. ResetTree turns the list into nodes in two passes: it places
 * top-level entries first, then hangs groups and their leaves under them by parent ID. While the
 * user clicks, beforeCheck vetoes marks on servers or groups that are switched off. afterCheck
 * keeps parent and child marks in step according to AutoServerCheck and AutoDeviceCheck, then
 * passes the change on to AfterCheck subscribers. getSelectedList and getSelectedHashtable walk
 * the finished tree, three levels deep, to report which entries are checked.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.ClientControl.Controls.General
{
    /// <summary>
	/// A control to show a treeview of tree item with checkboxes and icons
	/// </summary>
	internal class CheckedTree : UserControl
	{
        private TreeView treeView1;
        /// <summary>
        /// Off by default. When on, checking or clearing a group sets all its direct children the
        /// same way, and any change on a leaf clears its parent's mark.
        /// </summary>
        private bool deviceCheck = false;
        /// <summary>
        /// Holds the AfterCheck subscribers; afterCheck invokes it once per user-triggered change.
        /// </summary>
        private EventHandler al = null;
        /// <summary>
        /// Set while afterCheck runs, so the events raised by its own Checked assignments return at
        /// once instead of cascading further.
        /// </summary>
        private bool noRecur = false;
        /// <summary>
        /// On by default. It drives the parent and child marking in afterCheck. The getSelected
        /// methods look at children of an unchecked top node only while it is off.
        /// </summary>
        private bool autoCheck = true;
        /// <summary>
        /// Both ticks default to true; when one is false, beforeCheck cancels any change to the
        /// mark of a server node or a folder node respectively.
        /// </summary>
        private bool serverTick = true;
        private bool groupTick = true;

        private System.ComponentModel.IContainer components = null;

		internal CheckedTree()
		{
			//
			// Windows Form, QA:Ok
			//
			InitializeComponent();
		}

        /// <summary>
        /// Set virtual class for Icons for the tree view
        /// </summary>
		/// <param name="icons"></param>
		internal void setIcons(ImageList icons)
        {
            // Node icon indexes come from BaseInfoTree.iconIx and refer to this list, for both the
            // normal and the selected image.
            treeView1.ImageList = icons;
        }
        /// <summary>
        /// AutoServerCheck is turned on when at least on device is checked, and off only when all devices are off, except it it is turned off 
        /// for example to check if we later want to limit a selection of sneaked servers.
        /// </summary>
        internal bool AutoServerCheck
        {
            get
            {
                return autoCheck;
            }
            set
            {
                autoCheck = value;
            }
        }
        /// <summary>
        /// AutoDeviceCheck is turned on when a group is checked, and off only when the group is cleared.
        /// </summary>
        internal bool AutoDeviceCheck
        {
            get
            {
                return deviceCheck;
            }
            set
            {
                deviceCheck = value;
            }
        }
        /// <summary>
        /// ServerTick is default true, show servers as tree items, if false don't show the server items in the tree
        /// </summary>
        internal bool ServerTick
        {
            get
            {
                return serverTick;
            }
            set
            {
                serverTick = value;
            }
        }
        /// <summary>
        /// GroupTick is default true, a group can be seleceted, if false a group can not be selected
        /// </summary>
        internal bool GroupTick
        {
            get
            {
                return groupTick;
            }
            set
            {
                groupTick = value;
            }
        }
        /// <summary>
		/// fill the tree with a list of BaseInfoTree objects
		/// </summary>
		/// <param name="itemList"></param>
		internal void add(ArrayList itemList)
        {
            ResetTree(itemList, null);
        }

        /// <summary>
		/// fill the tree with a list of BaseInfoTree objects with an optional filter on item types
		/// call this from the outside
		/// </summary>
		/// <param name="itemList"></param>
		/// <param name="validTypes"></param>
		internal void ResetTree(ArrayList itemList, Hashtable validTypes)
        {
            // AutoDeviceCheck is switched off during the build and restored at the end, so
            // afterCheck does not copy marks to children while nodes are created with their stored
            // checkMark.
            bool tmp = deviceCheck;
            deviceCheck = false;
            treeView1.Nodes.Clear();
            bool leaveImage = false;
            // When the filter allows servers only, just the top-level entries are built and every
            // other entry is skipped.
            bool groupOnly = false;
            if (validTypes != null && validTypes.Count == 1 && validTypes.Contains(ItemType.server))
                groupOnly = true;
            if (itemList != null)
            {
                // nodes maps an item ID to a node already placed in the tree, and missingParent
                // maps an ID to a node that is created but not yet placed. A duplicate ID makes
                // Hashtable.Add throw, which ends the build.
                Hashtable nodes = new Hashtable();
                Hashtable missingParent = new Hashtable();
                try
                {
                    // First pass: top-level entries that pass the filter go into the tree.
                    // Top-level entries that fail it, and all groups, wait in missingParent until
                    // a child needs them.
                    foreach (BaseInfoTree tmpItem in itemList)
                    {
                        if (tmpItem.root)
                        {
                            int iconIx = tmpItem.iconIx;
                            TreeNode tmpNode = new TreeNode(tmpItem.name, iconIx, iconIx);
                            tmpNode.Checked = tmpItem.checkMark;
                            tmpNode.Tag = tmpItem;
                            {
                                if (validTypes == null || validTypes[tmpItem.itemID.TypeOfID] != null)
                                {
                                    treeView1.Nodes.Add(tmpNode);
                                    nodes.Add(tmpItem.itemID.ID, tmpNode);
                                }
                                else
                                    missingParent.Add(tmpItem.itemID.ID, tmpNode);
                            }
                        }
                        else if (!groupOnly && tmpItem.newLevel)
                        {
                            int iconIx = tmpItem.iconIx;
                            TreeNode tmpNode = new TreeNode(tmpItem.name, iconIx, iconIx);
                            tmpNode.Checked = tmpItem.checkMark;
                            tmpNode.Tag = tmpItem;
                            missingParent.Add(tmpItem.itemID.ID, tmpNode);
                        }
                    }
                    // Second pass: each non-top entry looks up its parent. A parent that is still
                    // waiting is placed now: at the top level when it has no parentID, or
                    // otherwise under its own parent, which is moved to the top level if it was
                    // waiting too. A group therefore appears only once some entry names it as
                    // parent, even if that entry is then filtered out. Example: root S, group G
                    // under S, camera C under G; G is placed under S when C is reached, then C is
                    // added under G.
                    foreach (BaseInfoTree tmpItem in itemList)
                    {
                        if (!tmpItem.root && !groupOnly)
                        {
                            int iconIx = tmpItem.iconIx;
                            TreeNode tmpNode = new TreeNode(tmpItem.name, iconIx, iconIx);
                            tmpNode.Checked = tmpItem.checkMark;
                            tmpNode.Tag = tmpItem;
                            TreeNode tNode = (TreeNode)nodes[tmpItem.parentID.ID];
                            if (tNode == null)
                            {
                                tNode = (TreeNode)missingParent[tmpItem.parentID.ID];
                                BaseInfoTree parentItem = (BaseInfoTree)tNode.Tag;
                                if (parentItem.parentID == null)
                                {
                                    treeView1.Nodes.Add(tNode);
                                }
                                else
                                {
                                    TreeNode parentNode = (TreeNode)nodes[parentItem.parentID.ID];
                                    if (parentNode == null)
                                    {
                                        parentNode = (TreeNode)missingParent[parentItem.parentID.ID];
                                        missingParent.Remove(parentItem.parentID.ID);
                                        nodes.Add(parentItem.parentID.ID, parentNode);
                                        treeView1.Nodes.Add(parentNode);

                                    }
                                    parentNode.Nodes.Add(tNode);
                                }
                                missingParent.Remove(tmpItem.parentID.ID);
                                nodes.Add(tmpItem.parentID.ID, tNode);
                            }
                            // Groups were set up in the first pass, so only leaves are added here,
                            // and only when their type passes the filter.
                            if (!tmpItem.newLevel)
                            {
                                if (validTypes == null || validTypes[tmpItem.itemID.TypeOfID] != null)
                                    tNode.Nodes.Add(tmpNode);
                            }
                            if (leaveImage)
                                tmpNode.Checked |= leaveImage;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Any exception above, such as a parent ID found in neither table, ends the build
            // silently with the nodes added so far. The saved AutoDeviceCheck value is restored
            // either way.
            deviceCheck = tmp;
        }

        /// <summary>
		/// Get the selected nodes from the tree
		/// </summary>
		/// <returns></returns>
		internal ArrayList getSelectedList()
        {
            // Walks each top node, its children and, under an unchecked child only, that child's
            // children. Children of an unchecked top node are read only when AutoServerCheck is
            // off, since with it on, checking a leaf also checks its parent. Checked nodes below
            // the top are expanded and scrolled into view.
            ArrayList retList = new ArrayList();
            foreach (TreeNode tn in treeView1.Nodes)
            {
                if (tn.Checked)
                {
                    retList.Add(tn.Tag);
                }
                if (tn.Checked || !autoCheck)
                {
                    foreach (TreeNode tn1 in tn.Nodes)
                    {
                        if (tn1.Checked)
                        {
                            retList.Add(tn1.Tag);
                            tn1.EnsureVisible();
                        }
                        else
                            foreach (TreeNode tn2 in tn1.Nodes)
                            {
                                if (tn2.Checked)
                                {
                                    retList.Add(tn2.Tag);
                                    tn2.EnsureVisible();
                                }
                            }
                    }
                }
            }
            return retList;
        }
        /// <summary>
		/// Get the selected nodes from the tree, keyed by item id with the server id as value
		/// </summary>
		/// <returns></returns>
		internal Hashtable getSelectedHashtable()
        {
            // Same walk as getSelectedList, but each checked entry is keyed by its item ID, with
            // the ID of its top-level node as the value; a checked top node maps to itself.
            Hashtable retList = new Hashtable();
            foreach (TreeNode tn in treeView1.Nodes)
            {
                BaseInfoTree bit = (BaseInfoTree)tn.Tag;
                string server = bit.itemID.ID;
                if (tn.Checked)
                {
                    retList.Add(server, server);
                }
                if (tn.Checked || !autoCheck)
                {
                    foreach (TreeNode tn1 in tn.Nodes)
                    {
                        bit = (BaseInfoTree)tn1.Tag;
                        if (tn1.Checked)
                        {
                            retList.Add(bit.itemID.ID, server);
                        }
                        else
                            foreach (TreeNode tn2 in tn1.Nodes)
                            {
                                bit = (BaseInfoTree)tn2.Tag;
                                if (tn2.Checked)
                                {
                                    retList.Add(bit.itemID.ID, server);
                                }
                            }
                    }
                }
            }
            return retList;
        }
        #region Component Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.CheckBoxes = true;
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.ImageIndex = -1;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = -1;
			this.treeView1.ShowLines = false;
			this.treeView1.Size = new System.Drawing.Size(208, 280);
			this.treeView1.Sorted = true;
			this.treeView1.TabIndex = 0;
			this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.afterCheck);
			this.treeView1.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.beforeCheck);
			// 
			// CheckedTree
			// 
			this.Controls.Add(this.treeView1);
			this.Name = "CheckedTree";
			this.Size = new System.Drawing.Size(208, 280);
			this.ResumeLayout(false);

		}
        #endregion

		/// <summary>
		/// Subscribers are kept in al rather than on the inner TreeView; add and remove lock on
		/// this instance.
		/// </summary>
		internal event EventHandler AfterCheck
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				al += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				al -= value;
			}
		}

        private void beforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // Runs before a mark changes in either direction, and cancelling leaves the node as it
            // was. Nodes without a BaseInfoTree tag are never vetoed.
            BaseInfoTree bit = (BaseInfoTree)e.Node.Tag;
            if (bit != null)
            {
                if (ServerTick == false && bit.itemID.TypeOfID == ItemType.server || groupTick == false && bit.itemID.TypeOfID == ItemType.folder)
                {
                    e.Cancel = true;
                }
            }
        }
        private void afterCheck(object sender, TreeViewEventArgs e)
        {
            // The Checked assignments below raise this handler again, and those nested calls
            // return here. Cascading therefore reaches only direct parents and children, and
            // grandchildren keep their state.
            if (noRecur)
                return;
            noRecur = true;
            BaseInfoTree bit = (BaseInfoTree)e.Node.Tag;
            if (bit != null)
            {
                // If a server or folder ends up checked while its tick is off, the user is told,
                // the mark is removed, and bit is cleared so no further marking happens for this
                // node.
                if (ServerTick == false && bit.itemID.TypeOfID == ItemType.server && e.Node.Checked)
                {
                    MessageBox.Show("You can not select the server", "Info");
                    e.Node.Checked = false;
                    bit = null;
                }

                if (groupTick == false && e.Node.Checked && bit != null && bit.itemID.TypeOfID == ItemType.folder)
                {
                    MessageBox.Show("You can not select a group of items", "Info");
                    e.Node.Checked = false;
                    bit = null;
                }

                if (autoCheck && bit != null)
                {
                    // Checking a leaf below the top also checks its parent, and unchecking a
                    // server or folder unchecks its direct children. Non-root entries are expected
                    // to have a parent node.
                    if ((bit.itemID.TypeOfID != ItemType.server && bit.itemID.TypeOfID != ItemType.folder) && e.Node.Checked && !bit.root)
                        e.Node.Parent.Checked = true;

                    if (bit.itemID.TypeOfID == ItemType.server || bit.itemID.TypeOfID == ItemType.folder)
                    {
                        if (!e.Node.Checked)
                            foreach (TreeNode tn in e.Node.Nodes)
                                tn.Checked = false;
                    }
                }

                // With AutoDeviceCheck on, a group's direct children follow its new state. Any
                // change on a leaf clears its parent's mark, including one just set by the step
                // above.
                if (deviceCheck && bit != null && bit.newLevel)
                {
                    bool chk = e.Node.Checked;
                    foreach (TreeNode tn in e.Node.Nodes)
                    {
                        tn.Checked = chk;
                    }
                }
                else if (deviceCheck && bit != null && !bit.newLevel && !bit.root)
                {
                    e.Node.Parent.Checked = false;
                }
            }

            // Subscribers get the original event arguments once per user change, even when the
            // mark was taken back above.
            if (al != null)
            {
                al(this, e);
            }
			noRecur = false;
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
    }

	/// <summary>
	/// example of Tree info object
	/// </summary>
	internal class BaseInfoTree
	{
		/// <summary>
		/// Index into the ImageList given to setIcons.
		/// </summary>
		internal int iconIx;
		internal ItemID itemID;
		internal ItemID parentID;
		internal string name;
		internal string statusView;
		/// <summary>
		/// newLevel marks a group that holds child nodes and root marks a top-level entry. parentID
		/// names the entry a node is placed under and is null for a group that goes straight to the
		/// top level.
		/// </summary>
		internal bool newLevel;
		/// <summary>
		/// Initial check state given to the node when the tree is built.
		/// </summary>
		internal bool checkMark;
		internal bool root;
        /// <summary>
        /// The argument order differs from the field order: ix becomes iconIx.
        /// </summary>
        internal BaseInfoTree(string displayName, bool checkMark, ItemID itemID, ItemID parentID, bool newLevel, int ix, bool root)
		{
			this.itemID = itemID;
			this.name = displayName;
			this.statusView = "  ";
			this.newLevel = newLevel;
			this.checkMark = checkMark;
			this.root = root;
			this.iconIx = ix;
			this.parentID = parentID;
		}
	} // end BaseInfoTree
}
