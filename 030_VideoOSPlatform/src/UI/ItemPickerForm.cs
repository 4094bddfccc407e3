#define CODE_ANALYSIS

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Platform.Admin;

namespace VideoOS.Platform.UI
{
    /// <summary>
    /// Tree view for Items.
    /// This form will present all Items available from ItemManager in a tree view using an ImageList for displaying icons. Note that ItemManager
    /// should be re-initialized before this form is created so we make sure data is up-to-date.
    /// When fields CategoryFilter or KindFilter are set, they will be used when deciding if a note is selectable by the user.
    /// </summary>
    public class ItemPickerForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Arguments provided to validation event when user attempts to "Accept" the selection
        /// </summary>
        public class ValidateEventArgs
        {
            /// <summary>Get; Set; the item being selected</summary>
            public Item Item { get; set; }
            /// <summary>Get; Set; whether the user should be allowed to actually accept the selection</summary>
            public bool AcceptSelection { get; set; }
        }

        /// <summary>
        /// Arguments provided to event that is fired once for each Item decide if the Item should be visible in the list
        /// </summary>
        public class IsItemVisibleEventArgs
        {
            /// <summary>Get; Set; Item that is being evaluated for visibility</summary>
            public Item Item { get; set; }

            /// <summary>
            /// Set result
            /// Get; Set;
            /// </summary>
            public bool Visible { get; set; }
        }


        /// <summary>
        /// Delegate used to validate whether the user can accept the picker window by clicking Ok
        /// </summary>
        /// <param name="e">Response data</param>
        public delegate void ValidateSelectionHandler(ValidateEventArgs e);

        /// <summary>
        /// Delegate used to determine which items in the tree view should be visible to the user
        /// </summary>
        /// <param name="e">Response data</param>
        public delegate void IsItemVisibleHandler(IsItemVisibleEventArgs e);

        private Guid _kind;
        private bool _categoryFilter;
        private bool _kindFilter;
        private Admin.Category _category = Admin.Category.VideoIn;
        private Item _selectedItem;
        private bool _ignoreClicks;
        private bool _autoAccept;
        private bool _physicalHierarchy;
        /// <summary>
        /// True until an Init call chooses a hierarchy, so folders of both kinds pass the
        /// visibility check.
        /// </summary>
        private bool _ignoreHierarchy = true;
        /// <summary>
        /// Keys are the ancestor kinds of KindFilter; only ContainsKey is used on it.
        /// </summary>
        private Hashtable _kindParents = new Hashtable();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TreeView treeViewItems;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelTop;
        private CheckBox checkBoxGroupHierarchy;

        /// <summary>
        /// Initializes a new instance of the ItemPickerForm class.
        /// </summary>
        public ItemPickerForm()
        {
            InitializeComponent();

            // OK stays disabled until TrySelect accepts an item.
            buttonOK.Enabled = false;
            ShowDisabledItems = false;
            AutoExpand = true;

            Icon = VideoOS.Platform.Resources.Images.SDK_general;

            ClientControl.Instance.RegisterUIControlForAutoTheming(this);
        }

        /// <summary>
        /// Assign this member to allow Items of a certain Category to be selected (but shown)
        /// </summary>
        public Admin.Category CategoryFilter
        {
            get { return _category; }
            set
            {
                _category = value;
                // Assigning any value turns the category filter on, even the default VideoIn.
                _categoryFilter = true;
            }
        }

        /// <summary>
        /// Assign this member to allow Items of a certain Kind to be selected (but shown)
        /// </summary>
        public Guid KindFilter
        {
            get { return _kind; }
            set
            {
                _kind = value;
                _kindFilter = true;
                // Only the ancestor kinds of the filter kind are collected, never the kind itself,
                // so the containers that lead to it stay visible. For kind K whose parent is P,
                // whose parent Q has an empty ParentKind, the set ends as {P, Q}. Clearing first
                // drops the ancestors of a previous filter.
                _kindParents.Clear();
                Admin.ItemNode itemNode = VideoOS.Platform.Util.PluginManager.GetItemNode(_kind);
                while (itemNode != null && itemNode.ParentKind != Guid.Empty)
                {
                    itemNode = VideoOS.Platform.Util.PluginManager.GetItemNode(itemNode.ParentKind);
                    if (itemNode != null)
                        _kindParents[itemNode.ItemKind] = true;
                }
            }
        }

        /// <summary>
        /// Get; Set (Optional); the label shown above the tree showing Items
        /// </summary>
        public string TopLabel
        {
            get { return labelTop.Text; }
            set { labelTop.Text = value; }
        }

        /// <summary>
        /// Get; Set (Optional); If set to true, will cause the form to automatically get accepted and closed if a valid Item 
        /// is selected. If set to false, the Ok button must be clicked in order to accept the selection. Set to false by default.
        /// </summary>
        public bool AutoAccept
        {
            get { return _autoAccept; }
            set
            {
                _autoAccept = value;
                // OK is hidden because an accepted click closes the dialog.
                buttonOK.Visible = !value;
            }
        }

        /// <summary>
        /// Get; Set (Optional); Will inform the form to automatically expand an Item if it is the only child node when
        /// attempting to expand another. Applies to both states of expanding an Item.
        /// </summary>
        public bool AutoExpand
        {
            get;
            set;
        }

        ///<summary>
        ///Initialize the ItemPickerForm.
        ///</summary>
        ///<remarks>
        /// The ItemPickerForm may be poulated in two ways. Either by passing in a list of Items (and nothing
        /// more) or by letting the ItemPickerForm determine what to show. In the later case, this method must be called
        /// since there is no way for the ItemPickerForm to tell when it is time to actually populate the Item tree.
        ///</remarks>
        public void Init()
        {
            // FillTreeView appends icons to this list, so it must be assigned before filling.
            treeViewItems.ImageList = Util.ImageListClone;

            // After this only folders of the chosen hierarchy are shown; the field starts true.
            _ignoreHierarchy = false;

            FillTreeView(_physicalHierarchy);
        }

        ///<summary>
        ///Initialize the ItemPickerForm.
        ///</summary>
        ///<param name="topLevelItems">
        ///List of top level Items to be shown. Children will be available by expanding.
        ///</param>
        ///<remarks>
        /// The ItemPickerForm may be populated in two ways. Either by passing in a list of Items (and nothing
        /// more) or by letting the ItemPickerForm determine what to show. In the former case, this method must be 
        /// called with a list of Items that should be shown. However, before calling this Init, all filter properties must 
        /// be setup since these will be evaluated when the Item list is displayed.
        ///</remarks>
        public void Init(List<Item> topLevelItems)
        {
            checkBoxGroupHierarchy.Visible = false;
            // Folders of both hierarchies are shown; _physicalHierarchy is left as it is.
            _ignoreHierarchy = true;

            // Must be assigned before FillTreeView, which appends icons to it.
            treeViewItems.ImageList = Util.ImageListClone;

            FillTreeView(topLevelItems);
        }

        /// <summary>
        /// Initialize the ItemPickerForm.
        /// </summary>
        /// <param name="topLevelItems">List of top level Items to be shown. Children will be available by expanding.</param>
        /// <param name="itemHierarchy">Setting the value for what potion of the hierarchy to show, system or client side</param>
        /// <remarks>
        /// The ItemPickerForm may be populated in two ways. Either by passing in a list of Items (and nothing
        /// more) or by letting the ItemPickerForm determine what to show. In the former case, this method must be 
        /// called with a list of Items that should be shown. However, before calling this Init, all filter properties must 
        /// be setup since these will be evaluated when the Item list is displayed.
        /// </remarks>
        public void Init(List<Item> topLevelItems, ItemHierarchy itemHierarchy)
        {
            checkBoxGroupHierarchy.Visible = false;

            // Both shows either folder kind; UserDefined leaves both flags false, so only
            // user-defined folders show.
            _ignoreHierarchy = itemHierarchy == ItemHierarchy.Both;
            _physicalHierarchy = itemHierarchy == ItemHierarchy.SystemDefined;

            treeViewItems.ImageList = Util.ImageListClone;

            FillTreeView(topLevelItems);
        }

        /// <summary>
        /// Get; Set (Optional); Used if a certain Item must be pre-selected
        /// </summary>
        public Item SelectedItem
        {
            // Matched against children as they are loaded on expand; after an accepted selection
            // it holds that item.
            get { return _selectedItem; }
            set { _selectedItem = value; }
        }

        /// <summary>
        /// Get; Set (Optional); When set to true, Items whose "Enabled" property is "No" or "False" are shown as well.
        /// Set to false by default for normal usage.
        /// </summary>
        public bool ShowDisabledItems
        {
            get;
            set;
        }

        /// <summary>
        /// Event that is raised when user clicks "OK" button to validate the selection process. If the usage scenario is a "Search and Replace"
        /// or "Search only" type of scanario, this method MUST be used since otherwise the filter properties will cause the "OK" button to be disabled
        /// and the user would never be able to select the Item meeting the search criterias. If the filter properties are not set, all Items will
        /// be selectable by default.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009")]
        public event ValidateSelectionHandler ValidateSelectionEvent;

        /// <summary>
        /// Event that is raised when the ItemPickerForm will display a list of Items in the tree. For each Item in the tree
        /// the event will be raised to ask the event consumer if the Item should indeed be visible. This allows the ItemPickerForm to receive
        /// additional information that may or may not be filter related, but anyway be used to decide what to show to the user. One scenario
        /// could be anonymisation where the client doesn't know whether the Item should be allowed to be seen or not. This can be used to communicate
        /// this
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009")]
        public event IsItemVisibleHandler IsItemVisibleEvent;


        /// <summary>
        /// Build the tree view control for the -physical hierarchy. This will attach all Items to the tree and show the structure as defined
        /// by the Management Application
        /// </summary>
        private void FillTreeView(bool physicalHierarchy)
        {
            using (new WaitCursor())
            {
                List<Item> items = Configuration.Instance.GetItems(physicalHierarchy ? ItemHierarchy.SystemDefined : ItemHierarchy.UserDefined);

                FillTreeView(items);
            }
        }

        /// <summary>
        /// The the same as FillTreeView() but with a list of Items to show as top level and then the children by expanding these.
        /// </summary>
        private void FillTreeView(List<Item> topLevelItems)
        {
            Hashtable consumedIds = new Hashtable();
            using (new WaitCursor())
            {
                // Set while nodes are cleared and added so selection events raised meanwhile do
                // not reach TrySelect.
                _ignoreClicks = true;
                treeViewItems.Nodes.Clear();

                // Sorts in place, so the caller's list is reordered.
                topLevelItems.Sort(delegate (Item i1, Item i2) { return VideoOS.Platform.Util.Sort.NumericStringCompare(i1.Name, i2.Name); });

                foreach (Item item in topLevelItems)
                {
                    try
                    {
                        // Duplicate ObjectIds show once; Guid.Empty is never recorded, so items
                        // without an id are all shown.
                        if (IsItemVisible(item, true) && consumedIds[item.FQID.ObjectId] == null)
                        {
                            TreeNode node = new TreeNode(item.Name);
                            node.Tag = item;
                            Image image = item.IconWithOverlay();
                            if (image != null)
                            {
                                // The index is read before Add, so it points at the slot the image
                                // is about to take. With 10 images loaded, the new one lands at
                                // index 10; adding first would put the index one past it.
                                node.ImageIndex = treeViewItems.ImageList.Images.Count;
                                node.SelectedImageIndex = treeViewItems.ImageList.Images.Count;
                                treeViewItems.ImageList.Images.Add(image);
                            }
                            else
                            {
                                node.ImageIndex = node.SelectedImageIndex = Util.BuiltInItemToImageIndex(item);
                            }

                            // The placeholder child makes the node expandable; OnBeforeExpand
                            // recognises it by its text and replaces it with the real children.
                            if (item.FQID.FolderType != FolderType.No || item.HasChildren != VideoOS.Platform.HasChildren.No)
                                node.Nodes.Add(Resources.Strings.Loading); //Add empty node to get 'clickable'
                            treeViewItems.Nodes.Add(node);

                            if (item.FQID.ObjectId != Guid.Empty)
                                consumedIds[item.FQID.ObjectId] = item;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception for one item is reported and that item skipped; the rest
                        // are still added.
                        EnvironmentManager.Instance.ExceptionHandler("ItemPickerForm::FillTree", ex);
                    }
                }

                // Expanding the lone node raises OnBeforeExpand, which loads its children.
                if (AutoExpand && treeViewItems.Nodes.Count == 1)
                    treeViewItems.Nodes[0].Expand();

                _ignoreClicks = false;
            }
        }

        private void OnAfterExpand(object sender, TreeViewEventArgs e)
        {
        }

        private void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Tag != null && e.Node.Tag is Item)
            {
                Item item = e.Node.Tag as Item;

                // Only the placeholder, or no children at all, triggers a load; nodes already
                // loaded are expanded as they are. An expand that returned no children leaves the
                // node empty, so the next expand asks again.
                if ((e.Node.Nodes.Count == 0) || (e.Node.Nodes[0].Text == Resources.Strings.Loading))
                {
                    _ignoreClicks = true;
                    e.Node.Nodes.Clear();
                    // The node travels as callerReference and BuildNodes casts it back; the flag
                    // set above is cleared there.
                    item.GetChildrenAsync(new AsyncItemsHandler(BuildNodes), TopLevelControl, e.Node);
                }
            }
        }

        private void BuildNodes(List<Item> children, object callerReference)
        {
            try
            {
                // callerReference is the node passed by OnBeforeExpand.
                TreeNode node = (TreeNode)callerReference;
                if (children != null && children.Count > 0)
                {
                    TreeNode nodeToSelect = null;
                    Hashtable consumedIds = new Hashtable();
                    children.Sort(delegate (Item i1, Item i2) { return VideoOS.Platform.Util.Sort.NumericStringCompare(i1.Name, i2.Name); });

                    foreach (Item item in children)
                    {
                        if (IsItemVisible(item, false) && consumedIds[item.FQID.ObjectId] == null)
                        {
                            TreeNode itemNode = new TreeNode(item.Name);
                            itemNode.Tag = item;
                            Image image = item.IconWithOverlay();
                            if (image != null)
                            {
                                itemNode.ImageIndex = treeViewItems.ImageList.Images.Count;
                                itemNode.SelectedImageIndex = treeViewItems.ImageList.Images.Count;
                                treeViewItems.ImageList.Images.Add(image);
                            }
                            else
                            {
                                itemNode.ImageIndex = itemNode.SelectedImageIndex = Util.BuiltInItemToImageIndex(item);
                            }

                            if (item.FQID.FolderType != FolderType.No || item.HasChildren != VideoOS.Platform.HasChildren.No)
                                itemNode.Nodes.Add(Resources.Strings.Loading); //Add empty node to get 'clickable'
                            else
                            {
                                if (item.FQID.Kind == Kind.Camera)
                                {
                                    // KindFilter reads Guid.Empty until a kind filter is set, and
                                    // CategoryFilter reads VideoIn until a category is set. So
                                    // with no filters at all presets are still loaded, and only an
                                    // explicit TriggerOut category matches here.
                                    if (CategoryFilter == Admin.Category.TriggerOut || KindFilter == Kind.Preset || KindFilter == Guid.Empty)
                                    {
                                        // Presets are fetched synchronously and added without
                                        // IsItemVisible, so the visibility callback never sees
                                        // them.
                                        List<Item> presetChildren = item.GetChildren();

                                        if (presetChildren != null && presetChildren.Count > 0)
                                        {
                                            presetChildren.Sort(delegate (Item i1, Item i2) { return VideoOS.Platform.Util.Sort.NumericStringCompare(i1.Name, i2.Name); });
                                            foreach (Item presetItem in presetChildren)
                                            {
                                                TreeNode c = new TreeNode(presetItem.Name);
                                                c.Tag = presetItem;
                                                // A preset gets a built-in icon only when its kind
                                                // is in the table; otherwise its image index is left
                                                // unset.
                                                if (Util.KindToImageIndex.ContainsKey(presetItem.FQID.Kind))
                                                {
                                                    c.ImageIndex = c.SelectedImageIndex = Util.KindToImageIndex[presetItem.FQID.Kind];
                                                }
                                                itemNode.Nodes.Add(c);

                                                // A preset matches only when the preselected item is
                                                // itself a preset, compared by its id string. A
                                                // later match, preset or child, replaces an earlier
                                                // one.
                                                if (_selectedItem != null)
                                                {
                                                    if (_selectedItem.FQID.Kind == Kind.Preset &&
                                                        (presetItem.FQID.ObjectIdString == _selectedItem.FQID.ObjectIdString))
                                                        nodeToSelect = c;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Dropping the node also keeps its id out of
                                            // consumedIds, so a later child with the same ObjectId
                                            // can still be added.
                                            if (CategoryFilter == Admin.Category.TriggerOut || KindFilter == Kind.Preset)
                                                itemNode = null; // Camera with no presets should no be accepted when TriggerOut is used or a specific preset class is required
                                        }
                                    }
                                }
                            }

                            if (itemNode != null)
                            {
                                node.Nodes.Add(itemNode);
                                if (_selectedItem != null)
                                {
                                    if (item.FQID.ObjectId == _selectedItem.FQID.ObjectId)
                                        nodeToSelect = itemNode;
                                }

                                if (item.FQID.ObjectId != Guid.Empty)
                                    consumedIds[item.FQID.ObjectId] = item;
                            }
                        }
                    }

                    // The flag stays set while expanding and selecting, so the AfterSelect raised
                    // by these calls does not run TrySelect. A null nodeToSelect clears the
                    // selection.
                    _ignoreClicks = true;
                    node.Expand();
                    treeViewItems.SelectedNode = nodeToSelect;

                    // For a lone child the flag is left set; the nested expand loads through
                    // OnBeforeExpand and BuildNodes, which clears it when done.
                    if (AutoExpand && node.Nodes.Count == 1)
                    {
                        node.Nodes[0].Expand();
                    }
                    else
                        _ignoreClicks = false;
                }
                else
                {
                    _ignoreClicks = false;
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionDialog("ItemPickerForm", ex);
            }
        }

        private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.Tag != null && e.Node.Tag is Item)
            {
                // Clicks are ignored while a load is in progress, except when the tree has a
                // single top-level node.
                if (!_ignoreClicks || (treeViewItems.Nodes.Count == 1))
                {
                    Item item = e.Node.Tag as Item;
                    TrySelect(item);
                }
            }
            // Any click clears the flag, so at most one click is swallowed while it is set.
            _ignoreClicks = false;
        }

        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (treeViewItems.SelectedNode != null)
            {
                if (!_ignoreClicks)
                {
                    // With AutoAccept an accepted selection closes the dialog, so only a mouse
                    // click may select; moving the selection with the keyboard does not accept or
                    // close anything.
                    if (!AutoAccept)
                    {
                        Item item = treeViewItems.SelectedNode.Tag as Item;
                        if (item != null)
                        {
                            TrySelect(item);
                        }
                    }
                }
            }
        }

        private void TrySelect(Item item)
        {
            bool allowSelection = false;
            bool conditionalValidation = false;

            // A handler replaces the built-in category and kind rules entirely; it alone decides
            // whether the item is accepted.
            if (ValidateSelectionEvent != null)
            {
                ValidateEventArgs e = new ValidateEventArgs();
                e.Item = item;
                e.AcceptSelection = false; // Initial condition
                ValidateSelectionEvent(e);
                if (e.AcceptSelection)
                    allowSelection = true;
                conditionalValidation = true;

            }
            else
            {
                Admin.Category category = Admin.Category.Unknown;
                if (Util.KindToCategory.ContainsKey(item.FQID.Kind))
                {
                    category = Util.KindToCategory[item.FQID.Kind];
                }

                // Without a handler, a non-folder item is accepted when it matches the category or
                // kind filter, or when no filter is set. Among folders only a system-defined
                // server folder can be accepted, and only when the category filter is Unknown or
                // the kind filter is Server.
                if (item.FQID.FolderType == FolderType.No)
                {
                    if ((_categoryFilter && (_category == category)) ||
                        (_kindFilter && (_kind == item.FQID.Kind)) ||
                        (!_categoryFilter && !_kindFilter))
                        allowSelection = true;
                }
                else if (item.FQID.FolderType == FolderType.SystemDefined && item.FQID.Kind == Kind.Server)
                {
                    if ((_categoryFilter && (_category == Admin.Category.Unknown)) ||
                        (_kindFilter && (_kind == Kind.Server)))
                        allowSelection = true;
                }
            }

            // A rejected item leaves the previous _selectedItem in place but disables OK, so
            // SelectedItem keeps the last accepted item.
            if (allowSelection)
            {
                _selectedItem = item;
                buttonOK.Enabled = true;
                // Accepting closes the dialog at once with OK.
                if (AutoAccept)
                {
                    this.DialogResult = DialogResult.OK;
                    Close();
                    return;
                }

                // We can always enable the OK button if there are no conditions to the selection and the user decides the Select
                // something that is selectable due to the group hierarchy even if it will not match the main kind it is expecting
                // but finding it could be done through extensive search. In this case, we must allow this selection since it may
                // be relevant for the implementer when adding child Items to certain Item instances
                if (conditionalValidation == false)
                    buttonOK.Enabled = true;
            }
            else
                buttonOK.Enabled = false;
        }

        private void OnOK(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OnPhysicalHierarchyChanged(object sender, EventArgs e)
        {
            // The checkbox is checked for the group hierarchy, so its state is inverted here. The
            // designer checks it before the handler is attached, so construction does not fill the
            // tree. Each change reloads from Configuration, replacing any list passed to Init;
            // Init with a list hides the checkbox.
            _physicalHierarchy = !checkBoxGroupHierarchy.Checked;
            FillTreeView(_physicalHierarchy);
        }

        private bool IsItemVisible(Item item, bool topLevel)
        {
            // The callback is asked only about items that pass the built-in filters, so it can
            // hide items but never reveal them; it starts from Visible = true.
            bool visible = IsItemVisibleBeforePluginCheck(item, topLevel);

            if (visible && IsItemVisibleEvent != null)
            {
                IsItemVisibleEventArgs args = new IsItemVisibleEventArgs { Item = item, Visible = true };
                IsItemVisibleEvent(args);
                visible = args.Visible;
            }

            return visible;
        }

        private bool IsItemVisibleBeforePluginCheck(Item item, bool topLevel)
        {
            bool enabled = true;

            if (item.Properties != null && item.Properties.ContainsKey("Enabled"))
            {
                string enabledValue = item.Properties["Enabled"];
                if (enabledValue != null)
                {
                    // Only "No" or "False", in any case, hide the item; a missing property or a
                    // null value counts as enabled.
                    if (string.Compare(enabledValue, "No", StringComparison.OrdinalIgnoreCase) == 0
                        || string.Compare(enabledValue, "False", StringComparison.OrdinalIgnoreCase) == 0)
                        enabled = false;
                }
            }
            if (!ShowDisabledItems && !enabled)
                return false;


            // Support pub/priv folder
            if (item.FQID.FolderType == FolderType.No ||
                (item.FQID.FolderType == FolderType.SystemDefined && (_physicalHierarchy || _ignoreHierarchy)) ||
                (item.FQID.FolderType == FolderType.UserDefined && (!_physicalHierarchy || _ignoreHierarchy)) ||
                ((item.FQID.Kind == Kind.Server) && topLevel))
            {
                // Reached for non-folder items, for folders of the hierarchy in use (either kind
                // when _ignoreHierarchy is set) and for top-level servers; other folders are
                // hidden.
                Admin.Category category = Admin.Category.Unknown;
                if (Util.KindToCategory.ContainsKey(item.FQID.Kind))
                {
                    category = Util.KindToCategory[item.FQID.Kind];
                }

                bool matchCategory = _categoryFilter && (_category == category);
                // Below the top level every Folder-kind item passes, so the filtered kind can be
                // reached inside it.
                bool matchKind = (_kindFilter && (_kind == item.FQID.Kind)) || (!topLevel && (Kind.Folder == item.FQID.Kind));
                bool matchingParentFolders = _kindFilter && (_kindParents.ContainsKey(item.FQID.Kind));
                // With the TriggerOut category, cameras show so their presets can be picked.
                bool showTriggerOutCamera = _categoryFilter && _category == Admin.Category.TriggerOut && (item.FQID.Kind == Kind.Camera);
                // Cameras are shown when presets are wanted because presets are loaded as their
                // children. This reads _kind, which stays Guid.Empty until a kind filter is set.
                bool showPresetCamera = (item.FQID.Kind == Kind.Camera) && (_kind == Kind.Preset);
                // Servers with no mapped category are shown under any filter so their children can
                // be reached.
                bool showServer = (category == Admin.Category.Unknown) && (item.FQID.Kind == Kind.Server);

                // No filter then show disregarding category
                if (!_categoryFilter && !_kindFilter)
                    return true;

                // Category OR kind match
                return matchCategory || showTriggerOutCamera || matchKind || showPresetCamera || showServer || matchingParentFolders;
            }
            return false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemPickerForm));
            this.treeViewItems = new System.Windows.Forms.TreeView();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelTop = new System.Windows.Forms.Label();
            this.checkBoxGroupHierarchy = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // treeViewItems
            // 
            resources.ApplyResources(this.treeViewItems, "treeViewItems");
            this.treeViewItems.Name = "treeViewItems";
            this.treeViewItems.Tag = "";
            this.treeViewItems.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnBeforeExpand);
            this.treeViewItems.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterExpand);
            this.treeViewItems.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterSelect);
            this.treeViewItems.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.OnNodeMouseClick);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.OnOK);
            // 
            // labelTop
            // 
            resources.ApplyResources(this.labelTop, "labelTop");
            this.labelTop.Name = "labelTop";
            // 
            // checkBoxGroupHierarchy
            // 
            resources.ApplyResources(this.checkBoxGroupHierarchy, "checkBoxGroupHierarchy");
            this.checkBoxGroupHierarchy.Checked = true;
            this.checkBoxGroupHierarchy.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxGroupHierarchy.Name = "checkBoxGroupHierarchy";
            this.checkBoxGroupHierarchy.UseVisualStyleBackColor = true;
            this.checkBoxGroupHierarchy.CheckedChanged += new System.EventHandler(this.OnPhysicalHierarchyChanged);
            // 
            // ItemPickerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxGroupHierarchy);
            this.Controls.Add(this.labelTop);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.treeViewItems);
            this.Name = "ItemPickerForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
