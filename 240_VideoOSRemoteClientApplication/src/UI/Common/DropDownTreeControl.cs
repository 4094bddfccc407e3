using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// A drop down tree control.
    /// This implementation uses the UltraTextEditor as the main drop down control,
    /// and the UltraTree as the drop down component.
    /// </summary>
    public class DropDownTreeControl : UserControl 
    {
        /// <summary>
        /// Read-only editor that shows the Tag text of the chosen node; the tree below is its
        /// drop-down content.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraTextEditor _dropDownBoxUltraTextEditor;
        private Label _focusLabel;
        /// <summary>
        /// Created here rather than in InitializeComponent, so the designer never lays it out; the
        /// constructor configures it and hands it to the drop-down button.
        /// </summary>
        private UltraTree _treeUltraTree = new UltraTree();        
        private System.ComponentModel.Container components;
        private System.Windows.Forms.Panel panel1;
        private string _defaultText;

        /// <summary>
        /// Ctor
        /// </summary>
        public DropDownTreeControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            _dropDownBoxUltraTextEditor.Cursor = Cursors.Default;
            _dropDownBoxUltraTextEditor.BackColor = System.Drawing.Color.White;

            // Kept hidden until the drop-down button shows it, so the tree doesn't paint inside
            // the control's own area.
            _treeUltraTree.Visible = false;
            // Only the height lasts: the width is replaced with the editor's width each time the
            // list drops down.
            _treeUltraTree.Size = new System.Drawing.Size(200, 250);
            _treeUltraTree.AfterSelect += new AfterNodeSelectEventHandler(_treeUltraTree_AfterSelect);
            _treeUltraTree.BeforeSelect += new BeforeNodeSelectEventHandler(_treeUltraTree_BeforeSelect);
            _treeUltraTree.Click += new EventHandler(_treeUltraTree_Click);
            _treeUltraTree.KeyDown += new System.Windows.Forms.KeyEventHandler(_treeUltraTree_KeyDown);
            _treeUltraTree.VisibleChanged += new EventHandler(_treeUltraTree_VisibleChanged);

            // Copies the font once; later changes to this control's Font do not reach the tree.
            _treeUltraTree.Font = Font;
            // Ascending by default; TreeSortType and TreeSortComparer can replace this.
            _treeUltraTree.Override.Sort = SortType.Ascending;
            Controls.Add(_treeUltraTree);
            // Add the tree as the DropDown component for the text box.            
            DropDownEditorButton editorButton = _dropDownBoxUltraTextEditor.ButtonsRight[DropDownEditorButtonKey] as DropDownEditorButton;
            // Must follow InitializeComponent, which adds the button under
            // DropDownEditorButtonKey; otherwise the lookup gives null and this line throws.
            editorButton.Control = _treeUltraTree;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DropDownTreeControl));
            Infragistics.Win.UltraWinEditors.DropDownEditorButton dde = new DropDownEditorButton(DropDownEditorButtonKey);
            this._dropDownBoxUltraTextEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this._focusLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this._dropDownBoxUltraTextEditor)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _dropDownBoxUltraTextEditor
            // 
            this._dropDownBoxUltraTextEditor.AcceptsTab = true;
			dde.Key = DropDownEditorButtonKey;
            this._dropDownBoxUltraTextEditor.ButtonsRight.Add(dde);
            resources.ApplyResources(this._dropDownBoxUltraTextEditor, "_dropDownBoxUltraTextEditor");
            this._dropDownBoxUltraTextEditor.Name = "_dropDownBoxUltraTextEditor";
            this._dropDownBoxUltraTextEditor.ReadOnly = true;
            this._dropDownBoxUltraTextEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this._dropDownBoxUltraTextEditor_KeyDown);
            this._dropDownBoxUltraTextEditor.AfterEditorButtonCloseUp += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this._dropDownBoxUltraTextEditor_AfterEditorButtonCloseUp);
            this._dropDownBoxUltraTextEditor.MouseDown += new System.Windows.Forms.MouseEventHandler(this._dropDownBoxUltraTextEditor_MouseDown);
            this._dropDownBoxUltraTextEditor.Enter += new System.EventHandler(this._dropDownBoxUltraTextEditor_Enter);
            this._dropDownBoxUltraTextEditor.BeforeEditorButtonDropDown += new Infragistics.Win.UltraWinEditors.BeforeEditorButtonDropDownEventHandler(this._dropDownBoxUltraTextEditor_BeforeEditorButtonDropDown);
            // 
            // _focusLabel
            // 
            resources.ApplyResources(this._focusLabel, "_focusLabel");
            this._focusLabel.Name = "_focusLabel";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._focusLabel);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1DDTC";
            // 
            // DropDownTreeControl
            // 
            this.Controls.Add(this._dropDownBoxUltraTextEditor);
            this.Controls.Add(this.panel1);
            this.Name = "DropDownTreeControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this._dropDownBoxUltraTextEditor)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Component Event Definitions
        /// <summary>
        /// Backing delegate for NodeSelectionChangedEvent; null while nobody has subscribed.
        /// </summary>
        private EventHandler NodeSelectionChanged;

        /// <summary>
        /// One of the tree nodes are selected or changed.
        /// </summary>
        public event EventHandler NodeSelectionChangedEvent
        {
            add { NodeSelectionChanged += value; }
            remove { NodeSelectionChanged -= value; }
        }

        /// <summary>
        /// Notify anybody who subscribed that the node selection changed
        /// </summary>
        protected virtual void FireNodeSelectionChangedEvent()
        {
            // Raised only when at least one handler is attached.
            if (NodeSelectionChanged != null)
            {
                NodeSelectionChanged(this, new EventArgs());
            }
        }
        #endregion  //Component Event Definitions

        /// <summary>
        /// The tree nodes to be displayed in the drop down.
        /// </summary>
        public TreeNodesCollection Nodes
        {
            get { return _treeUltraTree.Nodes; }
            set
            {
                _treeUltraTree.Nodes = value;
            }
        }

        /// <summary>
        /// The current selected tree node from the drop down.
        /// </summary>
        public UltraTreeNode SelectedNode
        {
            // Null when the tree is empty or nothing is selected; otherwise the first selected
            // node.
            get
            {
                if (_treeUltraTree.Nodes.Count <= 0)
                    return null;
                if (_treeUltraTree.SelectedNodes.Count <= 0)
                    return null;
                return _treeUltraTree.SelectedNodes[0];
            }
        }

        /// <summary>
        /// When nothing is selected, this is the default text shown in the drop down.
        /// </summary>
        public string DefaultText
        {
            get { return _defaultText; }
            set { _defaultText = value; }
        }

        /// <summary>
        /// TreeSortType
        /// </summary>
        public SortType TreeSortType {
            get { return _treeUltraTree.Override.Sort; }
            set { _treeUltraTree.Override.Sort = value; }
        }

        /// <summary>
        /// TreeSortComparer
        /// </summary>
        public System.Collections.IComparer TreeSortComparer
        {
            // Set-only; the comparer is passed straight to the tree's sort settings.
            set { _treeUltraTree.Override.SortComparer = value; }
        }

        #region Implementation

        /// <summary>
        /// Copies the Tag to the editor, both as text and as the editor's Tag. A selection whose
        /// node is null or has no Tag leaves the editor unchanged.
        /// </summary>
        private void _treeUltraTree_AfterSelect(object sender, SelectEventArgs e)
        {
            if (e.NewSelections.Count > 0)
            {
                UltraTreeNode treeNode = e.NewSelections[0];
                if (treeNode != null && treeNode.Tag != null)
                {
                    _dropDownBoxUltraTextEditor.Text = treeNode.Tag.ToString();
                    _dropDownBoxUltraTextEditor.Tag = treeNode.Tag;
                }
            }
        }

        /// <summary>
        /// Only nodes with a Tag can be picked, so untagged nodes act as group headers.
        /// </summary>
        private void _treeUltraTree_BeforeSelect(object sender, BeforeSelectEventArgs e)
        {
            if (e.NewSelections.Count > 0)
            {
                // e.NewSelections[0] may be null if text box have been clicked...
                if (e.NewSelections[0] == null)
                    return;
                // If the tag is not defined, this is not a node that should be selectable, cancel the select
                if (e.NewSelections[0].Tag == null)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// A click closes the list only when it lands on a tagged node's icon or text. A click on
        /// the expansion area or indent does not, so branches can be expanded without closing.
        /// </summary>
        private void _treeUltraTree_Click(object sender, EventArgs e)
        {
            UltraTreeNode treeNode = _treeUltraTree.GetNodeFromPoint(_treeUltraTree.PointToClient(Control.MousePosition));
            if (treeNode != null)
            {
                // If the mouse is within the icon or text element, assume we were trying to select the node...
                if (treeNode.Tag != null)
                {
                    System.Drawing.Rectangle clickPoints = treeNode.Bounds;
                    System.Drawing.Rectangle nodeBounds = treeNode.Bounds;
                    // The hit area is the rightmost part of the node bounds, TextWidth + image
                    // width + 3 wide. Example: Bounds.X 20, Width 150, TextWidth 80, image 16
                    // gives width 99 and X 20 + (150 − 99) = 71, so clicks from 71 to 169 count.
                    clickPoints.X = nodeBounds.X + (treeNode.Bounds.Width - (treeNode.TextWidth + treeNode.ImageSizeResolved.Width + 3));
                    clickPoints.Width = treeNode.TextWidth + treeNode.ImageSizeResolved.Width + 3;
                    if (clickPoints.Contains(_treeUltraTree.PointToClient(Control.MousePosition)))
                        _treeUltraTree_close();
                }
            }
        }

        private void _treeUltraTree_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyData carries modifiers, so Shift+Return and similar combinations do not match
            // these cases.
            switch (e.KeyData)
            {
                case Keys.Return:
                case Keys.Escape:
                case Keys.Space:
                    _treeUltraTree_close();
                    break;
                case Keys.F4:
                case Keys.Alt | Keys.Down:
                    _treeUltraTree_close();
                    break;
            }
        }

        /// <summary>
        /// Focus returns to the editor with its text highlighted.
        /// </summary>
        private void _treeUltraTree_close()
        {
            _dropDownBoxUltraTextEditor.Focus();
            _dropDownBoxUltraTextEditor.SelectAll();
        }
        private void _dropDownBoxUltraTextEditor_BeforeEditorButtonDropDown(object sender, BeforeEditorButtonDropDownEventArgs e)
        {
            // Stretches the drop-down tree to the editor's width each time it opens.
            if (e.Button.Key == DropDownEditorButtonKey)
            {
                ((DropDownEditorButton) e.Button).Control.Width = ((Control) sender).Width;
            }
        }

        /// <summary>
        /// Fires on every close-up, even when the selection did not change.
        /// </summary>
        private void _dropDownBoxUltraTextEditor_AfterEditorButtonCloseUp(object sender, EditorButtonEventArgs e)
        {
            FireNodeSelectionChangedEvent();
        }

        private void _dropDownBoxUltraTextEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // F4, Down and Alt+Down toggle the drop-down. e.Handled stops the editor from doing
            // its own key handling as well.
            if (e.KeyData == Keys.F4 || e.KeyData == Keys.Down || e.KeyData == (Keys.Alt | Keys.Down))
            {
                DropDownEditorButton editorButton = _dropDownBoxUltraTextEditor.ButtonsRight[ DropDownEditorButtonKey] as DropDownEditorButton;

                if (editorButton != null)
                {
                    if (editorButton.IsDroppedDown)
                    {
                        editorButton.CloseUp();
                        _treeUltraTree_close();
                    }
                    else
                    {
                        // Clears any highlight before the list opens.
                        _dropDownBoxUltraTextEditor.Select(0, 0);
                        editorButton.DropDown();
                    }
                }

                e.Handled = true;
            }
            else if ((e.KeyData | Keys.Left) == Keys.Left || (e.KeyData | Keys.Down) == Keys.Down || (e.KeyData | Keys.Right) == Keys.Right)
            {
                // Disable cursor movement after selection change
                e.Handled = true;
            }
        }
        private void _dropDownBoxUltraTextEditor_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            bool isDroppedDown = ((DropDownEditorButton)_dropDownBoxUltraTextEditor.ButtonsRight[DropDownEditorButtonKey]).IsDroppedDown;
        }

        /// <summary>
        /// Highlights the text only when the editor really holds focus; otherwise the caret goes to
        /// the start.
        /// </summary>
        private void _dropDownBoxUltraTextEditor_Enter(object sender, EventArgs e)
        {
            if (_dropDownBoxUltraTextEditor.Focused)
            {
                _dropDownBoxUltraTextEditor.SelectAll();
            }
            else
            {
                _dropDownBoxUltraTextEditor.Select(0, 0);
            }
        }

        // Ensure that the selected node is in view, if any is selected.
        private void _treeUltraTree_VisibleChanged(object sender, EventArgs e)
        {
            if (_treeUltraTree.Visible)
            {
                if (SelectedNode != null)
                    SelectedNode.BringIntoView();
            }
        }

        /// <summary>
        /// Selects a specific node in the tree. The node will also be set to the
        /// text part of the ultraTextEditor.
        /// </summary>
        /// <param name="node">The node to select.</param>
        public void SelectNode(UltraTreeNode node)
        {
            // A null node clears the selection and shows DefaultText; a null DefaultText leaves
            // the editor blank.
            if (node == null)
            {
                DeselectAllNodes();
                _dropDownBoxUltraTextEditor.Text = _defaultText;
                FireNodeSelectionChangedEvent();
            }
            else
            {
                // Precondition: a non-null node must carry a non-null Tag, because its ToString
                // becomes the editor text. Unlike AfterSelect, this line does not set the editor's
                // Tag.
                DeselectAllNodes();
                node.Selected = true;
                _dropDownBoxUltraTextEditor.Text = node.Tag.ToString();
                // Fires on every call, even when the node was already selected.
                FireNodeSelectionChangedEvent();
            }

        }

        /// <summary>
        /// Expands all nodes in the tree.
        /// </summary>
        public void ExpandAllNodes()
        {
            _treeUltraTree.ExpandAll();
        }

        /// <summary>
        /// Gets all the nodes currently in the tree.
        /// </summary>
        /// <returns>Returns all nodes in the tree.</returns>
        public List<UltraTreeNode> GetAllNodes()
        {
            // Depth-first, parent before children. Example: root A with children B and C, where C
            // has child D, gives A, B, C, D.
            List<UltraTreeNode> nodeCollection = new List<UltraTreeNode>();

            foreach (UltraTreeNode currentNode in _treeUltraTree.Nodes)
            {
                nodeCollection.Add(currentNode);
                AddChildNodesToTreeNodeCollection(nodeCollection, currentNode);
            }

            return nodeCollection;
        }

        /// <summary>
        /// Adds all child nodes for a node recursive to the specified node collection.
        /// After this call the node collection will contain all nodes in the branch.
        /// </summary>
        /// <param name="nodeCollection">Returns the node collection.</param>
        /// <param name="node">Specified the node to search for child nodes.</param>
        protected void AddChildNodesToTreeNodeCollection(List<UltraTreeNode> nodeCollection, UltraTreeNode node)
        {
            // Recursion depth equals the depth of the branch.
            foreach (UltraTreeNode childNode in node.Nodes)
            {
                nodeCollection.Add(childNode);
                AddChildNodesToTreeNodeCollection(nodeCollection, childNode);
            }
        }

        /// <summary>
        /// Deslects all nodes that are selected.
        /// </summary>
        protected void DeselectAllNodes()
        {
            foreach (UltraTreeNode node in _treeUltraTree.SelectedNodes)
            {
                node.Selected = false;
            }
        }

		private const string DropDownEditorButtonKey = "DropDownButtonKey";
        #endregion Implementation
    }
}
