/*
 * Shows alarms in a tree view alongside a preview check box, a get-alarms button and a
 * "retrieving" label, and turns the raw control events into the form's own events for an owner to
 * handle. A button click raises GetAlarmsEvent, and a tree selection raises TreeNodeSelectedEvent.
 * Pointer movement raises MouseHoveringTreeNodeEvent only when the node under the pointer changes,
 * which is tracked in _hoveringTreeNode. The three tree icons are loaded once into a static image
 * list shared by every instance, and the owner toggles the button, the preview state and the label
 * through properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.UI.Common;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    internal class AlarmsPanelControlForm : PanelControlFormBase
    {
        #region Public enums

        /// <summary>
        /// Each value is the position of an image in the static list, so it must follow the order
        /// of the Add calls in the static constructor; reordering either side mismatches the icons.
        /// </summary>
        public enum ImageIndexes
        {
            AlarmFolder = 0,
            AlarmExclamation = 1,
            AlarmLightning = 2,
        }

        #endregion

        #region Private fields

        private CheckBox _previewCheckBox;
        private TreeView _alarmsTreeView;
        private Button _getAlarmsButton;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created once per process, shared by all instances, and not added to components, so
        /// disposing one form leaves it usable by the others.
        /// </summary>
        private static ImageList _staticImageList;

        private Label _retrievingAlarmsLabel;

        #region Status fields

        /// <summary>
        /// Null while the pointer is over no node or outside the tree.
        /// </summary>
        protected TreeNode _hoveringTreeNode = null; // Status to be able to detect node changes and release events at such occasions

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Static constructor
        /// </summary>
        static AlarmsPanelControlForm()
        {
            // Resource names are built from the assembly name plus a fixed path; a missing
            // resource yields a null stream, Image.FromStream then throws, and the type can no
            // longer be constructed.
            _staticImageList = new ImageList();
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            string nameSpace = myAssembly.GetName().Name;
            _staticImageList.Images.Add(Image.FromStream(myAssembly.GetManifestResourceStream(nameSpace + @".UI.Panel.Controls.AlarmsPanelControl.resources.Alarm group 16 n p.png")));
            _staticImageList.Images.Add(Image.FromStream(myAssembly.GetManifestResourceStream(nameSpace + @".UI.Panel.Controls.AlarmsPanelControl.resources.Alert 16 n p.png")));
            _staticImageList.Images.Add(Image.FromStream(myAssembly.GetManifestResourceStream(nameSpace + @".UI.Panel.Controls.AlarmsPanelControl.resources.Stopwatch 16 n p.png")));
        }

        /// <summary>
        /// Hands the base a ResourceManager for this control's Strings resources, which Caption and
        /// the designer layout rely on.
        /// </summary>
        public AlarmsPanelControlForm()
            :
        base(new System.Resources.ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + @".UI.Panel.Controls.AlarmsPanelControl.resources.Strings", Assembly.GetExecutingAssembly()))
        {
            InitializeComponent();

            Caption = AlarmsPanelControlResources.ControlCaptionText;
            // Must follow InitializeComponent, because the tree view only exists after that call.
            _alarmsTreeView.ImageList = _staticImageList;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmsPanelControlForm));
            this._getAlarmsButton = new System.Windows.Forms.Button();
            this._previewCheckBox = new System.Windows.Forms.CheckBox();
            this._alarmsTreeView = new System.Windows.Forms.TreeView();
            this._retrievingAlarmsLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _contentsPanel
            // 
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            // 
            // _getAlarmsButton
            // 
            resources.ApplyResources(this._getAlarmsButton, "_getAlarmsButton");
            this._getAlarmsButton.Name = "_getAlarmsButton";
            this._getAlarmsButton.Click += new System.EventHandler(this._getAlarmsButton_Click);
            this._getAlarmsButton.Font = System.Windows.Forms.Control.DefaultFont;
            // 
            // _previewCheckBox
            // 
            this._previewCheckBox.BackColor = System.Drawing.Color.Transparent;
            this._previewCheckBox.Checked = true;
            this._previewCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this._previewCheckBox, "_previewCheckBox");
            this._previewCheckBox.Name = "_previewCheckBox";
            this._previewCheckBox.UseVisualStyleBackColor = false;
            // 
            // _alarmsTreeView
            // 
            resources.ApplyResources(this._alarmsTreeView, "_alarmsTreeView");
            this._alarmsTreeView.FullRowSelect = true;
            this._alarmsTreeView.HideSelection = false;
            this._alarmsTreeView.ItemHeight = 18;
            this._alarmsTreeView.Name = "_alarmsTreeView";
            this._alarmsTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._alarmsTreeView_AfterSelect);
            this._alarmsTreeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this._alarmsTreeView_MouseMove);
            this._alarmsTreeView.MouseLeave += new System.EventHandler(this._alarmsTreeView_MouseLeave);
            this._alarmsTreeView.Font = System.Windows.Forms.Control.DefaultFont;
            // 
            // _retrievingAlarmsLabel
            // 
            this._retrievingAlarmsLabel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this._retrievingAlarmsLabel, "_retrievingAlarmsLabel");
            this._retrievingAlarmsLabel.Name = "_retrievingAlarmsLabel";
            // 
            // AlarmsPanelControlForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._retrievingAlarmsLabel);
            this.Controls.Add(this._alarmsTreeView);
            this.Controls.Add(this._previewCheckBox);
            this.Controls.Add(this._getAlarmsButton);
            this.Name = "AlarmsPanelControlForm";
            this.Controls.SetChildIndex(this._contentsPanel, 0);
            this.Controls.SetChildIndex(this._getAlarmsButton, 0);
            this.Controls.SetChildIndex(this._previewCheckBox, 0);
            this.Controls.SetChildIndex(this._alarmsTreeView, 0);
            this.Controls.SetChildIndex(this._retrievingAlarmsLabel, 0);
            this.ResumeLayout(false);

        }

        #endregion

        #region Events

        #region GetAlarmsEvent

        public event EventHandler GetAlarmsEvent;

        /// <summary>
        /// The null check skips raising the event when nothing has subscribed.
        /// </summary>
        protected virtual void FireGetAlarmsEvent()
        {
            if (GetAlarmsEvent != null)
            {
                GetAlarmsEvent(this, new EventArgs());
            }
        }

        #endregion

        #region MouseHoveringTreeNodeEvent

        public event TreeViewEventHandler MouseHoveringTreeNodeEvent;

        /// <summary>
        /// The args can carry a null node, meaning the pointer is over no node.
        /// </summary>
        protected virtual void FireMouseHoveringTreeNodeEvent(TreeViewEventArgs e)
        {
            if (MouseHoveringTreeNodeEvent != null)
            {
                MouseHoveringTreeNodeEvent(this, e);
            }
        }

        #endregion

        #region TreeNodeSelected

        public event TreeViewEventHandler TreeNodeSelectedEvent;

        protected virtual void FireTreeNodeSelectedEvent(TreeViewEventArgs e)
        {
            if (TreeNodeSelectedEvent != null)
            {
                TreeNodeSelectedEvent(this, e);
            }
        }

        #endregion

        #endregion

        #region Public methods

        public TreeView AlarmsTreeView
        {
            get
            {
                return _alarmsTreeView;
            }
        }

        public ImageList ImageList
        {
            get
            {
                return _staticImageList;
            }
        }

        /// <summary>
        /// Starts as true because InitializeComponent checks the box.
        /// </summary>
        public bool AlarmPreviewEnabled
        {
            get
            {
                return _previewCheckBox.Checked;
            }
            set
            {
                _previewCheckBox.Checked = value;
            }
        }

        public bool GetAlarmsEnabled
        {
            get
            {
                return _getAlarmsButton.Enabled;
            }
            set
            {
                _getAlarmsButton.Enabled = value;
            }
        }

        /// <summary>
        /// Write-only; the label's visibility cannot be read back through this form.
        /// </summary>
        public bool ShowRetrievingAlarmsText
        {
            set
            {
                _retrievingAlarmsLabel.Visible = value;
            }
        }

        #endregion

        #region Private methods

        private void _getAlarmsButton_Click(object sender, EventArgs e)
        {
            FireGetAlarmsEvent();
        }

        private void _alarmsTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            // GetNodeAt returns null over empty tree area.
            TreeNode hoveringTreeNode = _alarmsTreeView.GetNodeAt(e.X, e.Y);

            // Moving within node A fires nothing; moving from A to empty area fires once with
            // null; moving on to node B fires once with B.
            if (_hoveringTreeNode != hoveringTreeNode)
            {
                _hoveringTreeNode = hoveringTreeNode;
                FireMouseHoveringTreeNodeEvent(new TreeViewEventArgs(hoveringTreeNode));
            }
        }

        private void _alarmsTreeView_MouseLeave(object sender, EventArgs e)
        {
            TreeNode hoveringTreeNode = null;

            // Fires only if a node was being hovered, so repeated leave events with no node under
            // the pointer raise nothing.
            if (_hoveringTreeNode != hoveringTreeNode)
            {
                _hoveringTreeNode = hoveringTreeNode;
                FireMouseHoveringTreeNodeEvent(new TreeViewEventArgs(hoveringTreeNode));
            }
        }

        private void _alarmsTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Passes the tree's own args through unchanged, so subscribers get the selected node
            // and the action.
            FireTreeNodeSelectedEvent(e);
        }

        private void _previewStartTimer_Tick(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
