/*
 * Edits a transact view item's settings: receipt font, line width and transact source. Each edit
 * calls TransactViewItem.SetProperties with the one changed value plus the item's current values
 * for the rest, then raises UpdateEvent. The sources tree is rebuilt from the plugin's source
 * retrievers on Load, on every sources update and on every theme change. Load subscribes to the
 * two plugin events and Dispose removes them. When the application is offline the tree is disabled
 * and greyed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.Transact.Version;
using VideoOS.Transact.Webservice;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    /// <summary>
    /// This class is the form control behind the transact view item <a href="ApplicationConfiguration_ContentPropertiesControlBase.html">properties control</a>.
    /// </summary>
    public class TransactPropertiesControlForm : ContentPropertiesControlFormBase
    {
        /// <summary>
        /// Set only by the constructor that takes a view item. The event handlers read ViewItem, so
        /// the form needs that constructor to work.
        /// </summary>
        private readonly TransactViewItem _viewItem;
        private System.Windows.Forms.FontDialog _fontDialog;
        private System.Windows.Forms.Button _changeFontButton;
        private System.Windows.Forms.NumericUpDown _lineWidthNumericUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label _sourceLabel;
        private System.Windows.Forms.GroupBox _layoutGroupBox;
        private System.Windows.Forms.TreeView _sourcesTree;
        private System.ComponentModel.Container components;

        public TransactPropertiesControlForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransactPropertiesControlForm"/> class.
        /// </summary>
        /// <param name="viewItem">The Transact ViewItem related to the TransactPropertiesControlForm.</param>
        public TransactPropertiesControlForm(TransactViewItem viewItem)
        {
            _viewItem = viewItem;
            // String resources are looked up by the executing assembly's name plus
            // ".resources.Strings".
            _stringResourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".resources.Strings", Assembly.GetExecutingAssembly());
            InitializeComponent();
            // Runs after InitializeComponent has set 350, and must lie in the spinner's 50..1500
            // range. With the default 500 the value changes, ValueChanged fires and SetProperties
            // rewrites the same values. UpdateEvent has no subscriber yet because the form is
            // still being constructed.
            _lineWidthNumericUpDown.Value = ViewItem.LineWidth;

            // Image order matters: InitSourceList uses index 0 for OK, 1 for error, 2 for warning,
            // 3 for unknown and 4 for source nodes.
            _sourcesTree.ImageList = new ImageList();
            _sourcesTree.ImageList.Images.Add(VersionConstants.ServerOKImage);
            _sourcesTree.ImageList.Images.Add(VersionConstants.ServerErrorImage);
            _sourcesTree.ImageList.Images.Add(VersionConstants.ServerWarningImage);
            _sourcesTree.ImageList.Images.Add(VersionConstants.ServerUnknownImage);
            _sourcesTree.ImageList.Images.Add(VersionConstants.SourceImage);

            // When offline the tree is disabled, so no source can be selected; it is still filled
            // on Load.
            if(TransactPlugin.GetInstance().ControllerManager.ApplicationController.IsOffline)
            {
                _sourcesTree.Enabled = false;
                _sourcesTree.BackColor = System.Drawing.Color.LightGray;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Undoes the subscriptions made in Load on the plugin singleton, which would
                // otherwise keep calling into this form after disposal.
                TransactPlugin.GetInstance().ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
                TransactPlugin.GetInstance().SourcesUpdatedEvent -= transactPlugin_SourcesUpdatedEvent;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The font dialog accepts only existing fixed-pitch fonts from 5 to 16
        /// points. The line width spinner is limited to 50..1500 and starts at 350.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TransactPropertiesControlForm));
            this._fontDialog = new System.Windows.Forms.FontDialog();
            this._changeFontButton = new System.Windows.Forms.Button();
            this._lineWidthNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this._sourceLabel = new System.Windows.Forms.Label();
            this._layoutGroupBox = new System.Windows.Forms.GroupBox();
            this._sourcesTree = new System.Windows.Forms.TreeView();
            ((System.ComponentModel.ISupportInitialize)(this._lineWidthNumericUpDown)).BeginInit();
            this._layoutGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _fontDialog
            // 
            this._fontDialog.AllowVectorFonts = false;
            this._fontDialog.AllowVerticalFonts = false;
            this._fontDialog.FixedPitchOnly = true;
            this._fontDialog.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._fontDialog.FontMustExist = true;
            this._fontDialog.MaxSize = 16;
            this._fontDialog.MinSize = 5;
            this._fontDialog.ShowEffects = false;
            // 
            // _changeFontButton
            // 
            resources.ApplyResources(this._changeFontButton, "_changeFontButton");
            this._changeFontButton.Name = "_changeFontButton";
            this._changeFontButton.Click += new System.EventHandler(this._changeFontButton_Click);
            // 
            // _lineWidthNumericUpDown
            // 
            resources.ApplyResources(this._lineWidthNumericUpDown, "_lineWidthNumericUpDown");
            this._lineWidthNumericUpDown.Maximum = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this._lineWidthNumericUpDown.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this._lineWidthNumericUpDown.Name = "_lineWidthNumericUpDown";
            this._lineWidthNumericUpDown.Value = new decimal(new int[] {
            350,
            0,
            0,
            0});
            this._lineWidthNumericUpDown.ValueChanged += new System.EventHandler(this._lineWidthNumericUpDown_ValueChanged);
            this._lineWidthNumericUpDown.Validating += new System.ComponentModel.CancelEventHandler(this._lineWidthNumericUpDown_Validating);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _sourceLabel
            // 
            resources.ApplyResources(this._sourceLabel, "_sourceLabel");
            this._sourceLabel.Name = "_sourceLabel";
            // 
            // _layoutGroupBox
            // 
            resources.ApplyResources(this._layoutGroupBox, "_layoutGroupBox");
            this._layoutGroupBox.Controls.Add(this._changeFontButton);
            this._layoutGroupBox.Controls.Add(this._lineWidthNumericUpDown);
            this._layoutGroupBox.Controls.Add(this.label1);
            this._layoutGroupBox.Name = "_layoutGroupBox";
            this._layoutGroupBox.TabStop = false;
            // 
            // _sourcesTree
            // 
            resources.ApplyResources(this._sourcesTree, "_sourcesTree");
            this._sourcesTree.Name = "_sourcesTree";
            this._sourcesTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._sourcesTree_AfterSelect);
            // 
            // TransactPropertiesControlForm
            // 
            this.Controls.Add(this._sourcesTree);
            this.Controls.Add(this._layoutGroupBox);
            this.Controls.Add(this._sourceLabel);
            resources.ApplyResources(this, "$this");
            this.Name = "TransactPropertiesControlForm";
            this.Load += new System.EventHandler(this.TransactPropertiesControlForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._lineWidthNumericUpDown)).EndInit();
            this._layoutGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Raised after every property write; TransactPropertiesControl subscribes after
        /// constructing this form.
        /// </summary>
        public event EventHandler UpdateEvent;

        protected virtual void FireUpdateEvent()
        {
            if (UpdateEvent != null)
            {
                UpdateEvent(this, new EventArgs());
            }
        }

        private void _changeFontButton_Click(object sender, EventArgs e)
        {
            // The dialog opens on the item's current font. On OK only the font changes, and source
            // and line width are passed back unchanged.
            _fontDialog.Font = ViewItem.RecieptFont;
            DialogResult result = _fontDialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                ViewItem.SetProperties(ViewItem.SourceId, ViewItem.SourceName, ViewItem.LineWidth, _fontDialog.Font);
                FireUpdateEvent();
            }
        }

        private void _lineWidthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // Each change is stored at once; for example, stepping from 500 to 510 calls
            // SetProperties with width 510 and the current source and font.
            ViewItem.SetProperties(ViewItem.SourceId, ViewItem.SourceName, (int)_lineWidthNumericUpDown.Value, ViewItem.RecieptFont);
            FireUpdateEvent();
        }

        private void _lineWidthNumericUpDown_Validating(object sender, CancelEventArgs e)
        {
            // Validation never cancels, so focus can always leave the spinner. It re-stores the
            // current value and raises UpdateEvent again.
            e.Cancel = false;
            ViewItem.SetProperties(ViewItem.SourceId, ViewItem.SourceName, (int)_lineWidthNumericUpDown.Value, ViewItem.RecieptFont);
            FireUpdateEvent();
        }

        public delegate void InvokeHandler();

        private void InitSourceList()
        {
            // When called off the UI thread, the rebuild is queued on the UI thread with
            // BeginInvoke and this call returns at once.
            if (InvokeRequired)
            {
                BeginInvoke(new InvokeHandler(InitSourceList));
                return;
            }
            TreeNode tn, tn2;
            _sourcesTree.Nodes.Clear();
            // The plugin's retriever collection is locked for the whole enumeration.
            lock (TransactPlugin.GetInstance().SourcesRetrievers)
            {
                foreach (SourcesRetriever spl in TransactPlugin.GetInstance().SourcesRetrievers)
                {
                    // One top-level node per retriever, labelled with its URL, with colour and
                    // icon chosen by its state. Its sources become child nodes tagged with the
                    // WSTransactSource.
                    tn = new TreeNode {Text = spl.UsedUrl.AbsoluteUri};

                    _sourcesTree.Nodes.Add(tn);
                    if (spl.State.Equals(SourcesRetrieverState.Failed))
                    {
                        tn.ForeColor = Color.Red;
                        tn.ImageIndex = 1;
                        tn.SelectedImageIndex = 1;
                    }
                    else if (spl.State.Equals(SourcesRetrieverState.Retrieving))
                    {
                        tn.ForeColor = Color.YellowGreen;
                        tn.ImageIndex = 2;
                        tn.SelectedImageIndex = 2;
                    }
                    else if (spl.State.Equals(SourcesRetrieverState.NotStarted))
                    {
                        tn.ForeColor = Color.Gray;
                        tn.ImageIndex = 3;
                        tn.SelectedImageIndex = 3;
                    }
                    else
                    {
                        // Any other state is shown with the theme's text colour, which is one
                        // reason a theme change rebuilds the list.
                        tn.ForeColor = TransactPlugin.GetInstance().ControllerManager.ThemeController.TextColor;
                        tn.ImageIndex = 0;
                        tn.SelectedImageIndex = 0;
                    }

                    foreach (WSTransactSource sr in spl.Sources)
                    {
                        tn2 = new TreeNode {Text = sr.Name, Tag = sr, ImageIndex = 4, SelectedImageIndex = 4};
                        tn.Nodes.Add(tn2);
                    }
                }
            }

        }

        private void TransactPropertiesControlForm_Load(object sender, EventArgs e)
        {
            InitSourceList();
            // Subscriptions are made on Load rather than in the constructor; Dispose removes both.
            TransactPlugin.GetInstance().SourcesUpdatedEvent += transactPlugin_SourcesUpdatedEvent;
            TransactPlugin.GetInstance().ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;
        }

        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            InitSourceList();
        }

        private void transactPlugin_SourcesUpdatedEvent(object sender)
        {
            InitSourceList();
        }

        private void _sourcesTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // A retriever node has no WSTransactSource tag, so the item keeps its source, but
            // UpdateEvent is still raised.
            WSTransactSource wsTransactSource = _sourcesTree.SelectedNode.Tag as WSTransactSource;
            if (wsTransactSource != null)
                ViewItem.SetProperties(wsTransactSource.Id, wsTransactSource.Name, ViewItem.LineWidth, ViewItem.RecieptFont);
            FireUpdateEvent();
        }

        /// <summary>
        /// The Transact ViewItem related to the TransactPropertiesControlForm.
        /// </summary>
        public TransactViewItem ViewItem
        {
            get { return _viewItem; }
        }
    }
}
