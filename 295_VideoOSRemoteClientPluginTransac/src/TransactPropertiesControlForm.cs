/*
 * A WinForms properties panel that edits a TransactViewItem's receipt font, line width and
 * selected source. The two-argument constructor stores the view item and plugin, builds the
 * designer controls, then copies the item's line width into the numeric box. On Load the source
 * combo box is filled from the plugin's Sources and the form subscribes to the plugin's
 * source-list event, which Dispose removes again. Each user edit writes straight into the view
 * item and then raises UpdateEvent so listeners can push the change onward.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// Programmable Windows Form for the TransAct Viewitem properties 
    /// </summary>
    public partial class TransactPropertiesControlForm : ContentPropertiesControlFormBase
    {
        /// <summary>
        /// Reference to ViewItem
        /// </summary>
        private readonly TransactViewItem _viewItem;

        private FontDialog _fontDialog;
        private Button _changeFontButton;
        private NumericUpDown _lineWidthNumericUpDown;
        private Label label1;
        private ComboBox _sourcesComboBox;
        private Label _sourceLabel;
        private GroupBox _layoutGroupBox;

        /// <summary>
        /// Programmable PluginInstance used to retreive plugins sources
        /// </summary>
        protected TransactPluginBase _pluginInstance;

        /// <summary>
        /// Constructor for TransactPropertiesControlForm, set up UI components
        /// </summary>
        public TransactPropertiesControlForm()
        {
            _pluginInstance = null;
            InitializeComponent();
        }

        /// <summary>
        /// Constructor for TransactPropertiesControlForm, set up UI components
        /// </summary>
        public TransactPropertiesControlForm(TransactViewItem viewItem, 
                                             TransactPluginBase pluginInstance)
        {
            _viewItem = viewItem;
            // Looks up the "resources.Strings" table inside the executing assembly, named after
            // that assembly.
            _stringResourceManager = new ResourceManager(
                            System.Reflection.Assembly.GetExecutingAssembly().GetName().Name +
                            ".resources.Strings", System.Reflection.Assembly.GetExecutingAssembly());
            this._pluginInstance = pluginInstance;
            InitializeComponent();
            // This runs after InitializeComponent, so it overrides the designer's default of 350.
            // Any change raises ValueChanged, which writes the same width back and calls
            // FireUpdateEvent. A width outside the designer's 50–1500 range makes NumericUpDown
            // throw ArgumentOutOfRangeException.
            _lineWidthNumericUpDown.Value = ViewItem.LineWidth;
        }

        /// <summary>
        /// ViewItem Accessor
        /// </summary>
        public TransactViewItem ViewItem
        {
            get { return _viewItem; }
        }

        /// <summary>
        /// Dispose of Undposable Components
        /// </summary>
        /// <param name="disposing">Diposing?</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the handler added in the Load handler, so the plugin no longer holds a
                // reference to this form.
                _pluginInstance.SourceListUpdatedEvent -= new SourcesListUpdatedEventHandler(TransactPluginBase_SourceListUpdatedEvent);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransactPropertiesControlForm));
            this._fontDialog = new System.Windows.Forms.FontDialog();
            this._changeFontButton = new System.Windows.Forms.Button();
            this._lineWidthNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this._sourcesComboBox = new System.Windows.Forms.ComboBox();
            this._sourceLabel = new System.Windows.Forms.Label();
            this._layoutGroupBox = new System.Windows.Forms.GroupBox();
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
            // _sourcesComboBox
            // 
            resources.ApplyResources(this._sourcesComboBox, "_sourcesComboBox");
            this._sourcesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._sourcesComboBox.Name = "_sourcesComboBox";
            this._sourcesComboBox.SelectedIndexChanged += new System.EventHandler(this._sourcesComboBox_SelectedIndexChanged);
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
            // TransactPropertiesControlForm
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._layoutGroupBox);
            this.Controls.Add(this._sourceLabel);
            this.Controls.Add(this._sourcesComboBox);
            resources.ApplyResources(this, "$this");
            this.Name = "TransactPropertiesControlForm";
            this.Load += new System.EventHandler(this.TransactPropertiesControlForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._lineWidthNumericUpDown)).EndInit();
            this._layoutGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// ViewItem Update Event, triggers updated ViewItems to be sent to server
        /// </summary>
        public event EventHandler UpdateEvent;

        /// <summary>
        /// Fire off ViewItem Updated event
        /// </summary>
        protected virtual void FireUpdateEvent()
        {
            // The delegate is null when nothing has subscribed, so the update is simply dropped.
            if (UpdateEvent != null)
                UpdateEvent(this, new EventArgs());
        }

        private void _changeFontButton_Click(object sender, EventArgs e)
        {
            // Seeds the dialog with the current font so it opens on the existing choice. The
            // designer limits picks to fixed-pitch fonts of 5–16 points.
            _fontDialog.Font = ViewItem.RecieptFont;
            DialogResult result = _fontDialog.ShowDialog(); 

            // Cancelling leaves the font unchanged and sends no update.
            if (result == DialogResult.OK)
            {
                ViewItem.RecieptFont = _fontDialog.Font;

                FireUpdateEvent();
            }
        }

        private void _lineWidthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            ViewItem.LineWidth = (int)_lineWidthNumericUpDown.Value;
            FireUpdateEvent();
        }

        private void _sourcesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 when InitSourceList found no source matching the view item. The item
            // is then left unchanged, but the update below still fires.
            if (_sourcesComboBox.SelectedIndex >= 0 )
            {
                var item = (SourceComboBoxItem)_sourcesComboBox.SelectedItem;
                var transactSource = item._source;
                if (transactSource != null)
                {
                    ViewItem.SourceId = transactSource.Id;
                    ViewItem.SourceName = transactSource.Name;
                }
            }

            FireUpdateEvent();
        }

        private void _lineWidthNumericUpDown_Validating(object sender, CancelEventArgs e)
        {
            // Validation never blocks focus from leaving. It commits the same value that
            // ValueChanged already wrote, so listeners can get a second update.
            e.Cancel = false; 
            ViewItem.LineWidth = (int)_lineWidthNumericUpDown.Value;
            FireUpdateEvent();
        }

        /// <summary>
        /// Fill the Source Combo box and set the SelectedSource based on the ViewItem
        /// </summary>
        private void InitSourceList()
        {
            // The list is rebuilt from scratch on every source-list update, and the view item's
            // selection is restored by id.
            _sourcesComboBox.Items.Clear();

            SourceComboBoxItem selectedItem = null;
            foreach (var item in _pluginInstance.Sources)
            {
                SourceComboBoxItem SourceView = new SourceComboBoxItem(item);
                _sourcesComboBox.Items.Add(SourceView);

                // Matching is by Id alone. If several sources share an id, the last one added is
                // selected.
                if (item.Id == ViewItem.SourceId)
                    selectedItem = SourceView;
            }

            if (selectedItem != null)
            {
                // When this changes the selection it raises SelectedIndexChanged. That copies the
                // matched source's current Id and Name into the view item and fires an update.
                _sourcesComboBox.SelectedItem = selectedItem;
            }
            else
            {
                _sourcesComboBox.SelectedIndex = -1;
            }
        }

        private void TransactPropertiesControlForm_Load(object sender, EventArgs e)
        {
            InitSourceList();
            // The subscription is made only after the first fill, so the list is never rebuilt
            // before the form has loaded.
            _pluginInstance.SourceListUpdatedEvent += new SourcesListUpdatedEventHandler(TransactPluginBase_SourceListUpdatedEvent);
        }

        private void TransactPluginBase_SourceListUpdatedEvent(object sender, EventArgs e)
        {
            InitSourceList();
        }
    }

    /// <summary>
    /// Wrapper object for the source for the Combo Box
    /// </summary>
    public class SourceComboBoxItem
    {
        /// <summary>
        /// Public field read directly by the form's selection handler. It may be null, which that
        /// handler checks for.
        /// </summary>
        public VideoOS.Transact.Webservice.WSTransactSource _source;

        /// <summary>
        /// Constructor for SourceComboBoxItem
        /// </summary>
        /// <param name="source">TransAct source</param>
        public SourceComboBoxItem(VideoOS.Transact.Webservice.WSTransactSource source)
        {
            _source = source;
        }

        /// <summary>
        /// SourceView string representation
        /// </summary>
        /// <returns>String representation of SourceView</returns>
        public override string ToString()
        {
            // The ComboBox shows each item's ToString result, so the source's Name is the visible
            // text.
            return _source.Name;
        }
    }
}
