/*
 * Builds the smart search side panel and turns every user action in it into a public event.
 * Callers fill the sensitivity and interval drop-downs, read back the chosen items, the grid
 * visibility and the include/exclude state through properties, and enable or disable groups of
 * buttons as the search state changes. Each button or checkbox handler calls a Fire method, which
 * raises the matching event only when a handler is attached. Setting ShowGrid,
 * IncludeSearchAreaState or EnableControls from code can also raise events, because WinForms
 * raises CheckedChanged for programmatic changes too.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.CameraSettings;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using ImageViewerControl;
using VideoOS.RemoteClient.Application.UI.Common;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// This class should gather and present information resources for localization.
    /// It must inherit from PanelControlFormBase.
    /// </summary>
    internal class SmartSearchPanelControlForm : PanelControlFormBase
    {
        #region UI related members
        /// <summary>
        /// Despite their names these are Panels: groupBox1 holds the sensitivity and interval
        /// combos with their labels, groupBox2 the grid and search area options, and groupBox3 the
        /// previous and next buttons.
        /// </summary>
        private System.Windows.Forms.Panel groupBox1;

        private Label label1;
        private Label label2;
        private System.Windows.Forms.Panel groupBox2;
        private System.Windows.Forms.Panel groupBox3;

        private CheckBox _showGridCheckBox;
        private Button _invertGridButton;
        private RadioButton _excludeSearchAreaRadioButton;
        private RadioButton _includeSearchAreaRadioButton;
        private Button _previousButton;
        private Button _nextButton;
        private ComboBox _intervalComboBox;
        private ComboBox _sensitivityComboBox;
        private Button _loadGridButton;
        private Button _saveGridButton;
        private Label label5;
        private Label label4;
        private Label label3;
        private System.ComponentModel.IContainer components = null;

        #endregion UI related members

        #region Public Class Members
        /// <summary>
        /// Constructor
        /// </summary>
        public SmartSearchPanelControlForm() : base(new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.Controls.SmartSearchPanelControl.resources.Strings", Assembly.GetExecutingAssembly()))
        {
            // Must come first: it creates every control that the text assignments below write to.
            InitializeComponent();

            Caption = SmartSearchPanelControlResources.ControlCaptionText;
            SetIconSourceKey("ImgSmartSearchPanelIcon");

            // These assignments overwrite the text ApplyResources set from the designer resources;
            // label3, label4 and label5 are not reassigned, so they keep their designer text.
            _excludeSearchAreaRadioButton.Text=SmartSearchPanelControlResources._excludeSearchAreaRadioButtonText ;
            _includeSearchAreaRadioButton.Text=SmartSearchPanelControlResources._includeSearchAreaRadioButtonText ;
            _invertGridButton.Text=SmartSearchPanelControlResources._invertGridButtonText ;
            _loadGridButton.Text=SmartSearchPanelControlResources._loadGridButtonText ;
            _nextButton.Text=SmartSearchPanelControlResources._nextButtonText ;
            _previousButton.Text=SmartSearchPanelControlResources._previousButtonText ;
            _saveGridButton.Text=SmartSearchPanelControlResources._saveGridButtonText ;
            _showGridCheckBox.Text=SmartSearchPanelControlResources._showGridCheckBoxText ;
            groupBox1.Text=SmartSearchPanelControlResources.groupBox1Text ;
            groupBox2.Text=SmartSearchPanelControlResources.groupBox2Text ;
            groupBox3.Text=SmartSearchPanelControlResources.groupBox3Text ;
            label1.Text=SmartSearchPanelControlResources.label1Text ;
            label2.Text=SmartSearchPanelControlResources.label2Text ;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // Runs on both paths so the base class can release what it owns.
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartSearchPanelControlForm));
            this.groupBox1 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this._intervalComboBox = new System.Windows.Forms.ComboBox();
            this._sensitivityComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this._saveGridButton = new System.Windows.Forms.Button();
            this._loadGridButton = new System.Windows.Forms.Button();
            this._showGridCheckBox = new System.Windows.Forms.CheckBox();
            this._excludeSearchAreaRadioButton = new System.Windows.Forms.RadioButton();
            this._includeSearchAreaRadioButton = new System.Windows.Forms.RadioButton();
            this._invertGridButton = new System.Windows.Forms.Button();
            this._previousButton = new System.Windows.Forms.Button();
            this._nextButton = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this._contentsPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contentsPanel
            // 
            this._contentsPanel.Controls.Add(this.groupBox3);
            this._contentsPanel.Controls.Add(this.groupBox2);
            this._contentsPanel.Controls.Add(this.groupBox1);
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this._intervalComboBox);
            this.groupBox1.Controls.Add(this._sensitivityComboBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _intervalComboBox
            // 
            this._intervalComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._intervalComboBox, "_intervalComboBox");
            this._intervalComboBox.Name = "_intervalComboBox";
            // 
            // _sensitivityComboBox
            // 
            this._sensitivityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._sensitivityComboBox, "_sensitivityComboBox");
            this._sensitivityComboBox.Name = "_sensitivityComboBox";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this._saveGridButton);
            this.groupBox2.Controls.Add(this._loadGridButton);
            this.groupBox2.Controls.Add(this._showGridCheckBox);
            this.groupBox2.Controls.Add(this._excludeSearchAreaRadioButton);
            this.groupBox2.Controls.Add(this._includeSearchAreaRadioButton);
            this.groupBox2.Controls.Add(this._invertGridButton);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _saveGridButton
            // 
            resources.ApplyResources(this._saveGridButton, "_saveGridButton");
            this._saveGridButton.Name = "_saveGridButton";
            this._saveGridButton.Click += new System.EventHandler(this._saveGridButton_Click);
            // 
            // _loadGridButton
            // 
            resources.ApplyResources(this._loadGridButton, "_loadGridButton");
            this._loadGridButton.Name = "_loadGridButton";
            this._loadGridButton.Click += new System.EventHandler(this._loadGridButton_Click);
            // 
            // _showGridCheckBox
            // 
            this._showGridCheckBox.Checked = true;
            this._showGridCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this._showGridCheckBox, "_showGridCheckBox");
            this._showGridCheckBox.Name = "_showGridCheckBox";
            this._showGridCheckBox.CheckedChanged += new System.EventHandler(this._showGridCheckBox_CheckedChanged);
            // 
            // _excludeSearchAreaRadioButton
            // 
            resources.ApplyResources(this._excludeSearchAreaRadioButton, "_excludeSearchAreaRadioButton");
            this._excludeSearchAreaRadioButton.Name = "_excludeSearchAreaRadioButton";
            this._excludeSearchAreaRadioButton.CheckedChanged += new System.EventHandler(this._excludeSearchAreaRadioButton_CheckedChanged);
            // 
            // _includeSearchAreaRadioButton
            // 
            this._includeSearchAreaRadioButton.Checked = true;
            resources.ApplyResources(this._includeSearchAreaRadioButton, "_includeSearchAreaRadioButton");
            this._includeSearchAreaRadioButton.Name = "_includeSearchAreaRadioButton";
            this._includeSearchAreaRadioButton.TabStop = true;
            this._includeSearchAreaRadioButton.CheckedChanged += new System.EventHandler(this._drawClearRadioButton_CheckedChanged);
            // 
            // _invertGridButton
            // 
            resources.ApplyResources(this._invertGridButton, "_invertGridButton");
            this._invertGridButton.Name = "_invertGridButton";
            this._invertGridButton.Click += new System.EventHandler(this._invertGridButton_Click);
            // 
            // _previousButton
            // 
            resources.ApplyResources(this._previousButton, "_previousButton");
            this._previousButton.Name = "_previousButton";
            this._previousButton.Click += new System.EventHandler(this._previousButton_Click);
            // 
            // _nextButton
            // 
            resources.ApplyResources(this._nextButton, "_nextButton");
            this._nextButton.Name = "_nextButton";
            this._nextButton.Click += new System.EventHandler(this._nextButton_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this._nextButton);
            this.groupBox3.Controls.Add(this._previousButton);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // SmartSearchPanelControlForm
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "SmartSearchPanelControlForm";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.SmartSearchPanelControlForm_Load);
            this._contentsPanel.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Class events

        /// <summary>
        /// Raised whenever the checkbox's checked state changes, whether by the user, by the
        /// ShowGrid setter or by EnableControls.
        /// </summary>
        public event EventHandler ShowGridChangedEvent;

        /// <summary>
        /// Each Fire method checks for subscribers first, because invoking an event with none
        /// attached would throw NullReferenceException; every raise passes a fresh, empty
        /// EventArgs.
        /// </summary>
        protected virtual void FireShowGridChangedEvent()
        {
            if (ShowGridChangedEvent != null)
            {
                ShowGridChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raised from the include radio button's handler; as both radio buttons share groupBox2
        /// and uncheck each other, every switch in either direction changes the include button and
        /// raises this once.
        /// </summary>
        public event EventHandler DrawOrClearGridStateChangedEvent;

        protected virtual void FireDrawOrClearGridStateChangedEvent()
        {
            if (DrawOrClearGridStateChangedEvent != null)
            {
                DrawOrClearGridStateChangedEvent(this, new EventArgs());
            }
        }

        public event EventHandler InvertButtonClickedEvent;

        protected virtual void FireInvertButtonClickedEvent()
        {
            if (InvertButtonClickedEvent != null)
            {
                InvertButtonClickedEvent(this, new EventArgs());
            }
        }

        public event EventHandler PreviousButtonClickedEvent;

        protected virtual void FirePreviousButtonClickedEvent()
        {
            if (PreviousButtonClickedEvent != null)
            {
                PreviousButtonClickedEvent(this, new EventArgs());
            }
        }

        public event EventHandler NextButtonClickedEvent;

        protected virtual void FireNextButtonClickedEvent()
        {
            if (NextButtonClickedEvent != null)
            {
                NextButtonClickedEvent(this, new EventArgs());
            }
        }

        public event EventHandler LoadButtonClickedEvent;

        protected virtual void FireLoadButtonClickedEvent()
        {
            if (LoadButtonClickedEvent != null)
            {
                LoadButtonClickedEvent(this, new EventArgs());
            }
        }

        public event EventHandler SaveButtonClickedEvent;

        protected virtual void FireSaveButtonClickedEvent()
        {
            if (SaveButtonClickedEvent != null)
            {
                SaveButtonClickedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Wraps an arbitrary object for an event; Output is writable, so a handler can replace the
        /// value the raiser reads back, and it is virtual so subclasses can override it.
        /// </summary>
        public class OutputFiredEventArgs : EventArgs
        {
            protected object _output;

            public OutputFiredEventArgs(object output)
            {
                _output = output;
            }


            public virtual object Output
            {
                get { return _output; }
                set { _output = value; }
            }
        }
        #endregion Class events
        #endregion Public Class Members

        #region Public propertyprties and functions

        public bool ShowGrid
        {
            get { return _showGridCheckBox.Checked; }
            set { _showGridCheckBox.Checked = value; }
        }

        /// <summary>
        /// Reading reports only the include button; the setter sets both buttons because unchecking
        /// the include button does not auto-check the exclude one. A change raises
        /// DrawOrClearGridStateChangedEvent through the include button's handler.
        /// </summary>
        public bool IncludeSearchAreaState
        {
            get { return _includeSearchAreaRadioButton.Checked; }
            set 
            {
                _includeSearchAreaRadioButton.Checked = value;
                _excludeSearchAreaRadioButton.Checked = !value;
            }
        }

        /// <summary>
        /// Returns the object exactly as passed to SetSensitivityOptions, or null when nothing is
        /// selected.
        /// </summary>
        public Object SelectedSensitivityItem
        {
            get { return _sensitivityComboBox.SelectedItem; }
        }
        
        public Object SelectedIntervalItem
        {
            get { return _intervalComboBox.SelectedItem; }
        }


        #endregion Public propertyprties and functions

        #region UI events
        private void _invertGridButton_Click(object sender, EventArgs e)
        {
            FireInvertButtonClickedEvent();
        }

        private void _showGridCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FireShowGridChangedEvent();
        }

        private void _drawClearRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            FireDrawOrClearGridStateChangedEvent();
        }

        private void SmartSearchPanelControlForm_Load(object sender, EventArgs e)
        {
        }

        private void _previousButton_Click(object sender, EventArgs e)
        {
            FirePreviousButtonClickedEvent();
        }

        private void _nextButton_Click(object sender, EventArgs e)
        {
            FireNextButtonClickedEvent();
        }

        private void _loadGridButton_Click(object sender, EventArgs e)
        {
            FireLoadButtonClickedEvent();
        }

        private void _saveGridButton_Click(object sender, EventArgs e)
        {
            FireSaveButtonClickedEvent();
        }

        #endregion UI events


        #region Properties / functions

        /// <summary>
        /// Rebuilds the list in array order, then selects by position: options
        /// {"Low","Medium","High"} with selectedIndex 1 selects "Medium". selectedIndex must be -1
        /// (no selection) up to Length-1, or ComboBox throws ArgumentOutOfRangeException; a null
        /// array throws NullReferenceException in the foreach.
        /// </summary>
        public void SetSensitivityOptions(object[] sensitivityOptions, int selectedIndex) 
        {
            _sensitivityComboBox.Items.Clear();
            foreach (object item in sensitivityOptions)
            {
                _sensitivityComboBox.Items.Add(item);
            }
            // Set after the items are added, because Clear empties the list and there is nothing
            // to select until then.
            _sensitivityComboBox.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Same rules as SetSensitivityOptions, applied to the interval drop-down.
        /// </summary>
        public void SetIntervalOptions(object[] intervalOptions, int selectedIndex)
        {
            _intervalComboBox.Items.Clear();
            foreach (object item in intervalOptions)
            {
                _intervalComboBox.Items.Add(item);
            }
            _intervalComboBox.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Each flag enables its own controls; searchButtons governs the grid checkbox and both
        /// navigation buttons together, and searchAreaOptions governs both radio buttons together.
        /// </summary>
        public void EnableControls(bool searchButtons, bool invertButton, bool searchAreaOptions, bool loadGridButton, bool saveGridButton)
        {
            // Unchecking happens before the checkbox is disabled, so a disabled grid checkbox is
            // never left checked; if it was checked, ShowGridChangedEvent is raised here.
            if (!searchButtons)
            {
                _showGridCheckBox.Checked = false;
            }
            _showGridCheckBox.Enabled = searchButtons;
            _invertGridButton.Enabled = invertButton;
            _previousButton.Enabled = searchButtons;
            _nextButton.Enabled = searchButtons;
            _excludeSearchAreaRadioButton.Enabled = searchAreaOptions;
            _includeSearchAreaRadioButton.Enabled = searchAreaOptions;
            _loadGridButton.Enabled = loadGridButton;
            _saveGridButton.Enabled = saveGridButton;
        }

        #endregion


        /// <summary>
        /// Left empty because toggling the exclude button also changes the include button, whose
        /// handler already raises DrawOrClearGridStateChangedEvent.
        /// </summary>
        private void _excludeSearchAreaRadioButton_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
