/*
 * Shows a two-pane picker for platform items: on the left, Group and Server tree tabs built from
 * item lists the caller supplies; on the right, the list of chosen items with Add and Remove
 * buttons. The ItemsToSelectFrom setters sort each list, pass every item through IsItemVisible
 * against the category and kind filter tables, and turn it into a tree node; deeper levels load
 * only when a node is expanded, through GetChildrenAsync calling back into BuildNodes. Selecting a
 * node runs SelectItem, which either enables Add or, in single-select mode, records the item at
 * once and raises CloseDialog. OnAdd and OnRemove keep the _selectedItems table and the nodes of
 * treeViewSelected in step, and each change raises ItemsSelectedChangedEvent. Changing a filter
 * dropdown rewrites the filter tables and replays the stored item lists through their setters, so
 * the trees are rebuilt. RebuildDropdowns fills both dropdowns and must run again, through Init or
 * a filter setter, whenever the filters change.
 */
#define CODE_ANALYSIS
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;
using VideoOS.Platform.Resources;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.UI
{
    /// <summary>
    /// This control is part of the ItemPicker. It can be used to build your own item picker user interface.
    /// </summary>
    /// <remarks>
    /// The ItemPickerUserControl handles the same way the ItemPickerForm does, so please see this documentation.
    /// </remarks>
    public class ItemPickerUserControl : UserControl
    {
        /// <summary>
        /// Fired when an item has been picked in single select mode and the hosting dialog can close.
        /// </summary>
        public event EventHandler CloseDialog;

        /// <summary>
        /// Combined list behind both tabs. When it is non-empty, the filter-change handlers replay
        /// it. Otherwise they replay the two per-tab lists below.
        /// </summary>
        private List<Item> _itemsToSelectFrom = new List<Item>();
        /// <summary>
        /// Kept only so OnCategoryChanged and OnTypeFilterChanged can rebuild the Server tree after
        /// a filter change.
        /// </summary>
        private List<Item> _itemsToSelectFromServer = new List<Item>();
        /// <summary>
        /// Kept only so the filter-change handlers can rebuild the Group tree.
        /// </summary>
        private List<Item> _itemsToSelectFromGroup = new List<Item>();
        /// <summary>
        /// Maps the string from SelectedItemKey to the chosen Item. ItemsSelected reads from this
        /// table, and the nodes of treeViewSelected mirror it. Enumeration order is the Hashtable's
        /// own order, not the order in which items were added.
        /// </summary>
        private Hashtable _selectedItems = new Hashtable();
        private bool _singleSelect;
        /// <summary>
        /// Keys are Admin.Category values and each value is just true; lookups only test for
        /// non-null. An empty table means no category restriction.
        /// </summary>
        private Hashtable _categoryFilter = new Hashtable();
        /// <summary>
        /// Holds exactly the kinds passed to KindFilter. It limits the kind dropdown and decides
        /// which kinds SelectItem accepts; the trees are not filtered by it.
        /// </summary>
        private Hashtable _kindFilterProgram = new Hashtable();
        /// <summary>
        /// Decides tree visibility. It holds the chosen kinds plus their ancestor kinds, so parent
        /// nodes stay visible for navigation. Because SelectItem checks _kindFilterProgram instead,
        /// those ancestor nodes cannot be added.
        /// </summary>
        private Hashtable _kindFilterUser = new Hashtable();
        /// <summary>
        /// This and the next three positions are captured in the constructor from the designer
        /// layout. AdjustHeaderLocation moves the header controls back to them.
        /// </summary>
        private Point _labelCategoryLocation;
        private Point _comboBoxCategoryFilterLocation;
        private Point _labelKindLocation;
        private Point _comboBoxKindFilterLocation;
        /// <summary>
        /// Default position of the trees panel, just below a 42-pixel header.
        /// </summary>
        private Point _panelTreesOriginalLocation = new Point(0, 42);
        private bool _categoryUserSelectable = true;
        private bool _kindUserSelectable = true;
        /// <summary>
        /// One image list shared by all three trees, so an ImageIndex means the same icon in every
        /// tree. BuildTreeNode appends item-specific icons to it, so it grows each time nodes are
        /// rebuilt.
        /// </summary>
        private ImageList _modifiedImageList;
        /// <summary>
        /// Header height used when only one of the two dropdowns is shown.
        /// </summary>
        private int _topPanelComboboxHeight = 42;
        /// <summary>
        /// True while RebuildDropdowns clears and refills the combos. Those changes raise
        /// SelectedIndexChanged, and the handlers return early so filters and trees are left
        /// untouched.
        /// </summary>
        private bool _buildingDropDowns;
        private IContainer components;
        private System.Windows.Forms.Panel panelTrees;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageGroup;
        private System.Windows.Forms.TabPage tabPageServer;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.TreeView treeViewSelected;
        private System.Windows.Forms.TreeView treeViewGroup;
        private System.Windows.Forms.TreeView treeViewServer;
        private System.Windows.Forms.Label labelSelected;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelCategory;
        private System.Windows.Forms.Label labelKind;
        private System.Windows.Forms.ComboBox comboBoxCategoryFilter;
        private System.Windows.Forms.ComboBox comboBoxKind;

        /// <summary>
        /// Constructor
        /// </summary>
        public ItemPickerUserControl()
        {
            // Must come first, because the lines below read control locations and assign image
            // lists to controls it creates.
            InitializeComponent();
            ShowDisabledItems = false;
            // The designer positions are saved before anything moves them; AdjustHeaderLocation
            // can only restore what was captured here.
            _labelCategoryLocation = labelCategory.Location;
            _labelKindLocation = labelKind.Location;
            _comboBoxCategoryFilterLocation = comboBoxCategoryFilter.Location;
            _comboBoxKindFilterLocation = comboBoxKind.Location;
            // The same instance is handed to all three trees. Indexes computed from the Group
            // tree's list in BuildTreeNode are therefore valid in the Server and Selected trees
            // too.
            _modifiedImageList = Util.ImageListClone;
            treeViewGroup.ImageList = _modifiedImageList;
            treeViewServer.ImageList = _modifiedImageList;
            treeViewSelected.ImageList = _modifiedImageList;
        }

        /// <summary>
        /// Builds the category and kind filter dropdowns.
        /// </summary>
        public void Init()
        {
            // RebuildDropdowns fills a combo only while its Visible reads true. With
            // CategoryUserSelectable or KindUserSelectable false, that dropdown is not filled.
            RebuildDropdowns();
        }

        /// <summary>
        /// Called to validate a selection when user tries to add a new selection.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009")]
        public event ItemPickerForm.ValidateSelectionHandler ValidateSelectionEvent;

        /// <summary>
        /// Called to indicate if an item is visible or not.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009")]
        public event ItemPickerForm.IsItemVisibleHandler IsItemVisibleEvent;

        /// <summary>
        /// Called when list of selected items is changed.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009")]
        public event EventHandler ItemsSelectedChangedEvent;

        /// <summary>
        /// List of items to be picked from - the items may be of types: SolutionItem, TopNode, DomainType, ServerItem or Item.
        /// SolutionItem, TopNode, ServerItem or Item.
        /// </summary>
        /// <code>
        ///	// The items used with ItemsToSelectFrom can be from different Kinds,
        ///	// i.e. set Item.FQID.Kind to Camera or Server or other Kind.
        /// 
        /// List&lt;Item&gt; items = new List&lt;Item&gt;();
        /// 
        /// // Example 1. Setting up a Server
        ///	Item serverItem1 = new Item();
        ///	serverItem1.FQID.Kind = Kind.Server;
        ///	serverItem1.Name = "VideoOS server";
        ///	serverItem1.FQID.ServerId = new ServerId(VideoServer.DefaultMediaDatabaseID);
        ///	serverItem1.FQID.ObjectId = new Guid(VideoServer.DefaultMediaDatabaseID);
        ///	serverItem1.FQID.ParentId = null;
        /// 
        /// 
        /// // Example 2. Setting up a Camera
        ///	 Item cameraItem1 = new Item();
        ///	 cameraItem1.FQID.Kind = Kind.Camera;
        ///	 cameraItem1.Name = "Camera";
        ///	 cameraItem1.FQID.ServerId = new ServerId(VideoServer.DefaultMediaDatabaseID);
        ///	 // ObjectId must match some camera ID on a given server
        ///	 Guid objectId = new Guid("{5ae9acf2-1322-4022-8f50-e3b33c900684}");   
        ///	 cameraItem1.FQID.ObjectId = new Guid(objectId);  
        ///	 cameraItem1.FQID.ParentId = null;
        ///		
        ///	// 3. Now we have two items - serverItem1 and cameraItem1
        /// 
        ///	items.Add(serverItem1);
        ///	items.Add(cameraItem1);
        ///	itemPickerUserControl1.ItemsToSelectFrom = items;
        /// 
        /// </code>
        public List<Item> ItemsToSelectFrom
        {
            set
            {
                // The list is stored so a later filter change can replay it through this same
                // setter. Null is stored as well, and in that case both trees are left empty.
                _itemsToSelectFrom = value;

                // Both trees are cleared and rebuilt from this one list. Setting it replaces
                // whatever ItemsToSelectFromGroup or ItemsToSelectFromServer put there.
                this.treeViewGroup.Nodes.Clear();
                this.treeViewServer.Nodes.Clear();
                if (value != null)
                {
                    // List.Sort works in place, so the caller's list is reordered by
                    // Sort.NumericStringCompare on Name.
                    value.Sort((i1, i2) => Sort.NumericStringCompare(i1.Name, i2.Name));
                    foreach (Item item in value)
                    {
                        try
                        {
                            // An item is tested twice, once with the Server-tree folder rules and
                            // once with the Group-tree rules. It can land in both trees, each time
                            // with a separately built node, and its icon is added to the image
                            // list again.
                            if (IsItemVisible(item, true, false))
                            {
                                TreeNode node = BuildTreeNode(item);
                                this.treeViewServer.Nodes.Add(node);
                            }
                            if (IsItemVisible(item, true, true))
                            {
                                TreeNode node = BuildTreeNode(item);
                                this.treeViewGroup.Nodes.Add(node);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception is reported for this item alone, and the loop carries
                            // on with the remaining items.
                            EnvironmentManager.Instance.ExceptionHandler("ItemPickerUserControll::ItemsToSelectFrom", ex);
                        }
                    }
                    // Runs only for a non-null list. The Group page is sent back when no item
                    // passed the group-tree test; otherwise the Server page is.
                    if (treeViewGroup.Nodes.Count == 0)
                    {
                        tabPageGroup.SendToBack();
                    }
                    else
                    {
                        tabPageServer.SendToBack();
                    }
                }
            }
        }

        /// <summary>
        /// Top-level nodes always get the Loading placeholder when the item may have children, so
        /// expanding them triggers OnBeforeExpand.
        /// </summary>
        private TreeNode BuildTreeNode(Item item)
        {
            return (BuildTreeNode(item, true));
        }

        /// <summary>
        /// The Item is kept in Tag; every handler reads it back from there to decide what was
        /// selected.
        /// </summary>
        private TreeNode BuildTreeNode(Item item, bool addLoading)
        {
            TreeNode node = new TreeNode(item.Name);
            node.Tag = item;

            // An item-specific icon goes to the end of the shared list. Its index is the count
            // taken before Add: with 40 images, the node gets index 40 and the list then holds 41.
            Image itemImage = item.IconWithOverlay();
            if (itemImage != null)
            {
                node.ImageIndex = node.SelectedImageIndex = treeViewGroup.ImageList.Images.Count;
                _modifiedImageList.Images.Add(itemImage);
            }
            else
            {
                // Without an item icon, a built-in index chosen by Util.BuiltInItemToImageIndex is
                // used and the image list does not grow.
                node.ImageIndex = node.SelectedImageIndex = Util.BuiltInItemToImageIndex(item);
            }

            // The placeholder child makes the tree draw an expand glyph. OnBeforeExpand recognises
            // it by its Strings.Loading text and replaces it with the real children.
            if ((item.HasChildren != VideoOS.Platform.HasChildren.No) && (addLoading))
            {
                node.Nodes.Add(Strings.Loading);
            }
            return node;
        }

        /// <summary>
        /// List of items to be picked from for Group tab.
        /// The items may be of types: TopNode, DomainType, ServerItem or Item.
        /// </summary>
        /// <code>
        ///    // The items used with ItemsToSelectFrom can be from different Kinds,
        ///    // i.e. set Item.FQID.Kind to Camera or Server or other Kind.
        /// 
        ///    List&lt;Item&gt; items = new List&lt;Item&gt;();
        /// 
        ///    // Example 1. Setting up a Server
        ///    Item serverItem1 = new Item();
        ///    serverItem1.FQID.Kind = Kind.Server;
        ///    serverItem1.Name = "VideoOS server";
        ///    serverItem1.FQID.ServerId = new ServerId(BaseCategoryItems.DefaultMediaDatabaseID);
        ///    serverItem1.FQID.ObjectId = new Guid(BaseCategoryItems.DefaultMediaDatabaseID);
        ///    serverItem1.FQID.ParentId = null;
        /// 
        /// 
        ///    // Example 2. Setting up a Camera
        ///    Item cameraItem1 = new Item();
        ///    cameraItem1.FQID.Kind = Kind.Camera;
        ///    cameraItem1.Name = "Camera";
        ///    cameraItem1.FQID.ServerId = new ServerId(BaseCategoryItems.DefaultMediaDatabaseID);
        ///    // ObjectId must match some camera ID on a given server
        ///    Guid objectId = new Guid("{5ae9acf2-1322-4022-8f50-e3b33c900684}");   
        ///    cameraItem1.FQID.ObjectId = new Guid(objectId);  
        ///    cameraItem1.FQID.ParentId = null;
        ///		
        ///    // 3. Now we have two items - serverItem1 and cameraItem1
        ///
        ///    items.Add(serverItem1);
        ///    items.Add(cameraItem1);
        ///    itemPickerUserControl1.ItemsToSelectFromGroup = items;
        /// 
        /// </code>
        public List<Item> ItemsToSelectFromGroup
        {
            set
            {
                // Only the Group tree is cleared and rebuilt here, with the group-tree folder
                // rules, so the Server tree keeps its current nodes.
                _itemsToSelectFromGroup = value;

                this.treeViewGroup.Nodes.Clear();
                if (value != null)
                {
                    // Sorts the caller's list in place, the same way the combined setter does.
                    value.Sort((i1, i2) => Sort.NumericStringCompare(i1.Name, i2.Name));
                    foreach (Item item in value)
                    {
                        try
                        {
                            if (IsItemVisible(item, true, true))
                            {
                                TreeNode node = BuildTreeNode(item);
                                this.treeViewGroup.Nodes.Add(node);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure is reported per item, so the rest of the list is still
                            // shown.
                            EnvironmentManager.Instance.ExceptionHandler("ItemPickerUserControll::ItemsToSelectFrom", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// List of items to be picked from for Server tab.
        /// The items may be of types: TopNode, DomainType, ServerItem or Item.
        /// </summary>
        /// <code>
        ///	// The items used with ItemsToSelectFrom can be from different Kinds,
        ///	// i.e. set Item.FQID.Kind to Camera or Server or other Kind.
        /// 
        ///	List&lt;Item&gt; items = new List&lt;Item&gt;();
        /// 
        ///	// Example 1. Setting up a Server
        ///	Item serverItem1 = new Item();
        ///	serverItem1.FQID.Kind = Kind.Server;
        ///	serverItem1.Name = "VideoOS server";
        ///	serverItem1.FQID.ServerId = new ServerId(BaseCategoryItems.DefaultMediaDatabaseID);
        ///	serverItem1.FQID.ObjectId = new Guid(BaseCategoryItems.DefaultMediaDatabaseID);
        ///	serverItem1.FQID.ParentId = null;
        /// 
        /// 
        ///	// Example 2. Setting up a Camera
        ///	Item cameraItem1 = new Item();
        ///	cameraItem1.FQID.Kind = Kind.Camera;
        ///	cameraItem1.Name = "Camera";
        ///	cameraItem1.FQID.ServerId = new ServerId(BaseCategoryItems.DefaultMediaDatabaseID);
        ///	// ObjectId must match some camera ID on a given server
        ///	Guid objectId = new Guid("{5ae9acf2-1322-4022-8f50-e3b33c900684}");   
        ///	cameraItem1.FQID.ObjectId = new Guid(objectId);  
        ///	cameraItem1.FQID.ParentId = null;
        ///		
        ///	// 3. Now we have two items - serverItem1 and cameraItem1
        ///
        ///	items.Add(serverItem1);
        ///	items.Add(cameraItem1);
        ///	itemPickerUserControl1.ItemsToSelectFromServer = items;
        /// 
        /// </code>
        public List<Item> ItemsToSelectFromServer
        {
            set
            {
                // The counterpart of ItemsToSelectFromGroup for the Server tree. The Group tree is
                // left as it is.
                _itemsToSelectFromServer = value;

                this.treeViewServer.Nodes.Clear();
                if (value != null)
                {
                    // In-place sort of the caller's list by name.
                    value.Sort((i1, i2) => Sort.NumericStringCompare(i1.Name, i2.Name));
                    foreach (Item item in value)
                    {
                        try
                        {
                            // topLevel is true and the group-tree flag is false, so system-defined
                            // folders and top-level servers are eligible and user-defined folders
                            // are not.
                            if (IsItemVisible(item, true, false))
                            {
                                TreeNode node = BuildTreeNode(item);
                                this.treeViewServer.Nodes.Add(node);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Reported per item, and the loop continues.
                            EnvironmentManager.Instance.ExceptionHandler("ItemPickerUserControl::ItemsToSelectFromServer", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// List of items selected.
        /// The items may be of types: TopNode, DomainType, ServerItem or Item.
        /// </summary>
        /// <code>
        ///	// The items used with ItemsSelected can be from different Kinds,
        ///	// i.e. set Item.FQID.Kind to Camera or Server or other Kind.
        /// 
        ///	List&lt;Item&gt; items = new List&lt;Item&gt;();
        /// 
        ///	// Example 1. Setting up a Server
        ///	Item serverItem1 = new Item();
        ///	serverItem1.FQID.Kind = Kind.Server;
        ///	serverItem1.Name = "VideoOS server";
        ///	serverItem1.FQID.ServerId = new ServerId(BaseCategoryItems.DefaultMediaDatabaseID);
        ///	serverItem1.FQID.ObjectId = new Guid(BaseCategoryItems.DefaultMediaDatabaseID);
        ///	serverItem1.FQID.ParentId = null;
        /// 
        /// 
        ///	// Example 2. Setting up a Camera
        ///	Item cameraItem1 = new Item();
        ///	cameraItem1.FQID.Kind = Kind.Camera;
        ///	cameraItem1.Name = "Camera";
        ///	cameraItem1.FQID.ServerId = new ServerId(BaseCategoryItems.DefaultMediaDatabaseID);
        ///	// ObjectId must match some camera ID on a given server
        ///	Guid objectId = new Guid("{5ae9acf2-1322-4022-8f50-e3b33c900684}");   
        ///	cameraItem1.FQID.ObjectId = new Guid(objectId);  
        ///	cameraItem1.FQID.ParentId = null;
        ///		
        ///	// 3. Now we have two items selected - serverItem1 and cameraItem1
        ///
        ///	items.Add(serverItem1);
        ///	items.Add(cameraItem1);
        ///	itemPickerUserControl1.ItemsSelected = items;
        /// 
        /// </code>
        public List<Item> ItemsSelected
        {
            get
            {
                // A new list is built on each read, so changing the returned list does not change
                // the selection.
                List<Item> list = new List<Item>();
                foreach (Item item in _selectedItems.Values)
                {
                    list.Add(item);
                }
                return list;
            }
            set
            {
                // Replaces the selection outright. These items skip IsItemVisible and the filters
                // entirely.
                _selectedItems = new Hashtable();
                treeViewSelected.Nodes.Clear();

                if (value != null)
                {
                    foreach (Item item in value)
                    {
                        // Each node is added before its key is stored. Hashtable.Add throws
                        // ArgumentException when two items produce the same SelectedItemKey, which
                        // ends the loop at that item.
                        TreeNode node = BuildTreeNode(item);
                        this.treeViewSelected.Nodes.Add(node);
                        _selectedItems.Add(SelectedItemKey(item), item);
                    }
                }
                // Raised even when the value is null and the selection has simply been cleared.
                FireSelectionChangedEvent();
            }
        }

        /// <summary>
        /// List of VideoOS.Platform.Admin.Category to filter on.
        /// VideoOS.Platform.Admin.Category.Recording
        /// VideoOS.Platform.Admin.Category.Motion
        /// VideoOS.Platform.Admin.Category.Output
        /// VideoOS.Platform.Admin.Category.Relay
        /// VideoOS.Platform.Admin.Category.DefaultRecorder
        /// VideoOS.Platform.Admin.Category.FailoverRecorder
        /// VideoOS.Platform.Admin.Category.FailoverMediaDB
        /// VideoOS.Platform.Admin.Category.MediaDB
        /// VideoOS.Platform.Admin.Category.StorageClient
        /// VideoOS.Platform.Admin.Category.RecordingServer
        /// VideoOS.Platform.Admin.Category.RecordingServerGroup
        /// VideoOS.Platform.Admin.Category.UnitGroup
        /// VideoOS.Platform.Admin.Category.Unknown
        /// VideoOS.Platform.Admin.Category.ViewSetup
        /// VideoOS.Platform.Admin.Category.All
        /// </summary>
        /// <remarks>
        /// Allows filtering on categories. Note that a kind can belong to multiple categories.
        /// </remarks>
        public List<Admin.Category> CategoryFilter
        {
            set
            {
                // A fresh table replaces the old filter; null leaves it empty, which means no
                // category restriction. The trees are not rebuilt here, so set this before
                // assigning the item lists.
                _categoryFilter = new Hashtable();
                if (value != null)
                {
                    foreach (Admin.Category category in value)
                    {
                        // Only the presence of the key matters; IsItemVisibleBeforePluginCheck and
                        // SelectItem test for non-null.
                        _categoryFilter[category] = true;
                    }
                }
                RebuildDropdowns();
            }
        }

        /// <summary>
        /// Allow user to select/unselect the Category filter.
        /// </summary>
        public bool CategoryUserSelectable
        {
            get
            {
                return _categoryUserSelectable;
            }
            set
            {
                // Showing or hiding the pair is followed by a re-layout of the header, which can
                // move the other dropdown into the freed position.
                _categoryUserSelectable = value;
                labelCategory.Visible = value;
                comboBoxCategoryFilter.Visible = value;
                AdjustHeaderLocation();
            }
        }

        /// <summary>
        /// List of Guids for the Kinds to filter on.
        /// Kind.Camera
        /// Kind.DeviceGroup
        /// Kind.Folder
        /// Kind.Group
        /// Kind.Input
        /// Kind.Microphone
        /// Kind.Output
        /// Kind.Preset
        /// Kind.Relay
        /// Kind.Server
        /// Kind.Speaker
        /// Kind.TriggerOut
        /// Kind.Text
        /// Kind.View
        /// </summary>
        /// <remarks>
        /// Allows filtering on Kinds.
        /// </remarks>
        public List<Guid> KindFilter
        {
            set
            {
                // Both tables are rebuilt from scratch. The program table gets exactly the given
                // kinds, and the user table gets those plus every ancestor kind. Null leaves both
                // empty, meaning no kind restriction.
                _kindFilterProgram = new Hashtable();
                _kindFilterUser = new Hashtable();
                if (value != null)
                {
                    foreach (Guid guid in value)
                    {
                        _kindFilterProgram[guid] = true;
                        _kindFilterUser[guid] = true;
                        // Add any parent types to the _kindFilterUser? Then the nodes are displayed while traversing, but otherwise not selectable
                        ItemNode node = PluginManager.GetItemNode(guid);
                        while (node != null && node.ParentKind != Guid.Empty)
                        {
                            node = PluginManager.GetItemNode(node.ParentKind);
                            if (node != null)
                            {
                                _kindFilterUser[node.ItemKind] = true;
                            }
                        }
                    }
                }
                // Refreshes the dropdowns; the trees keep their current nodes until an item list
                // is set again.
                RebuildDropdowns();
            }
        }

        /// <summary>
        /// Allow user to select/unselect the Kind filter.
        /// </summary>
        public bool KindUserSelectable
        {
            get
            {
                return _kindUserSelectable;
            }
            set
            {
                _kindUserSelectable = value;
                labelKind.Visible = value;
                comboBoxKind.Visible = value;
                AdjustHeaderLocation();
            }
        }

        /// <summary>
        /// User selected Kind filter.
        /// </summary>
        public Guid KindSelected
        {
            get
            {
                // The first entry, the Strings.All string, is not a TaggedItem, so choosing All
                // reads back as Guid.Empty.
                TaggedItem item = comboBoxKind.SelectedItem as TaggedItem;
                if (item == null)
                {
                    return Guid.Empty;
                }
                return item.Tag;
            }

            set
            {
                // Guid.Empty, or a kind that is not in the combo, falls through to index 0, which
                // is the All entry after a rebuild. Changing the selection can raise
                // SelectedIndexChanged and so OnTypeFilterChanged, unless a rebuild is running.
                if (value != Guid.Empty)
                {
                    foreach (object o in comboBoxKind.Items)
                    {
                        TaggedItem item = o as TaggedItem;
                        if (item == null)
                        {
                            continue;
                        }
                        if (item.Tag == value)
                        {
                            comboBoxKind.SelectedItem = item;
                            return;
                        }
                    }
                }
                if (comboBoxKind.Items.Count > 0)
                {
                    comboBoxKind.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Show or hide the Group tab.
        /// </summary>
        public bool GroupTabVisible
        {
            get
            {
                // Visibility means membership in TabPages. The page object lives on in its field
                // while removed, so it can be added back.
                return tabControl1.TabPages.Contains(tabPageGroup);
            }

            set
            {
                // The guards keep a page from being added twice; a page added back goes to the end
                // of TabPages.
                if (value)
                {
                    if (!tabControl1.TabPages.Contains(tabPageGroup))
                    {
                        tabControl1.TabPages.Add(tabPageGroup);
                    }
                }
                else
                {
                    if (tabControl1.TabPages.Contains(tabPageGroup))
                    {
                        tabControl1.TabPages.Remove(tabPageGroup);
                    }
                }
            }
        }

        /// <summary>
        /// Show or hide the Server tab.
        /// </summary>
        public bool ServerTabVisible
        {
            get
            {
                return tabControl1.TabPages.Contains(tabPageServer);
            }

            set
            {
                if (value)
                {
                    if (!tabControl1.TabPages.Contains(tabPageServer))
                    {
                        tabControl1.TabPages.Add(tabPageServer);
                    }
                }
                else
                {
                    if (tabControl1.TabPages.Contains(tabPageServer))
                    {
                        tabControl1.TabPages.Remove(tabPageServer);
                    }
                }
            }
        }

        /// <summary>
        /// True to show items that have Property Enabled set to No or False. 
        /// </summary>
        public bool ShowDisabledItems
        {
            // Read by IsItemVisibleBeforePluginCheck, so a change only affects trees built
            // afterwards.
            get;
            set;
        }

        /// <summary>
        /// Single select only.
        /// </summary>
        public bool SingleSelect
        {
            get
            {
                return _singleSelect;
            }
            set
            {
                // Collapsing Panel2 hides the selected list and the Add and Remove buttons. In
                // this mode SelectItem adds the item directly instead of waiting for Add.
                _singleSelect = value;
                if (value)
                {
                    splitContainer1.Panel2Collapsed = true;
                }
                else
                {
                    splitContainer1.Panel2Collapsed = false;
                }
            }
        }

        #region private methods
        /// <summary>
        /// Lays out the header for the four combinations of visible dropdowns. With both shown, the
        /// controls go back to their captured places. With only one shown, it moves to the kind
        /// slot and the header is 42 high. With neither shown, the header is hidden and the trees
        /// fill the control.
        /// </summary>
        private void AdjustHeaderLocation()
        {
            if (_categoryUserSelectable || _kindUserSelectable)
            {
                panelTop.Visible = true;
                panelTrees.Location = _panelTreesOriginalLocation;

                if (!_kindUserSelectable)
                {
                    panelTop.Height = _topPanelComboboxHeight;
                    labelCategory.Location = _labelKindLocation;
                    comboBoxCategoryFilter.Location = _comboBoxKindFilterLocation;
                }

                if (!_categoryUserSelectable)
                {
                    panelTop.Height = _topPanelComboboxHeight;
                    labelKind.Location = _labelKindLocation;
                    comboBoxKind.Location = _comboBoxKindFilterLocation;
                }
                else if (_kindUserSelectable)
                {
                    labelCategory.Location = _labelCategoryLocation;
                    comboBoxCategoryFilter.Location = _comboBoxCategoryFilterLocation;
                }
                // The trees start where the header ends and take the remaining height: for a
                // control 300 pixels high with a 42-pixel header, they sit at y 42 and are 258
                // high.
                panelTrees.Location = new Point(0, panelTop.Height);
                panelTrees.Size = new Size(Width, Height - panelTop.Height);
            }
            else
            {
                panelTop.Visible = false;
                // With no header, the trees panel covers the whole control from the origin.
                panelTrees.Size = Size;
                panelTrees.Location = new Point(0, 0);
            }
        }

        /// <summary>
        /// Fills the kind combo with All plus each kind known to Util.KindToImageIndex, limited to
        /// _kindFilterProgram when that is non-empty. It collects the categories of those kinds and
        /// fills the category combo with All plus them. The previous kind choice is restored when
        /// it is still listed.
        /// </summary>
        private void RebuildDropdowns()
        {
            try
            {
                // Set first, so the Clear and Add calls below do not trigger the filter-change
                // handlers.
                _buildingDropDowns = true;

                SuspendLayout();
                Dictionary<Admin.Category, bool> validCategories = new Dictionary<Admin.Category, bool>();
                if (comboBoxKind.Visible)
                {
                    // Read before Clear, because clearing drops the current selection.
                    Guid currentSelected = this.KindSelected;
                    comboBoxKind.Items.Clear();
                    comboBoxKind.Items.Add(Strings.All);
                    List<Guid> validKinds = new List<Guid>();
                    // The keys are copied to an array and the array is iterated.
                    Guid[] guids = new Guid[Util.KindToImageIndex.Keys.Count];
                    Util.KindToImageIndex.Keys.CopyTo(guids, 0);
                    foreach (Guid guid in guids)
                    {
                        // An empty program filter lists every known kind. Otherwise only the kinds
                        // in it are listed, along with their categories.
                        if (_kindFilterProgram != null && _kindFilterProgram.Count > 0)
                        {
                            if (_kindFilterProgram.ContainsKey(guid))
                            {
                                validKinds.Add(guid);
                                if (Util.KindToCategory.ContainsKey(guid))
                                {
                                    validCategories[Util.KindToCategory[guid]] = true;
                                }
                            }
                        }
                        else
                        {
                            validKinds.Add(guid);
                            if (Util.KindToCategory.ContainsKey(guid))
                            {
                                validCategories[Util.KindToCategory[guid]] = true;
                            }
                        }
                    }

                    foreach (Guid guid in validKinds)
                    {
                        // The display name comes from Kind.DefaultTypeToNameTable, then from the
                        // plugin's ItemNode. If neither has one, null is passed to TaggedItem as
                        // it stands.
                        string str = (string)Kind.DefaultTypeToNameTable[guid];
                        if (str == null)
                        {
                            ItemNode node = PluginManager.GetItemNode(guid);
                            if (node != null)
                            {
                                str = node.Name;
                            }
                        }
                        comboBoxKind.Items.Add(new TaggedItem(guid, str));
                    }
                    // Restores the kind chosen before the rebuild. If that kind is no longer
                    // listed, All is selected instead.
                    this.KindSelected = currentSelected;
                }
                else
                {
                    // With the kind combo hidden, categories are gathered from every known kind,
                    // whatever _kindFilterProgram holds.
                    Guid[] guids = new Guid[Util.KindToImageIndex.Keys.Count];
                    Util.KindToImageIndex.Keys.CopyTo(guids, 0);
                    foreach (Guid guid in guids)
                    {
                        if (Util.KindToCategory.ContainsKey(guid))
                        {
                            validCategories[Util.KindToCategory[guid]] = true;
                        }
                    }
                }

                if (comboBoxCategoryFilter.Visible)
                {
                    comboBoxCategoryFilter.Items.Clear();
                    comboBoxCategoryFilter.Items.Add(Strings.All);
                    foreach (Admin.Category category in validCategories.Keys)
                    {
                        comboBoxCategoryFilter.Items.Add(category);
                    }
                    // The category combo always shows All after a rebuild. Because the change
                    // handler is suppressed, _categoryFilter keeps whatever CategoryFilter last
                    // set.
                    comboBoxCategoryFilter.SelectedIndex = 0;
                }
                ResumeLayout();
            }
            catch (Exception ex)
            {
                // Any failure while rebuilding is shown through ExceptionDialog.
                EnvironmentManager.Instance.ExceptionDialog("ItemPickerUserControl", ex);
            }
            // Cleared after the try and catch, so the handlers work again on both the normal and
            // the failing path.
            _buildingDropDowns = false;
        }

        /// <summary>
        /// Shared by the Group and Server trees. Children are fetched only when the node has none
        /// or still holds the Loading placeholder, so a node that is already loaded keeps its
        /// children on later expands.
        /// </summary>
        private void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if ((e.Node.Tag != null) && (e.Node.Tag is Item))
            {
                Item treeItem = e.Node.Tag as Item;
                buttonRemove.Enabled = false;

                if ((e.Node.Nodes.Count == 0) || (e.Node.Nodes[0].Text == Strings.Loading))
                {
                    e.Node.Nodes.Clear();
                    // The placeholder is removed before the request. The node itself is passed as
                    // the caller reference, and BuildNodes receives it back to attach the results.
                    treeItem.GetChildrenAsync(BuildNodes, this.TopLevelControl, e.Node);
                }
            }
        }

        /// <summary>
        /// The callback for GetChildrenAsync: callerReference is the TreeNode passed in
        /// OnBeforeExpand. Children are filtered with topLevel false, using the folder rules of
        /// whichever tree that node belongs to.
        /// </summary>
        private void BuildNodes(List<Item> children, object callerReference)
        {
            TreeNode callerNode = (TreeNode)callerReference;
            if ((children != null) && (children.Count > 0))
            {
                children.Sort((i1, i2) => Sort.NumericStringCompare(i1.Name, i2.Name));
                foreach (Item item in children)
                {
                    // Which tree the expanded node sits in decides between the Group-tree and
                    // Server-tree folder rules.
                    if (IsItemVisible(item, false, callerNode.TreeView == treeViewGroup))
                    {
                        // No placeholder is added inside BuildTreeNode, so the camera branch below
                        // can run in the else case.
                        TreeNode node = BuildTreeNode(item, false);
                        if (item.HasChildren != VideoOS.Platform.HasChildren.No)
                        {
                            node.Nodes.Add(Strings.Loading);
                        }
                        else if (item.FQID.Kind == Kind.Camera)
                        {
                            // A camera reporting no children still gets its sub-items, read
                            // synchronously through GetChildren and added as leaf nodes. These
                            // sub-items skip IsItemVisible, and they take their icon only from
                            // Util.KindToImageIndex; a kind missing there leaves the default
                            // index.
                            List<Item> childrenCam = item.GetChildren();
                            if (childrenCam != null)
                            {
                                childrenCam.Sort((i1, i2) => Sort.NumericStringCompare(i1.Name, i2.Name));
                                foreach (Item itemCam in childrenCam)
                                {
                                    TreeNode nodeCam = new TreeNode(itemCam.Name);
                                    nodeCam.Tag = itemCam;
                                    if (Util.KindToImageIndex.ContainsKey(itemCam.FQID.Kind))
                                    {
                                        nodeCam.ImageIndex = nodeCam.SelectedImageIndex = Util.KindToImageIndex[itemCam.FQID.Kind];
                                    }
                                    node.Nodes.Add(nodeCam);
                                }
                            }
                        }
                        callerNode.Nodes.Add(node);
                        // Runs inside the loop and only after a child passes the visibility test,
                        // so a node whose children are all filtered out stays collapsed and empty.
                        callerNode.Expand();
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the clicked node is already the selected node of the active tab's tree.
        /// Re-clicking the current node runs SelectItem again, for example after Add has disabled
        /// the button, while a newly selected node reaches SelectItem through OnAfterSelect.
        /// </summary>
        private void OnNodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if ((e.Node.Tag != null) && (e.Node.Tag is Item))
            {
                if (((tabControl1.SelectedTab == tabPageGroup) && (treeViewGroup.SelectedNode == e.Node)) ||
                    ((tabControl1.SelectedTab == tabPageServer) && (treeViewServer.SelectedNode == e.Node)))
                {
                    Item item = e.Node.Tag as Item;
                    SelectItem(item);
                }
                // A click in a source tree turns Remove off, so a double-click there can only add.
                buttonRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Sets Add's enabled state for the highlighted item. A ValidateSelectionEvent subscriber
        /// decides alone, and then the folder and filter checks and the single-select shortcut are
        /// skipped. Otherwise only non-folder items matching both program filters that are not
        /// already selected are accepted, and in single-select mode the item is recorded at once.
        /// </summary>
        private void SelectItem(Item node)
        {
            // Kinds missing from Util.KindToCategory count as Unknown. With a non-empty category
            // filter that lacks Unknown, such items cannot be added.
            Admin.Category nodeCategory = Admin.Category.Unknown;
            if (Util.KindToCategory.ContainsKey(node.FQID.Kind))
            {
                nodeCategory = Util.KindToCategory[node.FQID.Kind];
            }

            buttonRemove.Enabled = false;

            if (ValidateSelectionEvent != null)
            {
                ItemPickerForm.ValidateEventArgs eventArgs = new ItemPickerForm.ValidateEventArgs();
                eventArgs.Item = node;
                // Starts as false, so the subscriber must set AcceptSelection to true to allow the
                // add.
                eventArgs.AcceptSelection = false;

                ValidateSelectionEvent(eventArgs);

                if (eventArgs.AcceptSelection)
                {
                    buttonAdd.Enabled = true;
                }
                else
                {
                    buttonAdd.Enabled = false;
                }
            }
            else if (node.FQID.FolderType == FolderType.No)
            {
                // An empty table means any category. Otherwise the item's category must be a key
                // in the table.
                if ((_categoryFilter.Count == 0) || (_categoryFilter[nodeCategory] != null))
                {
                    if ((_kindFilterProgram.Count == 0) || (_kindFilterProgram[node.FQID.Kind] != null))
                    {
                        // The cached entry under the same key counts as already selected only when
                        // its FQID also Equals the candidate's FQID. Add stays enabled when no
                        // entry exists.
                        Item cachedItem = (Item)_selectedItems[SelectedItemKey(node)];
                        FQID cachedFQID = null;
                        if (cachedItem != null)
                            cachedFQID = cachedItem.FQID;
                        bool alreadySelected = false;
                        if (cachedFQID != null)
                        {
                            alreadySelected = cachedFQID.Equals(node.FQID);
                        }
                        buttonAdd.Enabled = (!alreadySelected);
                        // In single-select mode there is no Add click. The item goes straight into
                        // the table, without a node in the collapsed selected list, and
                        // CloseDialog is raised before ItemsSelectedChangedEvent.
                        if (buttonAdd.Enabled && _singleSelect)
                        {
                            _selectedItems.Add(SelectedItemKey(node), node);

                            if (CloseDialog != null)
                                CloseDialog(this, new EventArgs());
                            FireSelectionChangedEvent();
                        }
                        // Returning here means the final disable below runs only when the category
                        // or kind check fails.
                        return;
                    }
                }
                buttonAdd.Enabled = false;
            }
            else
            {
                buttonAdd.Enabled = false;
            }
        }

        /// <summary>
        /// Copies the highlighted node of the active tab into the selection. The indexer assignment
        /// overwrites an existing key rather than throwing; SelectItem keeps Add disabled for an
        /// FQID that is already selected.
        /// </summary>
        private void OnAdd(object sender, EventArgs e)
        {
            if (tabControl1.SelectedTab == tabPageGroup)
            {
                if ((treeViewGroup.SelectedNode != null) && (treeViewGroup.SelectedNode.Tag is Item))
                {
                    Item item = (Item)treeViewGroup.SelectedNode.Tag;
                    _selectedItems[SelectedItemKey(item)] = item;
                    TreeNode node = new TreeNode(item.Name);
                    node.Tag = item;
                    // The icon index can be copied as is, because the source and selected trees
                    // share one image list.
                    node.ImageIndex = node.SelectedImageIndex = treeViewGroup.SelectedNode.ImageIndex;
                    this.treeViewSelected.Nodes.Add(node);
                    FireSelectionChangedEvent();
                }
            }
            else
            {
                if ((treeViewServer.SelectedNode != null) && (treeViewServer.SelectedNode.Tag is Item))
                {
                    Item item = (Item)treeViewServer.SelectedNode.Tag;
                    _selectedItems[SelectedItemKey(item)] = item;
                    TreeNode node = new TreeNode(item.Name);
                    node.Tag = item;
                    node.ImageIndex = node.SelectedImageIndex = treeViewServer.SelectedNode.ImageIndex;
                    this.treeViewSelected.Nodes.Add(node);
                    FireSelectionChangedEvent();
                }
            }
            // After an add, Add is disabled until another valid item is highlighted, and Remove is
            // enabled.
            buttonAdd.Enabled = false;
            buttonRemove.Enabled = true;
        }

        /// <summary>
        /// Double-click follows the button states: it adds when Add is enabled, otherwise it
        /// removes when Remove is enabled. OnAdd and OnRemove ignore their arguments, so nulls are
        /// passed.
        /// </summary>
        private void OnTreeViewDoubleClick(object sender, EventArgs e)
        {
            if (buttonAdd.Enabled)
            {
                OnAdd(null, null);
            }
            else if (buttonRemove.Enabled)
            {
                OnRemove(null, null);
            }
        }

        /// <summary>
        /// The tree is chosen from the active tab rather than from sender; both source trees share
        /// this handler.
        /// </summary>
        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (tabControl1.SelectedTab == tabPageGroup)
            {
                if ((treeViewGroup.SelectedNode != null) && (treeViewGroup.SelectedNode.Tag is Item))
                {
                    Item item = (Item)treeViewGroup.SelectedNode.Tag;
                    SelectItem(item);
                    return;
                }
            }
            else
            {
                if ((treeViewServer.SelectedNode != null) && (treeViewServer.SelectedNode.Tag is Item))
                {
                    Item item = (Item)treeViewServer.SelectedNode.Tag;
                    SelectItem(item);
                    return;
                }
            }
        }

        /// <summary>
        /// Runs on mouse-down, before the click changes the selection. Remove reflects the node
        /// selected at that moment, and OnSelect turns it on once a node is clicked.
        /// </summary>
        private void OnMouseDownSelected(object sender, MouseEventArgs e)
        {
            buttonAdd.Enabled = false;
            buttonRemove.Enabled = treeViewSelected.SelectedNode != null;
        }

        /// <summary>
        /// Nodes in the selected list all carry an Item in Tag, set by OnAdd or the ItemsSelected
        /// setter. The table entry is removed by key, and the node is removed from the tree.
        /// </summary>
        private void OnRemove(object sender, EventArgs e)
        {
            if (treeViewSelected.SelectedNode != null)
            {
                Item item = (Item)this.treeViewSelected.SelectedNode.Tag;
                if ((item != null) && (_selectedItems[SelectedItemKey(item)] != null))
                {
                    _selectedItems.Remove(SelectedItemKey(item));
                }
                this.treeViewSelected.Nodes.Remove(treeViewSelected.SelectedNode);
                // Remove stays enabled while nodes remain in the list.
                if (treeViewSelected.Nodes.Count == 0)
                {
                    buttonRemove.Enabled = false;
                }
                FireSelectionChangedEvent();
            }
        }

        /// <summary>
        /// A double-click in the selected list only ever removes.
        /// </summary>
        private void OnSelectedDoubleClick(object sender, EventArgs e)
        {
            if (buttonRemove.Enabled)
            {
                OnRemove(null, null);
            }
        }

        /// <summary>
        /// Clicking a node in the selected list switches the buttons to remove mode.
        /// </summary>
        private void OnSelect(object sender, TreeNodeMouseClickEventArgs e)
        {
            buttonAdd.Enabled = false;
            buttonRemove.Enabled = true;
        }

        /// <summary>
        /// Choosing a category replaces the filter with that single category; choosing the All
        /// string clears it. The trees are then rebuilt by replaying the stored lists, the combined
        /// one when it is non-empty, otherwise the two per-tab lists.
        /// </summary>
        private void OnCategoryChanged(object sender, EventArgs e)
        {
            if (_buildingDropDowns)
            {
                return;
            }
            object o = comboBoxCategoryFilter.SelectedItem;
            if ((o != null) && (o is Admin.Category))
            {
                _categoryFilter = new Hashtable();
                _categoryFilter[o] = true;
            }
            else
            {
                _categoryFilter = new Hashtable();
            }
            if (_itemsToSelectFrom != null && _itemsToSelectFrom.Count != 0)
            {
                ItemsToSelectFrom = _itemsToSelectFrom;
            }
            else
            {
                // Each per-tab setter clears only its own tree, so both are replayed.
                ItemsToSelectFromServer = _itemsToSelectFromServer;
                ItemsToSelectFromGroup = _itemsToSelectFromGroup;
            }
        }

        private void OnTypeFilterChanged(object sender, EventArgs e)
        {
            if (_buildingDropDowns)
            {
                return;
            }
            object o = comboBoxKind.SelectedItem;
            if ((o != null) && (o is TaggedItem))
            {
                // A specific kind replaces the user filter with that kind plus its ancestor kinds.
                // _kindFilterProgram stays as it is, so SelectItem keeps accepting only the
                // programmatic kinds.
                Guid guid = ((TaggedItem)o).Tag;

                _kindFilterUser = new Hashtable();
                _kindFilterUser[guid] = true;
                // Add any parent types to the _kindFilterUser? Then the nodes are displayed while traversing, but otherwise not selectable
                ItemNode node = PluginManager.GetItemNode(guid);
                while (node != null && node.ParentKind != Guid.Empty)
                {
                    node = PluginManager.GetItemNode(node.ParentKind);
                    if (node != null)
                    {
                        _kindFilterUser[node.ItemKind] = true;
                    }
                }


            }
            else
            {
                // All restores the user filter to the program kinds plus their ancestors, as the
                // KindFilter setter built it. An empty program table leaves the user table empty
                // too, which shows every kind.
                _kindFilterUser = (Hashtable)_kindFilterProgram.Clone();
                foreach (Guid guidProgram in _kindFilterProgram.Keys)
                {
                    ItemNode node = PluginManager.GetItemNode(guidProgram);
                    while (node != null && node.ParentKind != Guid.Empty)
                    {
                        node = PluginManager.GetItemNode(node.ParentKind);
                        if (node != null)
                        {
                            _kindFilterUser[node.ItemKind] = true;
                        }
                    }
                }
            }
            // The trees are rebuilt the same way as after a category change.
            if (_itemsToSelectFrom != null && _itemsToSelectFrom.Count != 0)
            {
                ItemsToSelectFrom = _itemsToSelectFrom;
            }
            else
            {
                ItemsToSelectFromServer = _itemsToSelectFromServer;
                ItemsToSelectFromGroup = _itemsToSelectFromGroup;
            }
        }

        /// <summary>
        /// Builds the selection key by joining the server id, kind, parent id and object id, with
        /// ObjectIdString appended when it is not null. Two items that differ only in
        /// ObjectIdString get different keys; items with identical parts and a null string share a
        /// key.
        /// </summary>
        private string SelectedItemKey(Item item)
        {
            string key = (item.FQID.ServerId.Id.ToString() + item.FQID.Kind.ToString() + item.FQID.ParentId.ToString());
            if (item.FQID.ObjectIdString == null)
                return key + item.FQID.ObjectId.ToString();
            else
                return key + item.FQID.ObjectId.ToString() + item.FQID.ObjectIdString;
        }

        /// <summary>
        /// The built-in filter runs first, and IsItemVisibleEvent is raised only for items it lets
        /// through. A subscriber can hide an item by clearing Visible, but cannot show one the
        /// built-in filter hid.
        /// </summary>
        private bool IsItemVisible(Item item, bool topLevel, bool groupTreeViewActive)
        {
            bool retVal = IsItemVisibleBeforePluginCheck(item, topLevel, groupTreeViewActive);
            if (retVal)
            {
                // give additional plugins an opportunity to filter the item out.
                if (IsItemVisibleEvent != null)
                {
                    ItemPickerForm.IsItemVisibleEventArgs eventArgs = new ItemPickerForm.IsItemVisibleEventArgs();
                    eventArgs.Item = item;
                    eventArgs.Visible = true;
                    IsItemVisibleEvent(eventArgs);
                    retVal = eventArgs.Visible;
                }
            }
            return retVal;
        }

        private bool IsItemVisibleBeforePluginCheck(Item item, bool topLevel, bool groupTreeViewActive)
        {
            // A missing Enabled property, or any value other than No or False compared
            // case-insensitively, leaves the item enabled.
            bool enabled = true;
            // check item.Properties["Enabled"]
            if (item.Properties != null && item.Properties.ContainsKey("Enabled"))
            {
                string enabledStr = item.Properties["Enabled"];
                if (enabledStr != null &&
                    (String.Compare(enabledStr, "No", StringComparison.OrdinalIgnoreCase) == 0 ||
                     String.Compare(enabledStr, "False", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    enabled = false;
                }
            }
            // Disabled items are hidden unless ShowDisabledItems is true.
            if (!ShowDisabledItems && !enabled)
            {
                return false;
            }
            // The folder gate: ordinary items always pass, system-defined folders only in the
            // Server tree, and user-defined folders only in the Group tree. Top-level servers pass
            // whatever their folder type; everything else returns false at the end.
            if ((item.FQID.FolderType == FolderType.No) ||
                (item.FQID.FolderType == FolderType.SystemDefined && !groupTreeViewActive) ||
                (item.FQID.FolderType == FolderType.UserDefined && groupTreeViewActive) ||
                (item.FQID.Kind == Kind.Server && topLevel))
            {
                Admin.Category kindCategory = Admin.Category.Unknown;
                if (Util.KindToCategory.ContainsKey(item.FQID.Kind))
                {
                    kindCategory = Util.KindToCategory[item.FQID.Kind];
                }
                // The category match uses Kind.DefaultTypeToCategoryTable, while kindCategory
                // above comes from Util.KindToCategory; the two lookups are separate.
                bool wanteditemAsCategory = ((_categoryFilter != null) &&
                                             (Kind.DefaultTypeToCategoryTable[item.FQID.Kind] != null) &&
                                             (_categoryFilter[Kind.DefaultTypeToCategoryTable[item.FQID.Kind]] != null));
                // Kind matches use the user table, which includes ancestor kinds. Folders below
                // top level always pass so they can be opened.
                bool wanteditemAsKindfilter = ((_kindFilterUser != null) && (_kindFilterUser.ContainsKey(item.FQID.Kind))) || (!topLevel && Kind.Folder == item.FQID.Kind);

                // Cameras stay visible whenever TriggerOut is in the category filter, and whenever
                // Preset is in the kind filter.
                bool wanteditemAsCategoryFilterTriggerOut = (_categoryFilter != null) && _categoryFilter.ContainsKey(Admin.Category.TriggerOut) && item.FQID.Kind == Kind.Camera;
                bool wanteditemAsKindFilterPreset = (item.FQID.Kind == Kind.Camera) && (_kindFilterUser != null) && (_kindFilterUser.ContainsKey(Kind.Preset));
                // A server with children and no category mapping is kept under any filter.
                bool topMostServerNode = (kindCategory == Admin.Category.Unknown) && (item.FQID.Kind == Kind.Server) && item.HasChildren != VideoOS.Platform.HasChildren.No;
                // With both filters empty, everything that passed the folder gate is shown.
                // Otherwise one match is enough: with category filter {Motion} and kind filter
                // {Camera}, an item of either the Motion category or the Camera kind is visible.
                if ((_categoryFilter == null) || (_categoryFilter.Count == 0))
                {
                    if ((_kindFilterUser == null) || (_kindFilterUser.Count == 0))
                    {
                        return true;
                    }
                }
                return (wanteditemAsCategory || wanteditemAsCategoryFilterTriggerOut || wanteditemAsKindfilter || wanteditemAsKindFilterPreset || topMostServerNode);
            }

            return false;
        }

        private void FireSelectionChangedEvent()
        {
            // Without subscribers, nothing is raised.
            if (ItemsSelectedChangedEvent != null)
            {
                ItemsSelectedChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Centres the Add and Remove pair vertically beside the selected list and keeps their
        /// spacing. With Add at y 100 and Remove at y 130, 23 high, the block is 53 high and the
        /// spacer is 30; a list at y 20 that is 253 high leaves 200, so Add moves to y 120 and
        /// Remove to y 150.
        /// </summary>
        private void OnResize(object sender, EventArgs e)
        {
            int height = buttonRemove.Location.Y + buttonRemove.Height - buttonAdd.Location.Y;
            int spacer = buttonRemove.Location.Y - buttonAdd.Location.Y;
            int topRemaining = treeViewSelected.Height - height;
            buttonAdd.Location = new Point(buttonAdd.Location.X, topRemaining / 2 + treeViewSelected.Location.Y);
            buttonRemove.Location = new Point(buttonRemove.Location.X, topRemaining / 2 + spacer + treeViewSelected.Location.Y);
        }


        #endregion

        /// <summary>
        /// Forwards clicks on the panels and labels to the control's own Click and DoubleClick
        /// events, so a host subscribed to the control hears them.
        /// </summary>
        private void OnClick(object sender, EventArgs e) => OnClick(e);
        private void OnDoubleClick(object sender, EventArgs e) => OnDoubleClick(e);

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components may be null, so it is disposed only when set.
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ItemPickerUserControl));
            this.panelTrees = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageGroup = new System.Windows.Forms.TabPage();
            this.treeViewGroup = new System.Windows.Forms.TreeView();
            this.tabPageServer = new System.Windows.Forms.TabPage();
            this.treeViewServer = new System.Windows.Forms.TreeView();
            this.labelSelected = new System.Windows.Forms.Label();
            this.treeViewSelected = new System.Windows.Forms.TreeView();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelCategory = new System.Windows.Forms.Label();
            this.labelKind = new System.Windows.Forms.Label();
            this.comboBoxCategoryFilter = new System.Windows.Forms.ComboBox();
            this.comboBoxKind = new System.Windows.Forms.ComboBox();
            this.panelTrees.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageGroup.SuspendLayout();
            this.tabPageServer.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTrees
            // 
            resources.ApplyResources(this.panelTrees, "panelTrees");
            this.panelTrees.Controls.Add(this.splitContainer1);
            this.panelTrees.Name = "panelTrees";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabControl1);
            this.splitContainer1.Panel1.Click += new System.EventHandler(this.OnClick);
            this.splitContainer1.Panel1.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.labelSelected);
            this.splitContainer1.Panel2.Controls.Add(this.treeViewSelected);
            this.splitContainer1.Panel2.Controls.Add(this.buttonRemove);
            this.splitContainer1.Panel2.Controls.Add(this.buttonAdd);
            this.splitContainer1.Panel2.Click += new System.EventHandler(this.OnClick);
            this.splitContainer1.Panel2.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            this.splitContainer1.TabStop = false;
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPageGroup);
            this.tabControl1.Controls.Add(this.tabPageServer);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPageGroup
            // 
            this.tabPageGroup.Controls.Add(this.treeViewGroup);
            resources.ApplyResources(this.tabPageGroup, "tabPageGroup");
            this.tabPageGroup.Name = "tabPageGroup";
            this.tabPageGroup.UseVisualStyleBackColor = true;
            // 
            // treeViewGroup
            // 
            this.treeViewGroup.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.treeViewGroup, "treeViewGroup");
            this.treeViewGroup.Name = "treeViewGroup";
            this.treeViewGroup.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnBeforeExpand);
            this.treeViewGroup.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterSelect);
            this.treeViewGroup.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.OnNodeMouseClick);
            this.treeViewGroup.DoubleClick += new System.EventHandler(this.OnTreeViewDoubleClick);
            // 
            // tabPageServer
            // 
            this.tabPageServer.Controls.Add(this.treeViewServer);
            resources.ApplyResources(this.tabPageServer, "tabPageServer");
            this.tabPageServer.Name = "tabPageServer";
            this.tabPageServer.UseVisualStyleBackColor = true;
            // 
            // treeViewServer
            // 
            this.treeViewServer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.treeViewServer, "treeViewServer");
            this.treeViewServer.Name = "treeViewServer";
            this.treeViewServer.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnBeforeExpand);
            this.treeViewServer.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnAfterSelect);
            this.treeViewServer.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.OnNodeMouseClick);
            this.treeViewServer.DoubleClick += new System.EventHandler(this.OnTreeViewDoubleClick);
            // 
            // labelSelected
            // 
            resources.ApplyResources(this.labelSelected, "labelSelected");
            this.labelSelected.Name = "labelSelected";
            this.labelSelected.Click += new System.EventHandler(this.OnClick);
            this.labelSelected.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // treeViewSelected
            // 
            resources.ApplyResources(this.treeViewSelected, "treeViewSelected");
            this.treeViewSelected.HideSelection = false;
            this.treeViewSelected.Name = "treeViewSelected";
            this.treeViewSelected.ShowLines = false;
            this.treeViewSelected.ShowPlusMinus = false;
            this.treeViewSelected.ShowRootLines = false;
            this.treeViewSelected.Sorted = true;
            this.treeViewSelected.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.OnSelect);
            this.treeViewSelected.DoubleClick += new System.EventHandler(this.OnSelectedDoubleClick);
            this.treeViewSelected.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownSelected);
            this.treeViewSelected.Resize += new System.EventHandler(this.OnResize);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.OnRemove);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.OnAdd);
            // 
            // panelTop
            // 
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Controls.Add(this.labelCategory);
            this.panelTop.Controls.Add(this.labelKind);
            this.panelTop.Controls.Add(this.comboBoxCategoryFilter);
            this.panelTop.Controls.Add(this.comboBoxKind);
            this.panelTop.Name = "panelTop";
            this.panelTop.Click += new System.EventHandler(this.OnClick);
            this.panelTop.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // labelCategory
            // 
            resources.ApplyResources(this.labelCategory, "labelCategory");
            this.labelCategory.Name = "labelCategory";
            this.labelCategory.Click += new System.EventHandler(this.OnClick);
            this.labelCategory.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // labelKind
            // 
            resources.ApplyResources(this.labelKind, "labelKind");
            this.labelKind.Name = "labelKind";
            this.labelKind.Click += new System.EventHandler(this.OnClick);
            this.labelKind.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            // 
            // comboBoxCategoryFilter
            // 
            this.comboBoxCategoryFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategoryFilter.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxCategoryFilter, "comboBoxCategoryFilter");
            this.comboBoxCategoryFilter.Name = "comboBoxCategoryFilter";
            this.comboBoxCategoryFilter.SelectedIndexChanged += new System.EventHandler(this.OnCategoryChanged);
            // 
            // comboBoxKind
            // 
            this.comboBoxKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxKind.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxKind, "comboBoxKind");
            this.comboBoxKind.Name = "comboBoxKind";
            this.comboBoxKind.SelectedIndexChanged += new System.EventHandler(this.OnTypeFilterChanged);
            // 
            // ItemPickerUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelTrees);
            this.Name = "ItemPickerUserControl";
            this.panelTrees.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageGroup.ResumeLayout(false);
            this.tabPageServer.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
