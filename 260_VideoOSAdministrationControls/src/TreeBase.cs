using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

using VideoOS.Administration.WpfControls;
using VideoOS.Utilities.Sorting;

using VideoOS.Administration.Controls.Properties;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// This class implements common code that make TreeViews common, it is not a control that can be used directly in a form
    ///  </summary>
    public class TreeBase : UltraTree
    {
        private ToolTip _toolTip;

        private System.ComponentModel.IContainer components;

        private bool _sortNodes = true;
        private bool _selectNodeOnRightMouseClick = true;

        /// <summary>
        /// Triggered when name is changed
        /// </summary>
        public event EventHandler<NameChangedEventArgs> NameChanged;

        /// <summary>
        /// Triggered when popup menu should be activated
        /// </summary>
        public event EventHandler<TreeShowPopupEventArgs> ShowPopup;

        /// <summary>
        /// Create a TreeBase - parameters default
        /// </summary>
        public TreeBase()
        {
            // Both constructors must end in SetupEvents so the handlers and the tooltip exist for
            // every instance; Dispose unhooks the same six handlers.
            SetupEvents();
        }

        /// <summary>
        /// Control default parameters
        /// </summary>
        /// <param name="sortNodes">true - sort the nodes alpha sorted</param>
        /// <param name="selectNodeOnRightMouseClick">true - select node when right-click</param>
        public TreeBase(bool sortNodes, bool selectNodeOnRightMouseClick)
        {
            _sortNodes = sortNodes;
            _selectNodeOnRightMouseClick = selectNodeOnRightMouseClick;
            SetupEvents();
        }

        private void SetupEvents()
        {
            MouseEnterElement += OnMouseEnterElement;
            MouseLeaveElement += OnMouseLeaveElement;

            MouseUp += OnMouseUp;
            KeyUp += OnKeyUp;
            Enter += OnEnter;
            Leave += OnLeave;

            _toolTip = new ToolTip();
        }

        /// <summary>
        /// Called after created - setup sorting and other common parameters
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // The comparer is installed on every tree before Sort is set, so ascending order
            // always goes through TreeSortComparer rather than plain text order.
            Override.SortComparer = new TreeSortComparer();

            if (_sortNodes)
                Override.Sort = SortType.Ascending;
            else
                Override.Sort = SortType.None;

            // ScrollBounds is reset here for every tree, including trees whose designer code
            // already set it.
            ScrollBounds = ScrollBounds.None;
        }

        /// <summary>
        /// CLean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Handlers are unhooked even when disposing is false, so they come off whether or not
            // Dispose is called explicitly.
            MouseEnterElement -= OnMouseEnterElement;
            MouseLeaveElement -= OnMouseLeaveElement;

            MouseUp -= OnMouseUp;
            KeyUp -= OnKeyUp;
            Enter -= OnEnter;
            Leave -= OnLeave; 

            if (disposing)
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Select "root" node
        /// </summary>
        public void SelectRootNode()
        {
            // An empty key skips the key lookup and falls back to Nodes[0], so this throws if the
            // tree has no nodes.
            SelectNode(string.Empty);
        }

        /// <summary>
        /// Select a node with the match key
        /// </summary>
        /// <param name="key">Guid match on Key field</param>
        public void SelectNode(Guid key)
        {
            // Guid.Empty maps to the empty key so it selects the top node instead of searching for
            // an all-zero key.
            SelectNode(key == Guid.Empty ? string.Empty : key.ToString());
        }

        /// <summary>
        /// Select a node with the match key
        /// </summary>
        /// <param name="key">string match on Key field</param>
        public void SelectNode(string key)
        {
            UltraTreeNode node = null;
            if(!string.IsNullOrEmpty(key))
            {
                node = GetNodeByKey(key);
            }
            if(node == null)
            {
                // Not found - select top node by default
                node = Nodes[0];
            }
            SelectNode(node);
        }

        /// <summary>
        /// Select UltraTreeNode
        /// </summary>
        /// <param name="node">node to select</param>
        protected void SelectNode(UltraTreeNode node)
        {
            // Selecting an already selected node would raise no events, so the node is deselected
            // first and then selected again.
            if(node == null)
                throw new ArgumentNullException("node");

            //Force events by resetting first
            if (node.Selected)
                node.Selected = false;

            node.Selected = true;

            // ActiveNode is only assigned when it differs, so the activation events are not raised
            // again for the same node.
            if (ActiveNode != node)
            {
                ActiveNode = node;
            }

            node.BringIntoView();
        }

        /// <summary>
        /// Select the previous sibling of a treenode (one level up)
        /// </summary>
        /// <param name="node">tree node</param>
        protected void SelectPreviousSiblingOrParent(UltraTreeNode node)
        {
            UltraTreeNode nodeToSelect = FindPreviousSiblingOrParent(node);
            if (nodeToSelect != null)
                SelectNode(nodeToSelect);
        }

        private static UltraTreeNode FindPreviousSiblingOrParent(UltraTreeNode node)
        {
            // Hidden previous siblings are skipped; if every earlier sibling is hidden, the walk
            // climbs to the parent.
            UltraTreeNode prevSibling = node.GetSibling(NodePosition.Previous);
            while (prevSibling != null)
            {
                if (prevSibling.Visible == false)
                    prevSibling = prevSibling.GetSibling(NodePosition.Previous);
                else
                    return prevSibling;
            }

            if (prevSibling == null && node.Parent != null)
            {
                // A hidden parent is not selected; the search restarts from that parent, so the
                // first visible ancestor or its visible earlier sibling wins.
                if (node.Parent.Visible == false)
                    return FindPreviousSiblingOrParent(node.Parent);
                else
                    return node.Parent;
            }
            // A top-level node with no visible earlier sibling yields null, and the caller then
            // leaves the selection unchanged.
            return null;
        }
        
        /// <summary>
        /// Remove a node with the match key
        /// </summary>
        /// <param name="key">Guid match on Key field</param>
        /// <returns>true - if node found</returns>
        public bool RemoveNodeByKey(Guid key)
        {
            // Guid keys are matched by their ToString form, so nodes must be created with the same
            // default "D" format.
            return RemoveNodeByKey(key.ToString());
        }

        /// <summary>
        /// Remove a node with the match key
        /// </summary>
        /// <param name="key">string match on Key field</param>
        /// <returns>true - if node found</returns>
        public bool RemoveNodeByKey(string key)
        {
            UltraTreeNode node = GetNodeByKey(key);
            if (node != null)
            {
                node.Remove();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Remove child nodes (not the node itself) for a node with the match key
        /// </summary>
        /// <param name="key">Guid match on Key field</param>
        /// <returns>true - if node found</returns>
        public bool RemoveChildNodesByKey(Guid key)
        {
            // Only the children are cleared; the node itself, its text and its Tag stay in place.
            UltraTreeNode node = GetNodeByKey(key);
            if (node != null)
            {
                node.Nodes.Clear();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Retrieve the currently selected node - or if no node is selected use the top node
        /// Select the node and bring it into view
        /// </summary>
        public void ReselectCurrentSelection()
        {
            UltraTreeNode selectedNode;
            // With several nodes selected, only the first one is reselected; an empty selection
            // falls back to the root.
            if (SelectedNodes.Count > 0)
                selectedNode = SelectedNodes[0];
            else
                selectedNode = Nodes[0]; // Root node
            
            // Reselecting by key goes through SelectNode(string), which forces the selection
            // events again even when nothing has changed.
            SelectNode(selectedNode.Key);
        }

        /// <summary>
        /// Retrieve a node with the match key
        /// </summary>
        /// <param name="key">Guid match on Key field</param>
        /// <returns>UltraTreeNode or null (if not found)</returns>
        public UltraTreeNode GetNodeByKey(Guid key)
        {
            return GetNodeByKey(key.ToString());
        }

        /// <summary>
        /// Update a node's text - if node is found
        /// </summary>
        /// <param name="key">Guid match on Key field</param>
        /// <param name="txt">new text value</param>
        public void UpdateNodeText(Guid key, string txt)
        {
            UpdateNodeText(key.ToString(), txt);
        }

        /// <summary>
        /// Update a node's text - if node is found
        /// </summary>
        /// <param name="key">string match on Key field</param>
        /// <param name="txt">new text value</param>
        public void UpdateNodeText(string key, string txt)
        {
            UltraTreeNode node = GetNodeByKey(key);
            if (node != null)
            {
                node.Text = txt;
            }
        }

        /// <summary>
        /// Update node's icon
        /// </summary>
        /// <param name="key">Guid match on Key field</param>
        /// <param name="onlyIfVisible">only update if node is visible</param>
        /// <param name="e">event that triggered the update</param>
        public void UpdateNodeIcon(Guid key, bool onlyIfVisible, EventArgs e)
        {
            UpdateNodeIcon(key.ToString(), onlyIfVisible, e);
        }
        /// <summary>
        /// Update node's icon
        /// </summary>
        /// <param name="key">string match on Key field</param>
        /// <param name="onlyIfVisible">only update if node is visible</param>
        /// <param name="e">event that triggered the update</param>
        public void UpdateNodeIcon(string key, bool onlyIfVisible, EventArgs e)
        {
            UltraTreeNode node = GetNodeByKey(key);
            if (node != null)
            {
                // When onlyIfVisible is false the icon is refreshed regardless of visibility; when
                // true, hidden nodes keep their old icon.
                if (!onlyIfVisible || (onlyIfVisible && node.Visible))
                {
                    UpdateNodeIcon(node, e);
                }
            }
        }

        /// <summary>
        /// Render node icon
        /// TAG property must be set - see IconManager
        /// </summary>
        /// <param name="node">tree node</param>
        /// <param name="e">event that triggered the update</param>
        public void UpdateNodeIcon(UltraTreeNode node, EventArgs e)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            // Nodes whose Tag is not an IconInfo keep their current image and are not treated as
            // an error.
            IconInfo iconInfo = node.Tag as IconInfo;
            if (iconInfo != null)
                node.LeftImages[0] = iconInfo.RenderIcon(e);
        }

        /// <summary>
        /// Retrieve visible nodes in a match to the specific Tag-type
        /// </summary>
        /// <param name="tagType">Tag type</param>
        /// <returns>a list of nodes</returns>
        public List<UltraTreeNode> GetVisibleNodesWithTagOfType(Type tagType)
        {
            List<UltraTreeNode> foundNodes = new List<UltraTreeNode>();

            if (Nodes.Count > 0)
            {
                // Top node
                for (UltraTreeNode node = Nodes[0]; node != null; node = node.NextVisibleNode)
                {
                    if (node.Tag != null)
                    {
                        // Matching uses the exact runtime type, so subclasses of tagType are not
                        // included.
                        if (node.Tag.GetType() == tagType)
                            foundNodes.Add(node);
                    }
                }
            }
            return foundNodes;
        }

        /// <summary>
        /// Retrieve nodes (including subnodes) in a match to the specific Tag-type
        /// </summary>
        /// <param name="tagType">Tag type</param>
        /// <param name="nodes">Notes to search in</param>
        /// <param name="subNodesFromExpandedOnly">Only search subnodes of any node that is expanded</param>
        /// <returns>a list of nodes</returns>
        public List<UltraTreeNode> GetNodesAndSubNodesWithTagOfType(Type tagType, TreeNodesCollection nodes, bool subNodesFromExpandedOnly)
        {
            List<UltraTreeNode> foundNodes = new List<UltraTreeNode>();
            GetNodesAndSubNodesWithTagOfTypeRecursive(tagType, nodes, subNodesFromExpandedOnly, ref foundNodes);
            return foundNodes;
        }

        private void GetNodesAndSubNodesWithTagOfTypeRecursive(Type tagType, TreeNodesCollection nodes, bool subNodesFromExpandedOnly, ref List<UltraTreeNode> list)
        {
            using (NodeEnumerator enumerator = nodes.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    UltraTreeNode node = enumerator.Current;
                    if (node.Tag != null)
                    {
                        if (node.Tag.GetType() == tagType)
                            list.Add(node);
                    }
                    if (node.HasNodes)
                    {
                        // With subNodesFromExpandedOnly set, collapsed branches are skipped
                        // entirely, together with all of their descendants.
                        if (node.Expanded || !subNodesFromExpandedOnly)
                            GetNodesAndSubNodesWithTagOfTypeRecursive(tagType, node.Nodes, subNodesFromExpandedOnly, ref list);
                    }
                }
            }
        }

        private void SetSelectedColorActivated()
        {
            // BeginUpdate/EndUpdate batch the two appearance changes; Refresh then repaints the
            // selection in the new colours straight away.
            this.BeginUpdate();
            Override.SelectedNodeAppearance.BackColor = Color.FromKnownColor(KnownColor.Highlight);
            Override.SelectedNodeAppearance.ForeColor = Color.FromKnownColor(KnownColor.HighlightText);
            this.EndUpdate();
            Refresh();
        }

        private void SetSelectedColorDeActivated()
        {
            this.BeginUpdate();
            Override.SelectedNodeAppearance.BackColor = Color.FromKnownColor(KnownColor.InactiveCaption);
            Override.SelectedNodeAppearance.ForeColor = Color.FromKnownColor(KnownColor.InactiveCaptionText);
            this.EndUpdate();
            Refresh();
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point clickPoint = new Point(e.X, e.Y);
                UltraTreeNode node = GetNodeFromPoint(clickPoint);

                // A right-click on empty space falls back to the first node only when right-click
                // selection is enabled; otherwise no popup is shown.
                if (node == null && Nodes.Count > 0 && _selectNodeOnRightMouseClick)
                    node = Nodes[0];

                if (node == null)
                    return;

                if (_selectNodeOnRightMouseClick)
                {
                    // Setting Selected can be cancelled by a selection handler; if it did not
                    // stick, no popup is shown.
                    node.Selected = true;
                    if (!node.Selected)
                        return;

                    // The node is fetched again from the click point when it has no Control, as
                    // happens if selecting it caused the tree to rebuild.
                    if (node.Control == null)
                        node = GetNodeFromPoint(clickPoint);

                    if (node == null)
                        return;

                    // ActiveNode is only moved to nodes still attached to this tree.
                    if (node.Control != null)
                        ActiveNode = node;
                }

                Point screenPoint = PointToScreen(clickPoint);
                if (ShowPopup != null)
                    ShowPopup(this, new TreeShowPopupEventArgs(screenPoint ,node));
            }
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // The Apps (context-menu) key opens the popup at the bottom-left corner of the first
            // selected node instead of at the mouse position.
            if (e.KeyCode == Keys.Apps)
            {
                if (SelectedNodes.Count > 0)
                {
                    UltraTreeNode node = SelectedNodes[0];
                    Point clickPoint = node.UIElement != null ? new Point(node.UIElement.Rect.Left, node.UIElement.Rect.Bottom) : Point.Empty;
                    Point screenPoint = PointToScreen(clickPoint);

                    if (ShowPopup != null)
                        ShowPopup(this, new TreeShowPopupEventArgs(screenPoint, node));
                }
            }
        }

        private void OnMouseLeaveElement(object sender, UIElementEventArgs e)
        {
            // The tooltip is cleared on every element leave so a node's text does not linger over
            // other nodes.
            _toolTip.Active = false;
            _toolTip.RemoveAll();
        }

        private void OnMouseEnterElement(object sender, UIElementEventArgs e)
        {
            TreeNodeUIElement uiElement = e.Element as TreeNodeUIElement;
            if (uiElement != null)
            {
                UltraTreeNode node = uiElement.Node;
                if ((node.Tag as IInfoTreeToolTip) != null)
                {
                    IInfoTreeToolTip infoToolTip = node.Tag as IInfoTreeToolTip;
                    // The tooltip is attached to the whole tree control, not to the node, so it
                    // shows as long as the cursor stays on the node.
                    _toolTip.SetToolTip(this, infoToolTip.ToolTip);
                    _toolTip.Active = true;
                }
            }

        }

        private void OnEnter(object sender, EventArgs e)
        {
            SetSelectedColorActivated();
        }

        private void OnLeave(object sender, EventArgs e)
        {
            SetSelectedColorDeActivated();
        }

        #region Infragistics event callbacks

        /// <summary>
        /// Allow cancel of rename node
        /// </summary>
        /// <param name="e"></param>
        protected override void OnValidateLabelEdit(ValidateLabelEditEventArgs e)
        {
            base.OnValidateLabelEdit(e);

            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            // Surrounding whitespace is removed before validation, and the trimmed text is what
            // gets stored.
            e.LabelEditText = e.LabelEditText.Trim();
            // Edits are cancelled when the text is empty, longer than 256 characters, or
            // unchanged, so NameChanged only fires for real renames.
            e.Cancel = e.LabelEditText == "" || e.LabelEditText.Length > 256 || e.LabelEditText == e.OriginalText;
        }

        /// <summary>
        /// Send change notification - name changed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnAfterLabelEdit(NodeEventArgs e)
        {
            base.OnAfterLabelEdit(e);

            // The tree is re-sorted only when a NameChanged handler exists, so without listeners a
            // renamed node keeps its old position.
            if(NameChanged != null)
            {
                if (e == null)
                {
                    throw new ArgumentNullException("e");
                }

                NameChanged(this, new NameChangedEventArgs(e.TreeNode.Tag, e.TreeNode.Key, e.TreeNode.Text));

                // Re-sort the nodes to reflect the new title
                SortType sortType = Override.Sort;
                IComparer comparer = Override.SortComparer;
                // ResetSort also clears the comparer, so both the sort type and the comparer are
                // saved and put back to force a re-sort with TreeSortComparer.
                Override.ResetSort();
                Override.Sort = sortType;
                Override.SortComparer = comparer;
            }

            // Focus returns to the tree after the edit, and a single selected node is scrolled
            // back into view because the re-sort may have moved it.
            Focus();
            if (SelectedNodes.Count == 1)
                SelectedNodes[0].BringIntoView();
        }

        #endregion

        #region Image List Cache
        private Dictionary<int, Bitmap> imageListBitmapCache = new Dictionary<int, Bitmap>();

        /// <summary>
        /// Get a Bitmap from the image list with caching
        /// </summary>
        protected Bitmap GetImageListBitmap(int key)
        {
            Bitmap ret;
            imageListBitmapCache.TryGetValue(key, out ret);
            // Only non-null bitmaps are served from the cache; a null image causes a retry, and
            // Add then throws because the key already exists.
            if (ret == null)
            {
                ret = ImageList.Images[key] as Bitmap;
                imageListBitmapCache.Add(key, ret);
            }
            return ret;
        }

        /// <summary>
        /// Get a Bitmap from the image list with caching
        /// </summary>
        protected Bitmap GetImageListBitmap(IconDefinition key)
        {
            return GetImageListBitmap((int)key);
        }
        #endregion

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
        }
    }

    /// <summary>
    /// Sort comparer
    /// </summary>
    public sealed class TreeSortComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Create a TreeSortComparer
        /// </summary>
        public TreeSortComparer()
        {
        }
        #region IComparer implementation
        /// <summary> 
        /// Compare two nodes for sorting.
        /// </summary> 
        int IComparer.Compare(object x, object y)
        {
            int result = 0;
            UltraTreeNode nodeX = (UltraTreeNode) x;
            ITreeSortComparable treeSortComparableX = nodeX.Tag as ITreeSortComparable;
            UltraTreeNode nodeY = (UltraTreeNode) y;
            ITreeSortComparable treeSortComparableY = nodeY.Tag as ITreeSortComparable;
            // Unless both tags are ITreeSortComparable, the nodes are ordered by
            // IntNodeSort.SortKey when both tags support it, otherwise by node text.
            if ((treeSortComparableX == null) || (treeSortComparableY == null))
            {
                if (nodeX.Tag is IntNodeSort && nodeY.Tag is IntNodeSort)
                {
                    result = ((IntNodeSort)nodeX.Tag).SortKey.CompareTo(((IntNodeSort)nodeY.Tag).SortKey);
                }
                else
                {
                    // Alphanumeric comparison orders "Cam2" before "Cam10".
                    result = AlphanumericComparatorFast.CompareStrings(nodeX.Text, nodeY.Text);
                }
            }
            else
            {
                // Tags of the same type use their own CompareTo; tags of different types are
                // grouped by SortOrderGroup first, then ordered by SortKey.
                if (treeSortComparableX.GetType() == treeSortComparableY.GetType())
                    result = treeSortComparableX.CompareTo(treeSortComparableY);
                else
                {
                    result = treeSortComparableX.SortOrderGroup.CompareTo(treeSortComparableY.SortOrderGroup);
                    if (result == 0)
                    {
                        result = AlphanumericComparatorFast.CompareStrings(treeSortComparableX.SortKey, treeSortComparableY.SortKey);
                    }
                }
            }
            return result;
        }
        #endregion
    }

    /// <summary>
    /// Describes arguments for TreeShowPopupEventArgs
    /// </summary>
    public class TreeShowPopupEventArgs : EventArgs
    {
        /// <summary>
        /// Point where popup should be shown
        /// </summary>
        public Point Point { get; private set; }

        /// <summary>
        /// Node attached to the popup event
        /// </summary>
        public UltraTreeNode Node { get; private set; }
    
        /// <summary>
        /// Constructor
        /// </summary>
        public TreeShowPopupEventArgs(Point point, UltraTreeNode node)
        {
            Point = point;
            Node = node;
        }
    }


    /// <summary>
    /// Describes arguments for change notifications
    /// </summary>
    public class NameChangedEventArgs : EventArgs
    {
        private object _obj;
        private string _id;
        private string _newName;

        /// <summary>
        /// Object triggering the event
        /// </summary>
        public object Obj
        {
            get { return _obj; }
        }

        /// <summary>
        /// Id for the object as string
        /// </summary>
        public string Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Name that changed
        /// </summary>
        public string Name
        {
            get { return _newName; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="obj">triggering object</param>
        /// <param name="id">id for triggering object</param>
        /// <param name="newName">the name</param>
        public NameChangedEventArgs(object obj, string id, string newName)
        {
            _obj = obj;
            _id = id;
            _newName = newName;
        }
     }

}
