using System;
using System.Collections.Generic;
using System.Windows;
using static VideoOS.RemoteClient.Application.UI.Panels.Controls.OverlayButtonsControl;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.Universal.Utilities.Comparison;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Attached property wrapper for <see cref="IComparableTreeViewItemTag" />.
    /// </summary>
    public class DefaultComparableTreeViewItemTag : IComparableTreeViewItemTag
    {
        /// <summary>
        /// CompareTo order: tags with a shortcut come before tags without; two with shortcuts order
        /// by shortcut, then display name; two without order by display name. The other tag must
        /// not be null, since its members are read unchecked.
        /// </summary>
        private string _displayName;
        private string _shortcut;

        /// <summary>
        /// Creates a new DefaultComparableTreeViewItemTag
        /// </summary>
        /// <param name="displayName">Name for comparison</param>
        /// <param name="shortcut">Shortcut for comparison</param>
        public DefaultComparableTreeViewItemTag(string displayName, string shortcut)
        {
            _displayName = displayName;
            _shortcut = shortcut;
        }
        #region IComparableTreeViewItemTag Members

        /// <summary>
        /// Gets the display name
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
        }

        /// <summary>
        /// Gets the shortcut
        /// </summary>
        public string Shortcut
        {
            get
            {
                return _shortcut;
            }
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// A 32-bit signed integer that indicates the relative order of the objects being compared. The return value has the following meanings: Less than zero This object is less than the other parameter.Zero This object is equal to other. Greater than zero This object is greater than other.
        /// </returns>
        public int CompareTo(IComparableTreeViewItemTag other)
        {
            // if the primary field is not defined
            if (String.IsNullOrEmpty(_shortcut))
            {
                // and the other is defined
                if (!String.IsNullOrEmpty(other.Shortcut))
                    return 1;
                // sort by name
                return StringLogicalComparer.Compare(_displayName, other.DisplayName);
            }

            // if the other is not defined
            if (String.IsNullOrEmpty(other.Shortcut))
                return -1;
            // sort by shortucut
            int i = StringLogicalComparer.Compare(_shortcut, other.Shortcut);
            // if they are not equal, return the result
            if (i != 0)
                return i;
            // compare by name
            return StringLogicalComparer.Compare(_displayName, other.DisplayName);
        }
        #endregion

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Returns null when the tag was built with a null display name.
            return _displayName;
        }
    }

    /// <summary>
    /// This is a TreeNode sort comparer
    /// </summary>
    public class TreeNodeSortComparer : IComparer<TreeViewItemData>
    {
        #region Dependency properties

        /// <summary>
        /// Compare tag property key
        /// </summary>
        public static readonly DependencyProperty CompareTagProperty =
            DependencyProperty.RegisterAttached("CompareTag", typeof(
            DefaultComparableTreeViewItemTag), typeof(TreeNodeSortComparer),
            new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// This is used to get the compare tag from a dependancy object
        /// </summary>
        /// <param name="depObj">Dependacy object</param>
        /// <returns>Returns the attached compare tag(DefaultComparableTreeViewItemTag) from the dependency object
        /// </returns>
        public static DefaultComparableTreeViewItemTag GetCompareTag(DependencyObject depObj)
        {
            // Returns null when no tag is attached; the registered type keeps any stored value
            // castable.
            DefaultComparableTreeViewItemTag comparableTag = (DefaultComparableTreeViewItemTag)depObj.GetValue(CompareTagProperty);
            return comparableTag;
        }

        /// <summary>
        /// This is used to set the compare tag to a dependancy object
        /// </summary>
        /// <param name="depObj">Dependacy object</param>
        /// <param name="value">Compare tag to be set</param>
        public static void SetCompareTag(DependencyObject depObj, DefaultComparableTreeViewItemTag value)
        {
            depObj.SetValue(CompareTagProperty, value);
        }
        #endregion

        /// <summary>
        /// Set once in the constructor, so one comparer applies the same rules throughout a sort.
        /// </summary>
        private bool _sortRootNodes;
        private bool _groupRootNodesWithPossibleChildNodes;
        private bool _groupNodesWithPossibleChildNodes;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sortRootNodes">Sort the root nodes</param>
        /// <param name="groupRootNodesWithPossibleChildNodes">Group the root nodes with possible child nodes</param>
        /// <param name="groupNodesWithPossibleChildNodes">Group the nodes with possible child nodes</param>
        public TreeNodeSortComparer(bool sortRootNodes, bool groupRootNodesWithPossibleChildNodes,
            bool groupNodesWithPossibleChildNodes)
        {
            _sortRootNodes = sortRootNodes;
            _groupRootNodesWithPossibleChildNodes = groupRootNodesWithPossibleChildNodes;
            _groupNodesWithPossibleChildNodes = groupNodesWithPossibleChildNodes;
        }

        #region IComparer<TreeViewItemData> Members

        /// <summary>
        /// Compares two objects.
        /// </summary>
        /// <param name="x">First object</param>
        /// <param name="y">Second object</param>
        /// <returns>Returns 0 if objects are the same,
        /// otherwise 1 if first object is greater then the second object.
        /// Other way around -1.</returns>
        /// <exception cref="System.ArgumentException">Thrown if x or y is null</exception>
        public int Compare(TreeViewItemData x, TreeViewItemData y)
        {
            // A null node is rejected with ArgumentException rather than ordered.
            if (x == null)
                throw new ArgumentException();
            if (y == null)
                throw new ArgumentException();

            bool isRootNode = false;
            // Root status is taken from x alone, so x and y are expected to share a parent, as in
            // one child list.
            if (x.Parent == null)
            {
                isRootNode = true;
            }

            if (isRootNode)
            {
                if (!_sortRootNodes)
                {
                    // Every pair of root nodes compares equal, so their final order is left to the
                    // sorting routine.
                    return 0;
                }
            }

            // Make sure the Server-Node is always at the top and not sortable
            if (x.Identifier is Group && y.Identifier is Group)
            {
                // A management-server group compares greater than any other group; pairs where
                // both or neither are servers fall through to the later rules.
                if (((Group)x.Identifier).IsManagementServer && !((Group)y.Identifier).IsManagementServer)
                {
                    return 1;
                }
                if (!((Group)x.Identifier).IsManagementServer && ((Group)y.Identifier).IsManagementServer)
                {
                    return -1;
                }
            }

            // A management-server group also compares greater than a PresetEventOutputTag node;
            // pairs with other identifier types skip these checks.
            if (x.Identifier is Group && y.Identifier is PresetEventOutputTag)
            {
                if (((Group)x.Identifier).IsManagementServer)
                {
                    return 1;
                }
            }

            // Mirror of the previous check with x and y swapped, so the two results stay opposite.
            if (y.Identifier is Group && x.Identifier is PresetEventOutputTag)
            {
                if (((Group)y.Identifier).IsManagementServer)
                {
                    return -1;
                }
            }


            // Test if node has subnodes - node with subnodes should be before node without subnodes (when requested to do that)

            bool hasSubNodesX = false;
            // Only the current SubItems count is used; a node with an empty list counts as a leaf.
            if (x.SubItems.Count > 0)
            {
                hasSubNodesX = true;
            }
            bool hasSubNodesY = false;
            if (y.SubItems.Count > 0)
            {
                hasSubNodesY = true;
            }

            if (hasSubNodesX != hasSubNodesY)
            {
                // The root flag applies only to root pairs and the other flag only to non-root
                // pairs. A node with sub-items compares less, so it precedes a leaf; with the
                // matching flag off, the pair falls through to tags and headers.
                if (_groupRootNodesWithPossibleChildNodes && isRootNode)
                {
                    if (hasSubNodesX)
                        return -1;
                    else
                        return 1;
                }
                else if (_groupNodesWithPossibleChildNodes && !isRootNode)
                {
                    if (hasSubNodesX)
                        return -1;
                    else
                        return 1;
                }
            }

            // if comparable display tags are given, use them for comparison
            if (GetCompareTag(x) != null && GetCompareTag(y) != null)
            {
                // Tags decide only when both nodes carry one; a pair where only one has a tag
                // falls through to the headers.
                return GetCompareTag(x).CompareTo(GetCompareTag(y));
            }

            // otherwise compare the headers
            string stringX = x.Header as string;
            // Headers are compared only when both are strings; any other header type leaves the
            // pair equal.
            string stringY = y.Header as string;
            if (stringX != null && stringY != null)
            {
                return StringLogicalComparer.Compare(stringX, stringY);
            }

            return 0;
        }
        #endregion
    }

    /// <summary>
    /// Attached properties for TreeView
    /// </summary>
    public class TreeViewProperties
    {
        /// <summary>
        /// Node image
        /// </summary>
        public static readonly DependencyProperty NodeImageProperty =
            DependencyProperty.RegisterAttached("NodeImage", typeof(Platform.UI.Controls.VideoOSIconSourceBase),
                typeof(TreeViewProperties), new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Gets the node image
        /// </summary>
        /// <param name="depObj">Object dependancy</param>
        /// <returns>Node image</returns>
        public static Platform.UI.Controls.VideoOSIconSourceBase GetNodeImage(DependencyObject depObj)
        {
            return (Platform.UI.Controls.VideoOSIconSourceBase)depObj.GetValue(NodeImageProperty);
        }

        /// <summary>
        /// Sets the node image
        /// </summary>
        /// <param name="depObj">Object dependany</param>
        /// <param name="value">Node image</param>
        public static void SetNodeImage(DependencyObject depObj, Platform.UI.Controls.VideoOSIconSourceBase value)
        {
            depObj.SetValue(NodeImageProperty, value);
        }

        /// <summary>
        /// Sets the node image from a bitmap (the older callers' form)
        /// </summary>
        public static void SetNodeImage(DependencyObject depObj, System.Windows.Media.ImageSource value)
        {
            SetNodeImage(depObj, new Platform.UI.Controls.VideoOSIconBitmapSource { BitmapSource = value as System.Windows.Media.Imaging.BitmapSource });
        }

        /// <summary>
        /// Node expanded image
        /// </summary>
        public static readonly DependencyProperty NodeExpandedImageProperty =
            DependencyProperty.RegisterAttached("NodeExpandedImage",
            typeof(Platform.UI.Controls.VideoOSIconSourceBase), typeof(TreeViewProperties),
            new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Gets the expanded node image
        /// </summary>
        /// <param name="depObj"></param>
        /// <returns></returns>
        public static Platform.UI.Controls.VideoOSIconSourceBase GetNodeExpandedImage(DependencyObject depObj)
        {
            return (Platform.UI.Controls.VideoOSIconSourceBase)depObj.GetValue(NodeExpandedImageProperty);
        }

        /// <summary>
        /// Sets the node expanded image
        /// </summary>
        /// <param name="depObj"></param>
        /// <param name="value"></param>
        public static void SetNodeExpandedImage(DependencyObject depObj, Platform.UI.Controls.VideoOSIconSourceBase value)
        {
            depObj.SetValue(NodeExpandedImageProperty, value);
        }

        /// <summary>
        /// Defaults to Collapsed, so no lock overlay shows unless a value is set.
        /// </summary>
        public static readonly DependencyProperty LockOverlayVisibilityProperty =
            DependencyProperty.RegisterAttached("LockOverlayVisibility", typeof(System.Windows.Visibility), typeof(TreeViewProperties),
                new PropertyMetadata(Visibility.Collapsed));

        public static void SetLockOverlayVisibility(DependencyObject element, Visibility value)
        {
            element.SetValue(LockOverlayVisibilityProperty, value);
        }

        public static Visibility GetLockOverlayVisibility(DependencyObject element)
        {
            return (Visibility)element.GetValue(LockOverlayVisibilityProperty);
        }
    }
}
