using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// Represents a Node in the Item tree. Each node has a matching "TreeItem" in the underlying tree structure, which is identified by a Guid
    /// matching ItemKind of the ItemNode. Each individual item in the tree has a matching ItemKind, and thus ItemNode.
    /// </summary>
    public class ItemNode
    {
        /// <summary>
        /// The constructor with no parameters leaves every Guid as Guid.Empty and the references
        /// null.
        /// </summary>
        private Guid _itemKind;
        private Guid _parentKind;
        private Image _icon;
        private string _name;
        private Image _iconMultiple;
        private string _nameMultiple;
        /// <summary>
        /// Only the constructors assign this; there is no setter.
        /// </summary>
        private ItemsAllowed _itemsAllowed;

        private ItemManager _itemManager;
        /// <summary>
        /// Null unless passed in; ItemNodes returns it as is.
        /// </summary>
        private List<ItemNode> _itemNodes;
        private Category _category;
        private bool _selectable;
        /// <summary>
        /// Null unless passed in or set; consumers must allow for a missing list.
        /// </summary>
        private List<SecurityAction> _securityActions;
        /// <summary>
        /// Starts empty, but the longer constructors and the setter can replace it with null.
        /// </summary>
        private Collection<MapAlarmContextMenu> _contextMenu = new Collection<MapAlarmContextMenu>();
        private object _customData;
        /// <summary>
        /// 1000 marks a node that was never given a key; nodes keeping it stay in registration
        /// order.
        /// </summary>
        private int _sortKey = 1000;         // Always insert next ("default sortKey")

        private System.Drawing.Icon _mapIcon;
        /// <summary>
        /// Starts as an empty dictionary; the setter can replace it with null.
        /// </summary>
        private Dictionary<Guid, System.Drawing.Icon> _mapIconDictionary = new Dictionary<Guid, System.Drawing.Icon>();
        private PlacementHint _placementHint;
        /// <summary>
        /// True unless turned off, so map state is shown by default.
        /// </summary>
        private bool _gisMapEnabled= true;

        /// <summary>
        /// Initializes a new, empty instance of the <see cref="ItemNode"/> class.
        /// </summary>
        public ItemNode()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ItemNode"/> class.
        /// </summary>
        /// <param name="kind"></param>
        /// <param name="parentId"></param>
        /// <param name="nodeText"></param>
        /// <param name="image"></param>
        /// <param name="nodeTextMultiple"></param>
        /// <param name="imageMultiple"></param>
        public ItemNode(Guid kind, Guid parentId, string nodeText, Image image, string nodeTextMultiple, Image imageMultiple, ItemsAllowed itemsAllowed, Category category, bool selectable)
        {
            // The constructors differ only in how many optional fields they set; every field they
            // skip keeps its initializer value.
            _itemKind = kind;
            _parentKind = parentId;
            _icon = image;
            _name = nodeText;
            _iconMultiple = imageMultiple;
            _nameMultiple = nodeTextMultiple;
            _itemsAllowed = itemsAllowed;
            _category = category;
            _selectable = selectable;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemNode"/> class without child nodes.
        /// </summary>
        public ItemNode(Guid id, Guid parentId, string nodeText, Image image, string nodeTextMultiple, Image imageMultiple, Category category, bool selectable, ItemsAllowed itemsAllowed, ItemManager itemManager)
            : this(id, parentId, nodeText, image, nodeTextMultiple, imageMultiple, category, selectable, itemsAllowed, itemManager, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemNode"/> class without list of allowed security actions.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="parentId">The parent id.</param>
        /// <param name="nodeText">The node text.</param>
        /// <param name="image">The image.</param>
        /// <param name="nodeTextMultiple">The node text multiple.</param>
        /// <param name="imageMultiple">The image multiple.</param>
        /// <param name="category">The category.</param>
        /// <param name="selectable">if set to <c>true</c> [selectable].</param>
        /// <param name="itemsAllowed">The items allowed.</param>
        /// <param name="itemManager">The item manager.</param>
        /// <param name="itemNodes">The item nodes.</param>
        public ItemNode(Guid id, Guid parentId, string nodeText, Image image, string nodeTextMultiple, Image imageMultiple, Category category, bool selectable, ItemsAllowed itemsAllowed, ItemManager itemManager, List<ItemNode> itemNodes)
        {
            // This overload takes the arguments in a different order from the one before it, with
            // category and selectable ahead of itemsAllowed.
            _itemKind = id;
            _parentKind = parentId;
            _icon = image;
            _name = nodeText;
            _iconMultiple = imageMultiple;
            _nameMultiple = nodeTextMultiple;
            _itemsAllowed = itemsAllowed;
            _category = category;
            _selectable = selectable;
            _itemManager = itemManager;
            _itemNodes = itemNodes;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemNode" /> class with list of allowed security actions.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="parentId">The parent id.</param>
        /// <param name="nodeText">The node text.</param>
        /// <param name="image">The image.</param>
        /// <param name="nodeTextMultiple">The node text multiple.</param>
        /// <param name="imageMultiple">The image multiple.</param>
        /// <param name="category">The category.</param>
        /// <param name="selectable">if set to <c>true</c> [selectable].</param>
        /// <param name="itemsAllowed">The items allowed.</param>
        /// <param name="itemManager">The item manager.</param>
        /// <param name="itemNodes">The item nodes.</param>
        /// <param name="securityActions">The security actions.</param>
        public ItemNode(Guid id, Guid parentId, string nodeText, Image image, string nodeTextMultiple, Image imageMultiple, Category category, bool selectable, ItemsAllowed itemsAllowed, ItemManager itemManager, List<ItemNode> itemNodes, List<SecurityAction> securityActions)
        {
            _itemKind = id;
            _parentKind = parentId;
            _icon = image;
            _name = nodeText;
            _iconMultiple = imageMultiple;
            _nameMultiple = nodeTextMultiple;
            _itemsAllowed = itemsAllowed;
            _category = category;
            _selectable = selectable;
            _itemManager = itemManager;
            _itemNodes = itemNodes;
            _securityActions = securityActions;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemNode" /> class, with list of allowed security actions and contexts menu.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="parentId">The parent id.</param>
        /// <param name="nodeText">The node text.</param>
        /// <param name="image">The image.</param>
        /// <param name="nodeTextMultiple">The node text multiple.</param>
        /// <param name="imageMultiple">The image multiple.</param>
        /// <param name="category">The category.</param>
        /// <param name="selectable">if set to <c>true</c> [selectable].</param>
        /// <param name="itemsAllowed">The items allowed.</param>
        /// <param name="itemManager">The item manager.</param>
        /// <param name="itemNodes">The item nodes.</param>
        /// <param name="securityActions">The security actions.</param>
        /// <param name="contextMenu">The context menu.</param>
        public ItemNode(Guid id, Guid parentId, string nodeText, Image image, string nodeTextMultiple, Image imageMultiple, Category category, bool selectable, ItemsAllowed itemsAllowed, ItemManager itemManager, List<ItemNode> itemNodes, List<SecurityAction> securityActions, Collection<MapAlarmContextMenu> contextMenu)
        {
            _itemKind = id;
            _parentKind = parentId;
            _icon = image;
            _name = nodeText;
            _iconMultiple = imageMultiple;
            _nameMultiple = nodeTextMultiple;
            _itemsAllowed = itemsAllowed;
            _category = category;
            _selectable = selectable;
            _itemManager = itemManager;
            _itemNodes = itemNodes;
            _securityActions = securityActions;
            // The argument replaces the default empty collection, so passing null leaves
            // ContextMenu null.
            _contextMenu = contextMenu;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemNode" /> class, with list of allowed security actions, contexts menu, and associated user data.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="parentId">The parent id.</param>
        /// <param name="nodeText">The node text.</param>
        /// <param name="image">The image.</param>
        /// <param name="nodeTextMultiple">The node text multiple.</param>
        /// <param name="imageMultiple">The image multiple.</param>
        /// <param name="category">The category.</param>
        /// <param name="selectable">if set to <c>true</c> [selectable].</param>
        /// <param name="itemsAllowed">The items allowed.</param>
        /// <param name="itemManager">The item manager.</param>
        /// <param name="itemNodes">The item nodes.</param>
        /// <param name="securityActions">The security actions.</param>
        /// <param name="contextMenu">The context menu.</param>
        /// <param name="customData">The customData.</param>
        public ItemNode(Guid id, Guid parentId, string nodeText, Image image, string nodeTextMultiple, Image imageMultiple, Category category, bool selectable, ItemsAllowed itemsAllowed, ItemManager itemManager, List<ItemNode> itemNodes, List<SecurityAction> securityActions, Collection<MapAlarmContextMenu> contextMenu, object customData)
        {
            _itemKind = id;
            _parentKind = parentId;
            _icon = image;
            _name = nodeText;
            _iconMultiple = imageMultiple;
            _nameMultiple = nodeTextMultiple;
            _itemsAllowed = itemsAllowed;
            _category = category;
            _selectable = selectable;
            _itemManager = itemManager;
            _itemNodes = itemNodes;
            _securityActions = securityActions;
            _contextMenu = contextMenu;
            _customData = customData;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemNode" /> class, with list of allowed security actions, contexts menu, associated user data, and placement hint.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="parentId">The parent id.</param>
        /// <param name="nodeText">The node text.</param>
        /// <param name="image">The image.</param>
        /// <param name="nodeTextMultiple">The node text multiple.</param>
        /// <param name="imageMultiple">The image multiple.</param>
        /// <param name="category">The category.</param>
        /// <param name="selectable">if set to <c>true</c> [selectable].</param>
        /// <param name="itemsAllowed">The items allowed.</param>
        /// <param name="itemManager">The item manager.</param>
        /// <param name="itemNodes">The item nodes.</param>
        /// <param name="securityActions">The security actions.</param>
        /// <param name="contextMenu">The context menu.</param>
        /// <param name="customData">The customData.</param>
        /// <param name="placementHint"></param>
        public ItemNode(Guid id, Guid parentId, string nodeText, Image image, string nodeTextMultiple, Image imageMultiple, Category category, bool selectable, ItemsAllowed itemsAllowed, ItemManager itemManager, List<ItemNode> itemNodes, List<SecurityAction> securityActions, Collection<MapAlarmContextMenu> contextMenu, object customData, PlacementHint placementHint)
        {
            _itemKind = id;
            _parentKind = parentId;
            _icon = image;
            _name = nodeText;
            _iconMultiple = imageMultiple;
            _nameMultiple = nodeTextMultiple;
            _itemsAllowed = itemsAllowed;
            _category = category;
            _selectable = selectable;
            _itemManager = itemManager;
            _itemNodes = itemNodes;
            _securityActions = securityActions;
            _contextMenu = contextMenu;
            _customData = customData;
            _placementHint = placementHint;
        }

        /// <summary>
        /// Gets the kind of item represented by this ItemNode
        /// </summary>
        public Guid ItemKind
        {
            // Read-only; fixed at construction.
            get { return _itemKind; }
        }

        /// <summary>
        /// Gets the parent item kind of the ItemNode.
        /// </summary>
        public Guid ParentKind
        {
            get { return _parentKind; }
        }

        /// <summary>
        /// Name of the child item (space can be added between upper/lower case if this string does not exist)
        /// </summary>
        public virtual string Name
        {
            // Null for a node built with the parameterless constructor.
            get { return _name; }
        }

        /// <summary>
        /// Icon for the child item (will be used if IconMultiple is not defined)
        /// </summary>
        public virtual Image Icon
        {
            get { return this._icon; }
        }

        /// <summary>
        /// 16x16 optimized picture used by the GIS map
        /// </summary>
        public virtual System.Drawing.Icon MapIcon
        {
            get { return this._mapIcon; }
            set { this._mapIcon = value; }
        }

        /// <summary>
        /// 16x16 optimized pictures for each state used by the GIS map
        /// </summary>
        public virtual Dictionary<Guid, System.Drawing.Icon> MapIconDictionary
        {
            get { return this._mapIconDictionary; }
            set { this._mapIconDictionary = value; }
        }

        /// <summary>
        /// Name of the child item when there are multiple items included (if empty Name is used instead)
        /// </summary>
        public virtual string NameMultiple
        {
            get
            {
                // An empty or null plural name falls back to the single name; for example a null
                // plural with name "Camera" gives "Camera".
                if (String.IsNullOrEmpty(this._nameMultiple))
                    return this._name;
                return this._nameMultiple;
            }
        }

        /// <summary>
        /// Name of the heading for the detail list (Properties, Available Resources, etc).
        /// </summary>
        public virtual string PropertyHeading { get; set; }

        /// <summary>
        /// Icon for the child item (if empty will use the normal Icon)
        /// </summary>
        public virtual Image IconMultiple
        {
            get
            {
                // Only null falls back here; the string check above is used for names.
                if (this._iconMultiple == null)
                    return this._icon;
                return this._iconMultiple;
            }
        }

        /// <summary>
        /// Gets the high level category used for determining how to group in tree.
        /// </summary>
        /// <value>The category.</value>
        public virtual Category Category
        {
            get { return this._category; }
        }

        /// <summary>
        /// True if this node can be selected to show details about it, false if it is only a heading in the tree
        /// </summary>
        public bool Selectable
        {
            get { return this._selectable; }
        }

        /// <summary>
        /// Gets the cardinality of how many new children of this ItemKind are expected.
        /// </summary>
        /// <value>The items allowed.</value>
        public virtual ItemsAllowed ItemsAllowed
        {
            get { return this._itemsAllowed; }
        }

        /// <summary>
        /// Returns the ItemManager with the logic/user interface for this ItemNode
        /// </summary>
        public virtual ItemManager ItemManager
        {
            get { return this._itemManager; }
        }

        /// <summary>
        /// ItemKind of subnodes. Use GetChild on item manager to get child. If no child, null will be returned.
        /// </summary>
        /// <value>The item nodes.</value>
        public virtual List<ItemNode> ItemNodes
        {
            // Returned as is; may be null.
            get { return this._itemNodes; }
        }

        /// <summary>
        /// List of securityactions that administration privileges can be set for.
        /// </summary>
        /// <value>The security actions.</value>
        public virtual List<SecurityAction> SecurityActions
        {
            get { return this._securityActions; }
            // The list reference is stored, not copied, so later changes to the list show through.
            set { this._securityActions = value; }
        }

        /// <summary>
        /// Gets or sets the list of Map Item context menu commands
        /// </summary>
        public virtual Collection<MapAlarmContextMenu> ContextMenu
        {
            get { return this._contextMenu; }
            set { this._contextMenu = value; }
        }

        /// <summary>
        /// Gets or sets custom data associated with the node
        /// </summary>
        public virtual object CustomData
        {
            get { return this._customData; }
            set { this._customData = value; }
        }

        /// <summary>
        /// Gets or sets the sort key. 
        /// </summary>
        /// <remarks>
        /// If not set, Item nodes will be appended to the end of the tree in the order they were registered.
        /// </remarks>
        /// <value>The sort key.</value>
        public virtual int SortKey
        {
            get { return _sortKey; }
            // Any int is accepted; only the 1000 default has a meaning here.
            set { _sortKey = value; }
        }

        /// <summary>
        /// Gets or sets the placement hint, providing a hint for where to place the item in the item tree.
        /// </summary>
        /// <value>The placement hint.</value>
        public virtual PlacementHint PlacementHint
        {
            get { return _placementHint; }
            set { _placementHint = value; }
        }

        /// <summary>
        /// gets or sets whether the item type's state is presented on the GIS map (Active alarm indications)
        /// </summary>
        public virtual bool GisMapEnabled
        {
            get { return this._gisMapEnabled; }
            set { this._gisMapEnabled = value; }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Null when the parameterless constructor was used.
            return _name;
        }
    }
}
