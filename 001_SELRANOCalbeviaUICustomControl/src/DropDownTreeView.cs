/*
 * A read-only text box is paired with a checkbox tree view in which at most one child node stays
 * checked. The checked child's Tag is parsed as a Guid into TriggerItemGuid and its text is shown
 * in the box. With auto hiding on, the control collapses to its top row on Load and on mouse
 * leave, and expands to show the tree on mouse enter, using the two sizes captured in Load.
 * Swapping the tree through TriggerItemTreeView moves the check and mouse handlers over to the new
 * tree.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SELRANO.Calbevia.UI.CustomControl
{
    public class DropDownTreeView : UserControl
    {
        public DropDownTreeView()
        {
            InitializeComponent();
        }

        System.Guid selectedTriggerItemGuid;

        #region Variablen

        private Size _TreeViewVisibleSize;
        private Size _TreeViewHideSize;
        private bool _VisibleTreeView;
        private bool _IsTreeViewAutoHiding;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox _TxtAlarmSelection;
        private System.Windows.Forms.TreeView _TreeViewTriggerItems;
        private System.Windows.Forms.Panel panel1;

        #endregion

        #region Events

        private void DropDownTreeView_Load(object sender, EventArgs e)
        {
            // Both sizes keep the Width the control has at Load. A height of 148 reaches past the
            // tree's bottom edge (24 + 115 = 139), while 20 leaves only the top row with the text
            // box.
            _TreeViewVisibleSize = new Size(this.Width, 148);
            _TreeViewHideSize = new Size(this.Width, 20);

            // isTreeViewAutoHiding has to be set before Load for the control to start collapsed.
            if (_IsTreeViewAutoHiding)
            {
                this.Size = _TreeViewHideSize;
            }
            else
            {
                this.Size = _TreeViewVisibleSize;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The <see cref="T:TriggerItemTreeView"/> property sets or returns the custom Event or Data Source TreeView.
        /// </summary>
        public System.Windows.Forms.TreeView TriggerItemTreeView
        {
            set
            {
                // The old tree is removed from the control and its handlers are detached, so it no
                // longer changes the selection or the size.
                if (_TreeViewTriggerItems != null)
                {
                    this.Controls.Remove(_TreeViewTriggerItems);
                    _TreeViewTriggerItems.AfterCheck -= new TreeViewEventHandler(_TreeViewAlarms_AfterCheck);
                    _TreeViewTriggerItems.MouseEnter -= new EventHandler(DropDownTreeView_MouseEnter);
                    _TreeViewTriggerItems.MouseLeave -= new EventHandler(DropDownTreeView_MouseLeave);
                }
                _TreeViewTriggerItems = value;
                if (value != null)
                {
                    this.Controls.Add(value);
                    // The new tree is drawn above panel1 and the text box, which it would
                    // otherwise overlap.
                    value.BringToFront();
                    value.AfterCheck += new TreeViewEventHandler(_TreeViewAlarms_AfterCheck);
                    value.MouseEnter += new EventHandler(DropDownTreeView_MouseEnter);
                    value.MouseLeave += new EventHandler(DropDownTreeView_MouseLeave);
                }
            }
            get { return _TreeViewTriggerItems; }
        }

        /// <summary>
        /// The <see cref="T:TriggerItemGuid"/> property sets or returns the selected event or datasource id.
        /// </summary>
        public System.Guid TriggerItemGuid
        {
            set { selectedTriggerItemGuid = value; }
            get { return selectedTriggerItemGuid; }
        }

        /// <summary>
        /// The <see cref="T:isTreeViewAutoHiding"/> property sets or returns a determination wether the TreeView is hiding automatically or not.
        /// </summary>
        public bool isTreeViewAutoHiding
        {
            set { _IsTreeViewAutoHiding = value; }
            get { return _IsTreeViewAutoHiding; }
        }

        /// <summary>
        /// The <see cref="T:TreeViewVisible"/> readonly property delivers a determination wether the TreeView is visible or not.
        /// </summary>
        public bool TreeViewVisible
        {
            get { return this._VisibleTreeView; }
        }

        /// <summary>
        /// The <see cref="T:SelectionText"/> property sets the display text of the TextBox.
        /// </summary>
        public string SelectionText
        {
            set { _TxtAlarmSelection.Text = value; }
        }

        #endregion

        #region TreeView Event

        private void _TreeViewAlarms_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Only child nodes can be selected; a checked root node is unchecked again at
                // once.
                if (e.Node.Checked)
                {
                    if (e.Node.Parent != null)
                    {
                        // The Tag must hold a Guid string. A null or malformed Tag throws into the
                        // empty catch, which leaves the node checked and the previous Guid and
                        // text in place.
                        this.TriggerItemGuid = new System.Guid(e.Node.Tag.ToString());

                        // Without detaching, each node unchecked below would re-enter this
                        // handler's else branch, resetting the Guid to Empty and the text to
                        // "Selection".
                        _TreeViewTriggerItems.AfterCheck -= new TreeViewEventHandler(_TreeViewAlarms_AfterCheck);

                        // Only root nodes and their direct children are cleared; checks on deeper
                        // nodes stay as they are.
                        foreach (TreeNode tn in _TreeViewTriggerItems.Nodes)
                        {
                            tn.Checked = false;

                            foreach (TreeNode ctn in tn.Nodes)
                            {
                                ctn.Checked = false;
                            }
                        }
                        _TxtAlarmSelection.Text = e.Node.Text;
                        // The loop also cleared the clicked node, so it is checked again with the
                        // handler still detached.
                        e.Node.Checked = true;

                        _TreeViewTriggerItems.AfterCheck += new TreeViewEventHandler(_TreeViewAlarms_AfterCheck);
                    }
                    else
                    {
                        _TreeViewTriggerItems.AfterCheck -= new TreeViewEventHandler(_TreeViewAlarms_AfterCheck);
                        e.Node.Checked = false;
                        _TreeViewTriggerItems.AfterCheck += new TreeViewEventHandler(_TreeViewAlarms_AfterCheck);
                    }
                }
                else
                {
                    // Unchecking the selected child clears the selection.
                    this.TriggerItemGuid = Guid.Empty;

                    _TxtAlarmSelection.Text = "Selection";
                }
            }
            catch { }
        }

        #endregion

        #region TxtBox

        /// <summary>
        /// Shows the TreeView when the mouse enters the control and auto hiding is active.
        /// </summary>
        private void DropDownTreeView_MouseEnter(object sender, EventArgs e)
        {
            if (this._IsTreeViewAutoHiding)
            {
                this.Size = _TreeViewVisibleSize;
                _VisibleTreeView = true;
            }
        }

        /// <summary>
        /// Hides the TreeView when the mouse leaves the control and auto hiding is active.
        /// </summary>
        private void DropDownTreeView_MouseLeave(object sender, EventArgs e)
        {
            // MouseLeave also fires when the pointer moves between child controls. The cursor test
            // keeps the tree open while the pointer is still inside the control's bounds.
            if (this._IsTreeViewAutoHiding && !this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                this.Size = _TreeViewHideSize;
                _VisibleTreeView = false;
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panel1 sits behind the tree and the text box, so it receives mouse enter and leave in
        /// the gaps between them.
        /// </summary>
        private void InitializeComponent()
        {
            this._TxtAlarmSelection = new System.Windows.Forms.TextBox();
            this._TreeViewTriggerItems = new System.Windows.Forms.TreeView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _TxtAlarmSelection
            // 
            this._TxtAlarmSelection.Location = new System.Drawing.Point(7, 2);
            this._TxtAlarmSelection.Name = "_TxtAlarmSelection";
            this._TxtAlarmSelection.ReadOnly = true;
            this._TxtAlarmSelection.Size = new System.Drawing.Size(198, 20);
            this._TxtAlarmSelection.TabIndex = 0;
            this._TxtAlarmSelection.Text = "No Selection";
            this._TxtAlarmSelection.MouseEnter += new System.EventHandler(this.DropDownTreeView_MouseEnter);
            this._TxtAlarmSelection.MouseLeave += new System.EventHandler(this.DropDownTreeView_MouseLeave);
            // 
            // _TreeViewTriggerItems
            // 
            this._TreeViewTriggerItems.CheckBoxes = true;
            this._TreeViewTriggerItems.HideSelection = false;
            this._TreeViewTriggerItems.Location = new System.Drawing.Point(7, 24);
            this._TreeViewTriggerItems.Name = "_TreeViewAlarms";
            this._TreeViewTriggerItems.Size = new System.Drawing.Size(198, 115);
            this._TreeViewTriggerItems.TabIndex = 2;
            this._TreeViewTriggerItems.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this._TreeViewAlarms_AfterCheck);
            this._TreeViewTriggerItems.MouseEnter += new System.EventHandler(this.DropDownTreeView_MouseEnter);
            this._TreeViewTriggerItems.MouseLeave += new System.EventHandler(this.DropDownTreeView_MouseLeave);
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(7, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(197, 132);
            this.panel1.TabIndex = 3;
            this.panel1.MouseEnter += new System.EventHandler(this.DropDownTreeView_MouseEnter);
            this.panel1.MouseLeave += new System.EventHandler(this.DropDownTreeView_MouseLeave);
            // 
            // DropDownTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._TreeViewTriggerItems);
            this.Controls.Add(this._TxtAlarmSelection);
            this.Controls.Add(this.panel1);
            this.Name = "DropDownTreeView";
            this.Size = new System.Drawing.Size(211, 142);
            this.Load += new System.EventHandler(this.DropDownTreeView_Load);
            this.MouseLeave += new System.EventHandler(this.DropDownTreeView_MouseLeave);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
