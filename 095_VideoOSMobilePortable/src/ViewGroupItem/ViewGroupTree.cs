using System.Linq;
using System.Collections.Generic;
using System;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Portable.ViewGroupItem
{
    /// <summary>
    /// Allows iteration on all composed items.
    /// </summary>
    public class ViewGroupTree : IViewGroupTree
    {
        /// <summary>
        /// CameraComparer secified for work only with cameras
        /// </summary>
        private readonly CameraComparer _cameraComparer = new CameraComparer();

        /// <summary>
        /// Default constructor
        /// </summary>
        public ViewGroupTree()
        {
            // The root is an unnamed Group with empty IDs. ItemId is Guid.Empty, which equals
            // PublicViewsGuid, so GetItem(PublicViewsGuid) on a default tree returns the root
            // itself.
            InitInternal(ViewItemType.Group, "root", Guid.Empty, Guid.Empty);
        }

        /// <summary>
        /// List of subitems
        /// </summary>
        private List<IViewGroupTree> _children;

        /// <summary>
        /// Constructor overload
        /// </summary>
        /// <param name="type">What kind of element this tree is</param>
        /// <param name="name">Name of this item</param>
        /// <param name="id">ID of this item</param>
        /// <param name="camID">(Cam) id of this item</param>
        /// <param name="cameraTimeout">Parsed value of the data session queue send time</param>
        /// <param name="properties">dictionary with additional properties attached to this item</param>
        public ViewGroupTree(ViewItemType type, string name, Guid id, Guid camID, int cameraTimeout = 0, Dictionary<string, string> properties = null)
        {
            InitInternal(type, name, id, camID, cameraTimeout, properties);
        }

        /// <summary>
        /// Initial constructor to get all puiblic views
        /// </summary>
        public static readonly Guid PublicViewsGuid = Guid.Empty;

        /// <summary>
        /// Initial constructor to get all private views
        /// </summary>
        public static readonly Guid PrivateViewsGuid = new Guid("33E315DA-12B0-487C-988F-704FC9E09C70");

        /// <summary>
        /// Initial constructor to get all Camers All cameras list
        /// </summary>
        public static readonly Guid AllCamerasListGuid = new Guid("BB16CC8F-A2C5-44F8-9D20-6E9AC57806F5");

        /// <summary>
        /// Initial constructor to get all Camers All cameras folder
        /// </summary>
        public static readonly Guid AllCamerasFolderGuid = new Guid("1926418B-893E-4AD6-A258-FB4A9AB57453");

        /// <summary>
        /// Combined All cameras and public views guid
        /// </summary>
        public static readonly Guid AllViewsAndCamerasGuid = new Guid("1b1496cb-1cc1-4486-961a-cc9d78542cfd");

        /// <summary>
        /// Name of the "Public Views" folder.
        /// </summary>
        public static readonly string PublicViewsName = "Public Views";

        /// <summary>
        /// Name of the "Private Views" folder.
        /// </summary>
        public static readonly string PrivateViewsName = "Private Views";

        /// <summary>
        /// Name of the "All Cameras" item and folder.
        /// </summary>
        public static readonly string AllCamerasViewName = "All Cameras";

        /// <summary>
        /// The type of item represented by this class.
        /// </summary>
        public ViewItemType ItemType { get; private set; }

        /// <summary>
        /// The name of the represented item
        /// </summary>
        public string ItemName { get; private set; }

        /// <summary>
        /// Item Id
        /// </summary>
        public Guid ItemId { get; private set; }

        /// <summary>
        /// Camera Id
        /// </summary>
        public Guid CameraId { get; private set; }

        /// <summary>
        /// Camera timeout
        /// </summary>
        public int CameraTimeout { get; private set; }

        /// <summary>
        /// Check if this Item is a Camera Item
        /// </summary>
        public bool IsCamera => ViewItemType.Camera == ItemType;

        /// <summary>
        /// Any additional properties used to describe this item
        /// </summary>
        public Dictionary<string, string> Properties { get; private set; }

        /// <summary>
        /// Delegate method to check if this item is suitable to remain in the tree.
        /// </summary>
        /// <param name="tree"></param>
        /// <returns></returns>
        public delegate bool CheckRemoveItem(IViewGroupItem tree);

        /// <summary>
        /// Every constructor goes through this method, so _children and Properties are never null
        /// afterwards.
        /// </summary>
        private void InitInternal(ViewItemType type, string name, Guid id, Guid camID, int cameraTimeout = 0,
            Dictionary<string, string> properties = null)
        {
            _children = new List<IViewGroupTree>();
            ItemType = type;
            ItemName = name;
            ItemId = id;
            CameraId = camID;
            CameraTimeout = cameraTimeout;
            // A supplied dictionary is stored by reference rather than copied. Copies made by
            // ToCamerasList share it with the source item.
            Properties = (properties == null) ? new Dictionary<string, string>() : properties;
        }

        /// <summary>
        /// Get a copy of the list of sub items
        /// </summary>
        /// <returns>Copy of the sub items list</returns>
        public List<IViewGroupTree> GetMembersList()
        {
            // Returning a copy lets callers iterate while the tree's own list is changed, and
            // keeps external edits from reaching _children.
            return _children.ToList();
        }

        /// <summary>
        /// Return nodes descendants (panels, view rules, etc)
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IViewGroupTree> Descendants()
        {
            // Children are snapshotted at call time, but the recursion is lazy. Deeper levels are
            // read only when the result is enumerated, so changes made in the meantime show up in
            // those levels.
            return (GetMembersList().SelectMany((child) => child.DescendantsAndSelf()));
        }

        /// <summary>
        /// Return nodes descendants with specific type
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IViewGroupTree> Descendants(ViewItemType itemType)
        {
            // Evaluation is deferred, so the filter runs on each enumeration of the result.
            return (from child in Descendants()
                    where child.ItemType == itemType
                    select child
            );
        }

        /// <summary>
        /// Return nodes descendants and itself (panels, view rules, etc)
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IViewGroupTree> DescendantsAndSelf()
        {
            // Self comes first, then descendants, giving pre-order depth-first order.
            return Enumerable.Repeat(this, 1).Concat(Descendants());
        }

        /// <summary>
        /// Add Item to property items list
        /// </summary>
        /// <param name="subTree"></param>
        public void AddSubItem(IViewGroupTree subTree)
        {
            // Duplicates and null are not rejected. A null child makes the casts in recursive
            // methods such as ItemExist and ToCamerasList throw.
            _children.Add(subTree);
        }

        /// <summary>
        /// Clear all sub items
        /// </summary>
        public void ClearSubItems()
        {
            _children.Clear();
        }

        /// <summary>
        /// Check if Camer exist method
        /// </summary>
        /// <param name="searchView">Item to search</param>
        /// <param name="iComparer">Comparer to define </param>
        /// <returns>true if item exist</returns>
        public bool ItemExist(ViewGroupTree searchView, IComparer<ViewGroupTree> iComparer)
        {

            // This is a full recursive scan, so it costs O(n) per call. Each child is cast to
            // ViewGroupTree, so any other IViewGroupTree child throws InvalidCastException.
            if (iComparer.Compare(this, searchView) == 0)
            {
                return true;
            }

            // Because || short-circuits, the scan stops recursing once a match is found, though
            // Aggregate still steps through the remaining children.
            return _children.Aggregate(false, (accum, cur) => accum || ((ViewGroupTree)cur).ItemExist(searchView, iComparer));
        }

        /// <summary>
        /// Get a new tree (copy) made up of camera only items, removing all duplicates
        /// </summary>
        /// <returns>Tree</returns>
        public ViewGroupTree GetAllCamerasList()
        {
            // The result is a flat View whose children are camera copies. The source tree is not
            // modified.
            var newTree = new ViewGroupTree(ViewItemType.View, AllCamerasViewName, AllCamerasListGuid, Guid.Empty);
            // Duplicates are detected by CameraId, so the first occurrence in pre-order keeps its
            // name and ItemId. ItemExist also compares the new root, whose CameraId is Guid.Empty,
            // so a camera with an empty CameraId is never added.
            ToCamerasList(newTree);
            // The sort is by culture-sensitive ItemName and happens after deduplication. List.Sort
            // is unstable, so cameras with equal names may come out in any order.
            newTree._children.Sort(CompareCameras);
            return newTree;
        }

        /// <summary>
        /// Get a new tree (copy) made up of camera only items, removing all duplicates
        /// </summary>
        /// <returns>Tree</returns>
        public ViewGroupTree GetAllCamerasFolder()
        {
            // create a good view tree name item
            var newTree = new ViewGroupTree(ViewItemType.Group, AllCamerasViewName, AllCamerasFolderGuid, Guid.Empty);
            // The camera list becomes the only child of the folder, so the folder holds exactly
            // one View.
            var subTree = GetAllCamerasList();
            newTree._children.Add(subTree);
            return newTree;
        }

        /// <summary>
        /// Create list of cameras from item
        /// </summary>
        private void ToCamerasList(ViewGroupTree newViewGroup)
        {
            // Checking each camera against everything already collected makes the total work
            // quadratic in the number of cameras.
            if (IsCamera)
            {
                if (!newViewGroup.ItemExist(this, _cameraComparer))
                {
                    // The copy has CameraTimeout set to 0 and no children, and it shares the
                    // Properties dictionary with the source.
                    newViewGroup._children.Add(new ViewGroupTree(ItemType, ItemName, ItemId, CameraId, 0, Properties));
                }
            }
            // Children are cast directly, so a child that is not a ViewGroupTree throws here.
            foreach (var child in _children)
            {
                ((ViewGroupTree) child).ToCamerasList(newViewGroup);
            }
        }

        /// <summary>
        /// Comparer of items
        /// </summary>
        static private int CompareCameras(IViewGroupTree x, IViewGroupTree y)
        {
            // The comparison is culture-sensitive and throws on a null ItemName in x.
            return ((ViewGroupTree) x).ItemName.CompareTo(((ViewGroupTree) y).ItemName);
        }

        /// <summary>
        /// Get item by itemGuid recursively
        /// </summary>
        /// <param name="reqItemId">item guid to search for</param>
        /// <returns>tree if found, otherwise null</returns>
        public ViewGroupTree GetItem(Guid reqItemId)
        {
            //check if current item is requested 
            if (ItemId == reqItemId)
            {
                // This is a pre-order search, so the first match on the path wins when IDs are
                // duplicated.
                return this;
            }

            foreach (var item in _children)
            {
                var tree = ((ViewGroupTree)item).GetItem(reqItemId);
                if (tree != null)
                {
                    return tree;
                }
            }
            return null;
        }

        /// <summary>
        /// Goes trough the whole tree and removes all the unnecessary items.
        /// </summary>
        /// <param name="checker">Delegate function whitch check is the item necessary or not.</param>
        /// <returns>Returns current item</returns>
        public ViewGroupTree RemoveItems(CheckRemoveItem checker)
        {
            // Removals are collected first because removing from _children inside the foreach
            // would throw InvalidOperationException.
            var listToRemove = new List<IViewGroupTree>();

            //Going trough all items which are part of current item.
            foreach (var item in _children)
            {
                try
                {
                    // Children that are not ViewGroupTree are kept untouched and are never passed
                    // to the checker.
                    var vgi = item as ViewGroupTree;
                    // Children are pruned and renamed before the checker runs, so the checker sees
                    // the sanitised name and the already reduced subtree, for example a group that
                    // has just lost all its children. The root itself is never checked or renamed.
                    if (vgi != null)
                    {
                        //Execute the Remove item code on inner items
                        vgi.RemoveItems(checker);

                        //Sanitize on viev group tree item and subitems
                        vgi.ItemName = CharactersSanitizer.SanitizedCustom(vgi.ItemName, CharactersSanitizer.VikingProtocolInvalidChars);

                        // Check if current item should be removed or not
                        if (checker(vgi))
                        {
                            listToRemove.Add(item);
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure on one child is logged and that child is kept, and the loop
                    // continues with the remaining siblings.
                    Logger.Instance.Log(LogContent.Error, "ViewGroupTree.RemoveItems", e.Message, null);
                }
            }

            //remove all unnecessary items.
            foreach (var item in listToRemove)
            {
                // List.Remove deletes the first equal element, so a child added twice is removed
                // once per entry in the removal list.
                _children.Remove(item);
            }

            // The tree is changed in place. Returning this allows calls to be chained.
            return this;
        }

        /// <summary>
        /// Sort all childs using the passed in comparison and sortChildsCondition
        /// </summary>
        /// <param name="comparison">Sorting comparison</param>
        /// <param name="sortChildsCondition">Sorting determination condition</param>
        public void SortChilds(Comparison<IViewGroupTree> comparison, Func<IViewGroupTree, bool> sortChildsCondition)
        {
            // When the condition fails, the whole subtree below this node stays unsorted,
            // including any descendants that would pass.
            if (!sortChildsCondition(this))
                return;

            // The sort happens before the recursion, so the order of the children does not depend
            // on how their own children are sorted.
            _children.Sort(comparison);
            foreach (var tree in _children)
            {
                var child = tree as ViewGroupTree;
                child?.SortChilds(comparison, sortChildsCondition);
            }
        }

        /// <summary>
        /// Traverses tree
        /// </summary>
        public void TraverseDfs(Action<ViewGroupTree> onNode)
        {
            // The loop variable is cast to ViewGroupTree, so a child of any other type throws. The
            // copy lets onNode change this node's children without breaking the loop.
            foreach (ViewGroupTree child in GetMembersList())
            {
                // onNode runs on a child before its descendants, and the root is never passed to
                // it.
                onNode(child);
                child.TraverseDfs(onNode);
            }
        }

        /// <summary>
        /// Method to provide a string representation of the element
        /// </summary>
        public override string ToString()
        {
            // The fallbacks are name, then item ID, then camera ID, which may be all zeros.
            if (!string.IsNullOrWhiteSpace(ItemName))
                return ItemName;
            if (Guid.Empty != ItemId)
                return ItemId.ToString();
            return CameraId.ToString();
        }
    }
}
