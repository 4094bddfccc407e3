/*
 * Builds and manages a settings branch inside a TreeView that the caller supplies. The branch is a
 * root node with destination, license, priority and log children, each tagged with a TagInfo that
 * pairs an item type or ID with that node's context menu. Clicks on those menus run the handlers
 * here, which open modal dialogs, publish the open dialog through sharedGUIdata while it is shown,
 * and on OK write the result through serverData.saveObject. MakeDestinationTree refills the
 * destination children from the server, and SetConfigAccess detaches or reattaches the branch.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Controls.General;
using VideoOS.Central.ClientControl.Dialogs.Config.General;
using VideoOS.Central.ClientControl.ExceptionDialog;
using VideoOS.Central.ClientControl.Resources;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Config;
using VideoOS.Central.Shared.Info;

#endregion

namespace VideoOS.Central.ClientControl.Panels.NavigationTree
{
    public class GeneralTree : UserControl
    {
        /// <summary>
        /// Source and sink for the configuration objects read, saved and deleted here, and holder
        /// of cached copies such as generalSettings and videoDestinations.
        /// </summary>
        private ServerData serverData;
        /// <summary>
        /// Shared GUI state: string resources, image indexes, the node under the mouse used by edit
        /// and delete, and the dialog that is currently open.
        /// </summary>
        private SharedGUIdata sharedGUIdata;

        /// <summary>
        /// The caller's TreeView; this control only adds nodes to it and removes nodes from it.
        /// </summary>
        private TreeView cfgTree;
        /// <summary>
        /// Folder node whose children MakeDestinationTree rebuilds, one per video destination.
        /// </summary>
        internal TreeNode destinationNode;
        internal TreeNode generalNode;
        internal TreeNode settingNode;
        internal TreeNode logSettingsNode;
        internal TreeNode priorityNode;

        /// <summary>
        /// Menu for the log settings node; its one item runs configLogSettings.
        /// </summary>
        private ContextMenu contextMenuLog;
        private MenuItem menuItem17;
        /// <summary>
        /// Menu for a single destination node, with new, edit and delete items.
        /// </summary>
        private ContextMenu contextMenuDestination;
        private MenuItem menuItem9;
        private MenuItem menuItem7;
        private MenuItem menuItem8;
        /// <summary>
        /// Menu for the node keyed TREE_LICENSE; its item runs generalSettingsEdit.
        /// </summary>
        private ContextMenu contextMenuGeneral;
        private MenuItem menuItem5;
        /// <summary>
        /// Menu for the destinations folder; its only item also runs destConfigNew.
        /// </summary>
        private ContextMenu contextMenuDestinations;
        private MenuItem menuItem6;
        /// <summary>
        /// Menu for the priority node; its one item runs generalPriorityEdit.
        /// </summary>
        private ContextMenu contextMenuPriority;
        private MenuItem menuItem18;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private Container components = null;

        public GeneralTree(EnvContainer env, TreeView treeView)
        {
            serverData = env.serverData;
            sharedGUIdata = env.sharedGUIdata;
            cfgTree = treeView;
            // Must run before the nodes are built, because their TagInfo objects capture the
            // context menus, which stay null until this call creates them.
            InitializeComponent();

            generalNode = cfgTree.Nodes.Add(sharedGUIdata.stringResourceManager.GetString("TREE_SETTINGS"));
            generalNode.ImageIndex = sharedGUIdata.folderClosedIx;
            generalNode.SelectedImageIndex = sharedGUIdata.folderClosedIx;
            generalNode.Tag = new TagInfo(default(ItemType), (ContextMenu)null);

            destinationNode = generalNode.Nodes.Add(sharedGUIdata.stringResourceManager.GetString("TREE_MATRIX"));
            destinationNode.ImageIndex = sharedGUIdata.destIx;
            destinationNode.SelectedImageIndex = sharedGUIdata.destIx;
            destinationNode.Tag = new TagInfo(ItemType.destinations, contextMenuDestinations);

            settingNode = generalNode.Nodes.Add(sharedGUIdata.stringResourceManager.GetString("TREE_LICENSE"));
            settingNode.ImageIndex = sharedGUIdata.userRoleIx;
            settingNode.SelectedImageIndex = sharedGUIdata.userRoleIx;
            settingNode.Tag = new TagInfo(ItemType.generalSettings, contextMenuGeneral);

            priorityNode = generalNode.Nodes.Add(sharedGUIdata.stringResourceManager.GetString("TREE_PRIORITY"));
            priorityNode.ImageIndex = sharedGUIdata.userRoleIx;
            priorityNode.SelectedImageIndex = sharedGUIdata.userRoleIx;
            priorityNode.Tag = new TagInfo(ItemType.priorityDefinition, contextMenuPriority);

            logSettingsNode = generalNode.Nodes.Add(sharedGUIdata.stringResourceManager.GetString("TREE_LOG"));
            logSettingsNode.ImageIndex = sharedGUIdata.filterIconIx;
            logSettingsNode.SelectedImageIndex = sharedGUIdata.filterIconIx;
            logSettingsNode.Tag = new TagInfo(ItemType.logsetting, contextMenuLog);
        }

        /// <summary>
        /// Removing everything is the same as withdrawing configuration access: the branch is
        /// detached, but the node objects are kept so they can be reattached.
        /// </summary>
        internal void RemoveAll()
        {
            SetConfigAccess(false);
        }

        /// <summary>
        /// With c false, the root leaves the tree and the license, destination and priority
        /// children leave the root. With c true, they are reattached only when the root is absent,
        /// so a repeated call adds nothing twice.
        /// </summary>
        internal void SetConfigAccess(bool c)
        {
            if (c == false)
            {
                if (cfgTree.Nodes.Contains(generalNode))
                {
                    cfgTree.Nodes.Remove(generalNode);
                }
                // logSettingsNode is not detached here, so it stays under the root and, after a
                // reattach, comes before the three children added back below.
                if (generalNode.Nodes.Contains(settingNode))
                {
                    generalNode.Nodes.Remove(settingNode);
                }

                if (generalNode.Nodes.Contains(destinationNode))
                {
                    generalNode.Nodes.Remove(destinationNode);
                }
                if (generalNode.Nodes.Contains(priorityNode))
                {
                    generalNode.Nodes.Remove(priorityNode);
                }
            }
            else
            {
                if (cfgTree.Nodes.Contains(generalNode) == false)
                {
                    cfgTree.Nodes.Add(generalNode);
                    generalNode.Nodes.Add(settingNode);
                    generalNode.Nodes.Add(destinationNode);
                    generalNode.Nodes.Add(priorityNode);
                }
            }
        }

        internal void MakeDestinationTree()
        {
            // Existing child nodes are dropped first, so each call yields exactly the server's
            // current list.
            destinationNode.Nodes.Clear();
            ArrayList list = serverData.getAllObjects(typeof(VideoDestinationDetail), "");
            // The fetched list replaces the cached copy before any nodes are made, even when it is
            // null.
            serverData.videoDestinations = list;
            if (list != null)
            {
                foreach (VideoDestinationDetail videoDestinationDetail in list)
                {
                    TreeNode destNode = destinationNode.Nodes.Add(videoDestinationDetail.name);
                    destNode.ImageIndex = sharedGUIdata.destIx;
                    destNode.SelectedImageIndex = sharedGUIdata.destIx;
                    // The destination id is stored as a string in the ItemID; destConfigEdit and
                    // destConfigDelete later read it back from the node under the mouse.
                    destNode.Tag = new TagInfo(new ItemID(ItemType.destination, videoDestinationDetail.id.ToString()), contextMenuDestination);
                }
            }
            // Listeners are notified even when the list was null and the folder is now empty.
            sharedGUIdata.videoDestinationChanged();
        }

        internal void generalSettingsEdit(object sender, EventArgs e)
        {
            // The settings are read fresh from the server with id 0 rather than from the cache; a
            // null result ends the handler without a message.
            GeneralSettings c = (GeneralSettings)serverData.getObject(0, typeof(GeneralSettings));
            if (c == null) return;

            GeneralForm cdf = new GeneralForm(c, sharedGUIdata);

            // openDialog holds the modal form only while it is shown and is cleared as soon as
            // ShowDialog returns.
            sharedGUIdata.openDialog = cdf;

            DialogResult dr = cdf.ShowDialog();	// Dont need parent here since its not changing parents
            sharedGUIdata.openDialog = null;
            if (dr == DialogResult.OK)
            {
                // On OK, the edited object is saved and also stored as serverData.generalSettings,
                // so the cache matches what was saved.
                serverData.saveObject("", typeof(GeneralSettings), cdf.generalSettings);
                serverData.generalSettings = cdf.generalSettings;
            }
        }

        internal void configLogSettings(object sender, EventArgs e)
        {
            GeneralSettings c = (GeneralSettings)serverData.getObject(0, typeof(GeneralSettings));
            if (c == null) return;

            // This form edits the same GeneralSettings object as generalSettingsEdit, and the
            // whole object is saved on OK.
            LogSettingsForm cdf = new LogSettingsForm(c, sharedGUIdata);

            sharedGUIdata.openDialog = cdf;

            DialogResult dr = cdf.ShowDialog();	// Dont need parent here since its not changing parents
            sharedGUIdata.openDialog = null;
            if (dr == DialogResult.OK)
            {
                serverData.saveObject("", typeof(GeneralSettings), cdf.generalSettings);
                serverData.generalSettings = cdf.generalSettings;
            }
        }


        internal void generalPriorityEdit(object sender, EventArgs e)
        {
            // No current definition is loaded or passed in, and on OK the result is cached in
            // sharedGUIdata rather than in serverData.
            PriorityDefinitionForm cdf = new PriorityDefinitionForm();

            sharedGUIdata.openDialog = cdf;

            DialogResult dr = cdf.ShowDialog();	// Dont need parent here since its not changing parents
            sharedGUIdata.openDialog = null;
            if (dr == DialogResult.OK)
            {
                serverData.saveObject("", typeof(PriorityDefinition), cdf.PriorityDefinition);
                sharedGUIdata.PriorityDefinition = cdf.PriorityDefinition;
            }
        }

        internal void destConfigNew(object sender, EventArgs e)
        {
            // The same form instance is shown again after each duplicate-name error, until the
            // user saves a free name or cancels.
            MatrixForm cdf = new MatrixForm(sharedGUIdata);
            bool ok = true;                                 // Loop until a unique name is given or cancel.
            while (ok)
            {
                sharedGUIdata.openDialog = cdf;

                DialogResult dr = cdf.ShowDialog(); // Don't need to specify any parent here since it's a Dialog.
                sharedGUIdata.openDialog = null;
                if (DialogResult.OK != dr)
                    return;     // Canceled
                VideoDestinationDetail newD = cdf.getDetail();
                string matrixGuid = serverData.getDestinationGuidFromName(newD.name);
                // A null or empty GUID means no destination has this name yet. For example,
                // entering the name A when A already exists returns that destination's GUID, so an
                // error is shown and the dialog repeats.
                if (matrixGuid == null || matrixGuid == "")
                {
                    serverData.saveObject("", typeof(VideoDestinationDetail), newD);
                    ok = false;
                }
                else
                {	//The given name matches an existing destination, so it can't be used
                    Utils.ShowMessageAsError(Strings.ERROR, Strings.DUPLICATENAME, this);
                }
            }
        }

        internal void destConfigEdit(object sender, EventArgs e)
        {
            // The target comes from the node under the mouse kept in sharedGUIdata, not from the
            // tree's selection; if there is no such node, there is nothing to edit.
            if (sharedGUIdata.treeNodeUnderMouse == null)
            {
                return;
            }
            TagInfo ti = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
            // Nodes tagged by MakeDestinationTree carry ItemType.destination; any other item type
            // ends the handler.
            if (ti.itemID.TypeOfID != ItemType.destination)
            {
                return;
            }
            // The destination is reloaded from the server by its id rather than built from the
            // tree node.
            VideoDestinationDetail newD = (VideoDestinationDetail)serverData.getObject(ti.itemID.ID, typeof(VideoDestinationDetail));
            if (newD == null) return;
            MatrixForm cdf = new MatrixForm(sharedGUIdata);
            cdf.setDetail(newD);
            bool ok = true;								// Loop until a unique name is given or cancel.
            while (ok)
            {
                sharedGUIdata.openDialog = cdf;
                DialogResult dr = cdf.ShowDialog();		// Don't need to specify any parent here since it's a Dialog.
                sharedGUIdata.openDialog = null;
                if (DialogResult.OK != dr)
                    return;             // Canceled

                newD = cdf.getDetail();
                string matrixGuid = serverData.getDestinationGuidFromName(newD.name);
                // A name match is accepted when the GUID found is this destination's own id, so
                // saving without renaming works. A GUID that belongs to another destination
                // triggers the error, and the dialog is shown again.
                if (matrixGuid == null || matrixGuid == "" || matrixGuid == newD.id.ToString())
                {
                    serverData.saveObject("", typeof(VideoDestinationDetail), newD);
                    ok = false;
                }
                else
                {	//The given name matches an existing destination, so it can't be used
                    Utils.ShowMessageAsError(Strings.ERROR, Strings.DUPLICATENAME, this);
                }
            }
        }

        internal void destConfigDelete(object server, System.EventArgs e)
        {
            if (sharedGUIdata.treeNodeUnderMouse == null)
            {
                return;
            }
            TagInfo ti = (TagInfo)sharedGUIdata.treeNodeUnderMouse.Tag;
            if (ti.itemID.TypeOfID != ItemType.destination)
            {
                return;
            }
            string destID = ti.itemID.ID;
            // Deletion needs a Yes to a confirmation that names the node's text; any other answer
            // leaves the destination in place.
            if (destID != null)
            {
                if (Utils.ShowMessageYesNoButtons(Strings.CONFIRM,
                    string.Format(Strings.REMOVEDESTINATION, sharedGUIdata.treeNodeUnderMouse.Text), this) == DialogResult.Yes)
                {
                    serverData.deleteObject(typeof(VideoDestinationDetail), destID);
                }
            }
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on an explicit Dispose call, not from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralTree));
            this.contextMenuLog = new System.Windows.Forms.ContextMenu();
            this.menuItem17 = new System.Windows.Forms.MenuItem();
            this.contextMenuDestination = new System.Windows.Forms.ContextMenu();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.contextMenuGeneral = new System.Windows.Forms.ContextMenu();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.contextMenuPriority = new System.Windows.Forms.ContextMenu();
            this.contextMenuDestinations = new System.Windows.Forms.ContextMenu();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // contextMenuLog
            // 
            this.contextMenuLog.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem17});
            // 
            // menuItem17
            // 
            this.menuItem17.Index = 0;
            resources.ApplyResources(this.menuItem17, "menuItem17");
            this.menuItem17.Click += new System.EventHandler(this.configLogSettings);
            // 
            // contextMenuDestination
            // 
            this.contextMenuDestination.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem9,
            this.menuItem7,
            this.menuItem8});
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 0;
            resources.ApplyResources(this.menuItem9, "menuItem9");
            this.menuItem9.Click += new System.EventHandler(this.destConfigNew);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 1;
            resources.ApplyResources(this.menuItem7, "menuItem7");
            this.menuItem7.Click += new System.EventHandler(this.destConfigEdit);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 2;
            resources.ApplyResources(this.menuItem8, "menuItem8");
            this.menuItem8.Click += new System.EventHandler(this.destConfigDelete);
            // 
            // contextMenuGeneral
            // 
            this.contextMenuGeneral.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem5});
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 0;
            resources.ApplyResources(this.menuItem5, "menuItem5");
            this.menuItem5.Click += new System.EventHandler(this.generalSettingsEdit);
            // 
            // menuItem18
            // 
            this.menuItem18.Index = 0;
            resources.ApplyResources(this.menuItem18, "menuItem18");
            this.menuItem18.Click += new System.EventHandler(this.generalPriorityEdit);
            // 
            // contextMenuPriority
            // 
            this.contextMenuPriority.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem18});
            // 
            // contextMenuDestinations
            // 
            this.contextMenuDestinations.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem6});
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 0;
            resources.ApplyResources(this.menuItem6, "menuItem6");
            this.menuItem6.Click += new System.EventHandler(this.destConfigNew);
            // 
            // GeneralTree
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "GeneralTree";
            this.ResumeLayout(false);
        }
    }
}
