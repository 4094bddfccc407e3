/*
 * Runs a dialog that exports recorded video from one camera over a chosen time span, either as an
 * AVI file through an AVI export client or as JPEG images through an embedded image viewer
 * control. On load the viewer connects to the camera. Its events then arrive in sequence: the
 * connect response, then optional AVI info (frame rate, size, depth), then images whose timestamps
 * bound the stored recording. When the requested span lies inside those bounds, the form is marked
 * ready and the codec list is filled. An export then either polls the AVI client on a timer or
 * waits for the viewer's export-completed event. Listener plugins are told when an export starts,
 * progresses, completes, fails or is canceled, and the form passes itself to them as the export
 * information.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.IO;

using VideoOS.Utilities.OnlineHelp;

using VideoOS.Shared.ServerAPI;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Common.Plugin;

using VideoOS.AVIExporterClient;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Summary description for ExportForm.
    /// </summary>
    internal class ExportForm : System.Windows.Forms.Form, VideoOS.RemoteClient.Application.Common.Plugin.IExportInformation
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label _startTimeLabel;
        private System.Windows.Forms.Label _endTimeLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label _cameraLabel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RadioButton _exportFormatAviRadioButton;
        private System.Windows.Forms.RadioButton _exportFormatJpegRadioButton;
        private System.Windows.Forms.RadioButton _addTimestampNoRadioButton;
        private System.Windows.Forms.RadioButton _addTimestampYesRadioButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton _framerateHalfRadioButton;
        private System.Windows.Forms.RadioButton _framerateFullRadioButton;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox _aviCodecComboBox;
        private System.Windows.Forms.TextBox _aviFilenameTextBox;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton _exportDestinationDesktopRadioButton;
        private System.Windows.Forms.RadioButton _exportDestinationPathRadioButton;
        private System.Windows.Forms.TextBox _exportPathTextBox;
        private System.Windows.Forms.CheckBox _autoCloseCheckBox;
        private System.Windows.Forms.Button _closeButton;
        private System.Windows.Forms.Button _exportButton;
        private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel _progressPanel;
        private System.Windows.Forms.Panel _imageViewerPanel;
        private System.Windows.Forms.Label _progressLabel;

        /// <summary>
        /// Export destination settings. The setter refreshes them and relabels the destination
        /// choices. The export click, the folder naming and the ready branch of the control-state
        /// update all read this field, so it must be set before the form becomes ready.
        /// </summary>
        private ExportConfigruation _config;

        /// <summary>
        /// The controller manager and the camera are read by the load handler and the viewer
        /// connection, so both must be set before the form loads.
        /// </summary>
        protected ControllerManager _controllerManager;
        protected Camera _cameraDevice;
        protected DigitalZoomRectangle _digitalZoomRectangle;

        /// <summary>
        /// Set through properties before showing. The load handler shows them, the image handler
        /// compares them with the recorded bounds, and both exporters receive them.
        /// </summary>
        protected DateTime _startDateTime;
        protected DateTime _endDateTime;
        /// <summary>
        /// Filled from the viewer's AVI info event. When AVI export is disabled, the info is never
        /// requested and these keep their default of zero.
        /// </summary>
        protected Int16 _frameRate;
        protected Int16 _imageWidth;
        protected Int16 _imageHeight;
        protected Int16 _imageColorDepth;

        /// <summary>
        /// Set once the requested span is found inside the recorded bounds. It gates the
        /// control-state update and the codec list rebuild on zoom changes. The close button also
        /// sets it just before closing.
        /// </summary>
        protected bool _readyToExport;
        /// <summary>
        /// True from the export click until completion, failure or the auto-close tick. While it is
        /// set, closing the form cancels the AVI export and reports Canceled to listeners.
        /// </summary>
        protected bool _exportInProgress;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton _digitalZoomExportNoRadioButton;
        private System.Windows.Forms.RadioButton _digitalZoomExportYesRadioButton;
        private System.Windows.Forms.ProgressBar _progressBar;
 
        /// <summary>
        /// Destination of the latest export, exposed through Destination. It is empty until export
        /// is clicked.
        /// </summary>
        private string _exportPath = "";
        protected string _defaultExportPath = @"c:\";
        protected string _defaultAviFilename = @"export.avi";
        
        /// <summary>
        /// Background of the progress panel while working and after completion.
        /// </summary>
        protected Color _progressColor = Color.FromArgb(0x69, 0xA0, 0xD3);
        protected Color _progressColorComplete = Color.FromArgb(0x5a, 0x69, 0xad);

        /// <summary>
        /// MinValue marks that no image has arrived yet. The first image event replaces the begin
        /// value, and later image events set the end value.
        /// </summary>
        protected DateTime _databaseBeginDateTime = DateTime.MinValue;
        protected DateTime _databaseEndDateTime = DateTime.MinValue;

        /// <summary>
        /// Started after a finished export when auto-close is ticked. The constructor sets the
        /// interval to 2000; Windows Forms timer intervals are in milliseconds, so the form closes
        /// after a two second delay.
        /// </summary>
        protected System.Windows.Forms.Timer _autoCloseTimer = new System.Windows.Forms.Timer();

        protected string _companyName = "";
        protected string _productName = "";

        /// <summary>
        /// Embedded viewer that connects to the camera, reports recording info and images, and
        /// performs JPEG export. It is created with the form, docked into the viewer panel by the
        /// constructor, and disposed in the closing handler.
        /// </summary>
        protected AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet.AxImageViewer _imageViewerActiveX = new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet.AxImageViewer();

        /// <summary>
        /// Polls the AVI client's progress every 100 ms while an AVI export runs.
        /// </summary>
        private System.Windows.Forms.Timer _updateExportProgressTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Codecs keyed by description, kept in step with the combo box items so the selected text
        /// maps back to a codec object. When a description repeats, the first codec with it is
        /// kept.
        /// </summary>
        private Dictionary<string, AVICodec> _aviCodecs = new Dictionary<string, AVICodec>();
        private AVIExportClient _aviExportClient = new AVIExportClient();

        /// <summary>
        /// Set through properties before showing. When one of these is false, the idle branch of
        /// the control-state update disables that format and checks the other. When AVI is
        /// disabled, the connect handler also skips the AVI info request.
        /// </summary>
        protected bool _enableAviExport = true;
        protected bool _enableJpegExport = true;

        /// <summary>
        /// Builds the designer layout, then prepares both timers in a stopped state and docks the
        /// viewer into its panel. No connection is made until the form loads.
        /// </summary>
        public ExportForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

			// Stopped explicitly so nothing ticks before an export or a finished export starts it.
			_autoCloseTimer.Stop();
            _autoCloseTimer.Interval = 2000;
            _autoCloseTimer.Tick += new EventHandler(_autoCloseTime_Tick);

            _imageViewerActiveX.Dock = DockStyle.Fill;
            _imageViewerActiveX.TabStop = false;
            _imageViewerPanel.Controls.Add(_imageViewerActiveX);

            _updateExportProgressTimer.Stop();
            _updateExportProgressTimer.Interval = 100;
            _updateExportProgressTimer.Tick += new EventHandler(_updateExportProgressTimer_Tick);
		}


		/// <summary>
		/// Runs once, before the first ExportForm is created or a static member is used, so the
		/// setup is done before any instance queries codecs.
		/// </summary>
		static ExportForm()
		{
			ManagedWrapper.minitialize();	// make sure that the AVI Codecs can be enumerated	
		}

        /// <summary>
        /// Releases the designer components only. The viewer control is disposed in the closing
        /// handler instead.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: resource-applied texts and positions, three group boxes, and panels
        /// that pair the Yes/No radios. The defaults checked here are AVI format, timestamps on,
        /// full frame rate, desktop destination, digital zoom on and auto-close on. It wires the
        /// change handlers for format, destination and zoom, the two button clicks, and the form's
        /// load, closing and help events.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._cameraLabel = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this._endTimeLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._startTimeLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._progressPanel = new System.Windows.Forms.Panel();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._imageViewerPanel = new System.Windows.Forms.Panel();
            this._progressLabel = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this._digitalZoomExportNoRadioButton = new System.Windows.Forms.RadioButton();
            this._digitalZoomExportYesRadioButton = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this._exportFormatAviRadioButton = new System.Windows.Forms.RadioButton();
            this._exportFormatJpegRadioButton = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this._aviCodecComboBox = new System.Windows.Forms.ComboBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this._addTimestampNoRadioButton = new System.Windows.Forms.RadioButton();
            this._addTimestampYesRadioButton = new System.Windows.Forms.RadioButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this._framerateHalfRadioButton = new System.Windows.Forms.RadioButton();
            this._framerateFullRadioButton = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this._aviFilenameTextBox = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this._exportPathTextBox = new System.Windows.Forms.TextBox();
            this._exportDestinationPathRadioButton = new System.Windows.Forms.RadioButton();
            this._exportDestinationDesktopRadioButton = new System.Windows.Forms.RadioButton();
            this._autoCloseCheckBox = new System.Windows.Forms.CheckBox();
            this._closeButton = new System.Windows.Forms.Button();
            this._exportButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this._progressPanel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._cameraLabel);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this._endTimeLabel);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this._startTimeLabel);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this._progressPanel);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // _cameraLabel
            // 
            resources.ApplyResources(this._cameraLabel, "_cameraLabel");
            this._cameraLabel.Name = "_cameraLabel";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _endTimeLabel
            // 
            resources.ApplyResources(this._endTimeLabel, "_endTimeLabel");
            this._endTimeLabel.Name = "_endTimeLabel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _startTimeLabel
            // 
            resources.ApplyResources(this._startTimeLabel, "_startTimeLabel");
            this._startTimeLabel.Name = "_startTimeLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1ExportForm";
            // 
            // _progressPanel
            // 
            this._progressPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._progressPanel.Controls.Add(this._progressBar);
            this._progressPanel.Controls.Add(this._imageViewerPanel);
            this._progressPanel.Controls.Add(this._progressLabel);
            resources.ApplyResources(this._progressPanel, "_progressPanel");
            this._progressPanel.Name = "_progressPanel";
            // 
            // _progressBar
            // 
            resources.ApplyResources(this._progressBar, "_progressBar");
            this._progressBar.Name = "_progressBar";
            // 
            // _imageViewerPanel
            // 
            this._imageViewerPanel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._imageViewerPanel, "_imageViewerPanel");
            this._imageViewerPanel.Name = "_imageViewerPanel";
            // 
            // _progressLabel
            // 
            resources.ApplyResources(this._progressLabel, "_progressLabel");
            this._progressLabel.ForeColor = System.Drawing.Color.White;
            this._progressLabel.Name = "_progressLabel";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.panel1);
            this.groupBox2.Controls.Add(this.panel2);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this._aviCodecComboBox);
            this.groupBox2.Controls.Add(this.panel3);
            this.groupBox2.Controls.Add(this.panel4);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._digitalZoomExportNoRadioButton);
            this.panel1.Controls.Add(this._digitalZoomExportYesRadioButton);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1EF";
            // 
            // _digitalZoomExportNoRadioButton
            // 
            resources.ApplyResources(this._digitalZoomExportNoRadioButton, "_digitalZoomExportNoRadioButton");
            this._digitalZoomExportNoRadioButton.Name = "_digitalZoomExportNoRadioButton";
            // 
            // _digitalZoomExportYesRadioButton
            // 
            this._digitalZoomExportYesRadioButton.Checked = true;
            resources.ApplyResources(this._digitalZoomExportYesRadioButton, "_digitalZoomExportYesRadioButton");
            this._digitalZoomExportYesRadioButton.Name = "_digitalZoomExportYesRadioButton";
            this._digitalZoomExportYesRadioButton.TabStop = true;
            this._digitalZoomExportYesRadioButton.CheckedChanged += new System.EventHandler(this._digitalZoomExportYesRadioButton_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this._exportFormatAviRadioButton);
            this.panel2.Controls.Add(this._exportFormatJpegRadioButton);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // _exportFormatAviRadioButton
            // 
            this._exportFormatAviRadioButton.Checked = true;
            resources.ApplyResources(this._exportFormatAviRadioButton, "_exportFormatAviRadioButton");
            this._exportFormatAviRadioButton.Name = "_exportFormatAviRadioButton";
            this._exportFormatAviRadioButton.TabStop = true;
            this._exportFormatAviRadioButton.CheckedChanged += new System.EventHandler(this._exportFormatAviRadioButton_CheckedChanged);
            // 
            // _exportFormatJpegRadioButton
            // 
            resources.ApplyResources(this._exportFormatJpegRadioButton, "_exportFormatJpegRadioButton");
            this._exportFormatJpegRadioButton.Name = "_exportFormatJpegRadioButton";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2ExportForm";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // _aviCodecComboBox
            // 
            this._aviCodecComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._aviCodecComboBox, "_aviCodecComboBox");
            this._aviCodecComboBox.Name = "_aviCodecComboBox";
            this._aviCodecComboBox.Font = Control.DefaultFont;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this._addTimestampNoRadioButton);
            this.panel3.Controls.Add(this._addTimestampYesRadioButton);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // _addTimestampNoRadioButton
            // 
            resources.ApplyResources(this._addTimestampNoRadioButton, "_addTimestampNoRadioButton");
            this._addTimestampNoRadioButton.Name = "_addTimestampNoRadioButton";
            // 
            // _addTimestampYesRadioButton
            // 
            this._addTimestampYesRadioButton.Checked = true;
            resources.ApplyResources(this._addTimestampYesRadioButton, "_addTimestampYesRadioButton");
            this._addTimestampYesRadioButton.Name = "_addTimestampYesRadioButton";
            this._addTimestampYesRadioButton.TabStop = true;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this._framerateHalfRadioButton);
            this.panel4.Controls.Add(this._framerateFullRadioButton);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // _framerateHalfRadioButton
            // 
            resources.ApplyResources(this._framerateHalfRadioButton, "_framerateHalfRadioButton");
            this._framerateHalfRadioButton.Name = "_framerateHalfRadioButton";
            // 
            // _framerateFullRadioButton
            // 
            this._framerateFullRadioButton.Checked = true;
            resources.ApplyResources(this._framerateFullRadioButton, "_framerateFullRadioButton");
            this._framerateFullRadioButton.Name = "_framerateFullRadioButton";
            this._framerateFullRadioButton.TabStop = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // _aviFilenameTextBox
            // 
            resources.ApplyResources(this._aviFilenameTextBox, "_aviFilenameTextBox");
            this._aviFilenameTextBox.Name = "_aviFilenameTextBox";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this._exportPathTextBox);
            this.groupBox3.Controls.Add(this._exportDestinationPathRadioButton);
            this.groupBox3.Controls.Add(this._exportDestinationDesktopRadioButton);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this._aviFilenameTextBox);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // _exportPathTextBox
            // 
            resources.ApplyResources(this._exportPathTextBox, "_exportPathTextBox");
            this._exportPathTextBox.Name = "_exportPathTextBox";
            // 
            // _exportDestinationPathRadioButton
            // 
            resources.ApplyResources(this._exportDestinationPathRadioButton, "_exportDestinationPathRadioButton");
            this._exportDestinationPathRadioButton.Name = "_exportDestinationPathRadioButton";
            this._exportDestinationPathRadioButton.CheckedChanged += new System.EventHandler(this._exportDestinationPathRadioButton_CheckedChanged);
            // 
            // _exportDestinationDesktopRadioButton
            // 
            this._exportDestinationDesktopRadioButton.Checked = true;
            resources.ApplyResources(this._exportDestinationDesktopRadioButton, "_exportDestinationDesktopRadioButton");
            this._exportDestinationDesktopRadioButton.Name = "_exportDestinationDesktopRadioButton";
            this._exportDestinationDesktopRadioButton.TabStop = true;
            // 
            // _autoCloseCheckBox
            // 
            this._autoCloseCheckBox.Checked = true;
            this._autoCloseCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this._autoCloseCheckBox, "_autoCloseCheckBox");
            this._autoCloseCheckBox.Name = "_autoCloseCheckBox";
            // 
            // _closeButton
            // 
            this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this._closeButton, "_closeButton");
            this._closeButton.Name = "_closeButton";
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            this._closeButton.Font = Control.DefaultFont;
            // 
            // _exportButton
            // 
            this._exportButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this._exportButton, "_exportButton");
            this._exportButton.Name = "_exportButton";
            this._exportButton.Click += new System.EventHandler(this._exportButton_Click);
            this._exportButton.Font = Control.DefaultFont;
            // 
            // ExportForm
            // 
            this.AcceptButton = this._exportButton;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this._closeButton;
            this.Controls.Add(this._exportButton);
            this.Controls.Add(this._closeButton);
            this.Controls.Add(this._autoCloseCheckBox);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ExportForm_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ExportForm_HelpRequested);
            this.Load += new System.EventHandler(this.ExportForm_Load);
            this.groupBox1.ResumeLayout(false);
            this._progressPanel.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public string CompanyNameText
        {
            get { return _companyName; }
            set { _companyName = value; }
        }

        /// <summary>
        /// Product name inserted into the window title on load.
        /// </summary>
        public string ProductNameText
        {
            get { return _productName; }
            set { _productName = value; }
        }

        public bool EnableAviExport
        {
            set { _enableAviExport = value; }
        }

        public bool EnableJpegExport
        {
            set { _enableJpegExport = value; }
        }

        /// <summary>
        /// Becomes the initial text of the path box in the load handler, so it takes effect only
        /// when set before loading.
        /// </summary>
        public string DefaultExportPath
        {
            set { _defaultExportPath = value; }
        }

        /// <summary>
        /// Becomes the initial file name on load. The export click appends .avi if the name lacks
        /// it.
        /// </summary>
        public string DefaultAviFilename
        {
            set { _defaultAviFilename = value; }
        }

        public DateTime StartDateTime
        {
            set { _startDateTime = value; }
        }

        public DateTime EndDateTime
        {
            set { _endDateTime = value; }
        }

        /// <summary>
        /// Camera to export. Its name labels the form, names the AVI subfolder and fills error
        /// messages, and its configuration drives the viewer connection and the AVI streams.
        /// </summary>
        public Camera CameraDevice
        {
            set { _cameraDevice = value; }
        }

        public ControllerManager ControllerManager
        {
            set { _controllerManager = value; }
        }

        /// <summary>
        /// Setting the rectangle also checks the matching Yes/No radio, so a null rectangle never
        /// leaves zoom export chosen. The Yes radio's change handler then rebuilds the codec list,
        /// but only once the form is ready.
        /// </summary>
        public DigitalZoomRectangle DigitalZoomRectangle
        {
            get { return _digitalZoomRectangle; }
            set
            {
                _digitalZoomRectangle = value;
                if (_digitalZoomRectangle == null)
                {
                    _digitalZoomExportNoRadioButton.Checked = true;
                }
                else
                {
                    _digitalZoomExportYesRadioButton.Checked = true;
                }
            }
        }

        /// <summary>
        /// Refreshes the configuration, then relabels each destination radio with its configured
        /// name. When a second destination is configured, the free-text path box is hidden, and if
        /// the first destination is invalid the second one is preselected.
        /// </summary>
        public ExportConfigruation Config
        {
            set
            {
                _config = value;
                _config.Refresh();

                if (_config.HasValuesForExport1)
                {
                    _exportDestinationDesktopRadioButton.Text = _config.Name1;
                }
                if (_config.HasValuesForExport2)
                {
                    if (!_config.IsDestination1Valid)
                    {
                        _exportDestinationPathRadioButton.Checked = true;
                    }
                    _exportPathTextBox.Visible = false;
                    _exportDestinationPathRadioButton.Text = _config.Name2;
                }
            }
        }

        /// <summary>
        /// Fills labels and defaults, keeps export disabled, and starts the asynchronous viewer
        /// connection. The rest of the setup happens in the viewer event handlers as their
        /// responses arrive.
        /// </summary>
        private void ExportForm_Load(object sender, EventArgs e)
        {
            Text = String.Format(ExportPanelControlResources.ExportFormTitle, _productName);
            _progressPanel.BackColor = _progressColor;

            // Each time is shown as a long date followed by a long time, using the current
            // culture.
            _startTimeLabel.Text = _startDateTime.ToLongDateString() + " " + _startDateTime.ToLongTimeString();
            _endTimeLabel.Text = _endDateTime.ToLongDateString() + " " + _endDateTime.ToLongTimeString();
            _cameraLabel.Text = _cameraDevice.Name;

            _exportPathTextBox.Text = _defaultExportPath;
            _aviFilenameTextBox.Text = _defaultAviFilename;

            // Export stays off until the image handler marks the form ready. The not-ready branch
            // of the control update would disable it anyway.
            _exportButton.Enabled = false;
            UpdateControlsEnabledStatus();

            ImageViewerConnect();

			// The bar is shown only for an AVI export, where the timer tick fills it.
			_progressBar.Hide ();
        }

        /// <summary>
        /// Shrinks the viewer out of sight, reports failure to every listener plugin, warns the
        /// user and closes the form. If an export was running, the closing handler then also
        /// cancels it and reports Canceled.
        /// </summary>
        private void _imageViewerActiveX_onConnectionLost(object sender, EventArgs e)
        {
            _imageViewerPanel.Size = new Size(1, 1);
            _progressLabel.Text = string.Empty;
            string errorMessage = String.Format(ExportPanelControlResources.ExportErrorServerConnectionLost, _cameraDevice.Name);

			foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
			{
				plugin.Completed(this, ExportCompleteStatus.Failed, errorMessage);
			}

            MessageBox.Show(errorMessage, ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            Close();
        }

        /// <summary>
        /// A zero grant flag means the camera refused the connection. The form then stays not
        /// ready, with only Close enabled. On success the next step depends on the AVI flag: AVI
        /// needs the frame rate and size first, while JPEG-only export starts image streaming
        /// directly.
        /// </summary>
        private void _imageViewerActiveX_onConnectResponseReceived(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEvent e)
        {
            if (e.bConnectionGranted == 0)
            {
                MessageBox.Show(String.Format(ExportPanelControlResources.ExportErrorUnableToConnectToCamera, _cameraDevice.Name),
                    ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _progressLabel.Text = string.Empty;
            }
            else
            {
                _progressLabel.Text = ExportPanelControlResources.ExportProgressRetrievingInfoFromServer;
                _imageViewerActiveX.SetImageQuality(100);// jpeg always high quality
                if (_enableAviExport)
				{
					_imageViewerActiveX.GetAviInfo(TimeConverter.ToDouble(_startDateTime), TimeConverter.ToDouble(_endDateTime));
				}
				else
				{
					_imageViewerActiveX.Begin();
				}
            }
        }

        /// <summary>
        /// Stores the recording's frame rate, size and depth for the AVI stream and the codec
        /// query. A zero width and height is shown as an info error, but streaming still begins so
        /// the recorded bounds are checked.
        /// </summary>
        private void _imageViewerActiveX_onAviInfoReceived(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onAviInfoReceivedEvent e)
        {
            _frameRate = e.nFrameRate;
            _imageWidth = e.nWidth;
            _imageHeight = e.nHeight;
            _imageColorDepth = e.nDepth;
            if (_imageWidth == 0 && _imageHeight == 0)
            {
                _progressLabel.Text = ExportPanelControlResources.ExportProgressAviInfoError;
            }

			_imageViewerActiveX.Begin();
        }

        /// <summary>
        /// The first image event after Begin fixes the recorded begin time and calls End. Any later
        /// image event sets the end time and checks the requested span against both bounds.
        /// </summary>
        private void _imageViewerActiveX_onImageReceived(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onImageReceivedEvent e)
        {
            if (_databaseBeginDateTime == DateTime.MinValue)
            {
                // The rounding step below subtracts the remainder modulo 1000. For example, a
                // value of 1234567 becomes 1234567 - 567 = 1234000.
                _databaseBeginDateTime = TimeConverter.FromString(e.bstrImageMilliseconds);

                // Set databasebegindatetime to start of second (ie. nearest not prior second)
                _databaseBeginDateTime = TimeConverter.FromDouble(TimeConverter.ToDouble(_databaseBeginDateTime) - TimeConverter.ToDouble(_databaseBeginDateTime) % 1000);

                _imageViewerActiveX.End();
            }
            else
            {
                // The rounding step below adds the rest of the way to the next multiple of 1000.
                // For example, 1234567 becomes 1234567 + 433 = 1235000, and an exact 1234000 also
                // moves up to 1235000 because its remainder is 0.
                _databaseEndDateTime = TimeConverter.FromString(e.bstrImageMilliseconds);
                
                // Set databaseenddatetime to start of second (ie. nearest not later second)
                _databaseEndDateTime = TimeConverter.FromDouble(TimeConverter.ToDouble(_databaseEndDateTime) + (1000 - TimeConverter.ToDouble(_databaseEndDateTime) % 1000));

                // The checks run in this order and only the first failure is reported. Any failure
                // leaves the form not ready, so export stays disabled and the user can only close.
                if (_startDateTime < _databaseBeginDateTime)
                {
                    MessageBox.Show(ExportPanelControlResources.ExportErrorStartBeforeDatabase,
                        ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    _progressLabel.Text = string.Empty;
                }
                else if (_startDateTime > _databaseEndDateTime)
                {
                    MessageBox.Show(ExportPanelControlResources.ExportErrorStartAfterDatabase,
                        ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    _progressLabel.Text = string.Empty;
                }
                else if (_endDateTime < _databaseBeginDateTime)
                {
                    MessageBox.Show(ExportPanelControlResources.ExportErrorEndBeforeDatabase,
                        ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    _progressLabel.Text = string.Empty;
                }
                else if (_endDateTime > _databaseEndDateTime)
                {
                    MessageBox.Show(ExportPanelControlResources.ExportErrorEndAfterDatabase,
                        ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    _progressLabel.Text = string.Empty;
                }
                else
                {
                    _progressLabel.Text = ExportPanelControlResources.ExportProgressReady;

                    // Switches off image events so later images no longer overwrite the end time.
                    _imageViewerActiveX.SetOnImageReceivedEventStatus(0);

                    _readyToExport = true;
                    // The codec list needs the AVI size from the info event, so it is built here
                    // rather than on load. The control state is refreshed afterward so the options
                    // become usable.
                    UpdateAviCodecList();
                    UpdateControlsEnabledStatus();
                }
            }
        }

        /// <summary>
        /// Relays the viewer's percentage to every listener plugin. No bar is updated here.
        /// </summary>
        private void _imageViewerActiveX_onExportProgress(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onExportProgressEvent e)
		{
			foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
			{
				plugin.Progress(this, e.iProcentage);
			}
		}


        /// <summary>
        /// Locks the controls and works out the destination. It asks every listener whether to
        /// start, then opens either the AVI pipeline or the viewer's JPEG export. An open failure
        /// restores the controls and reports the exporter's own error text.
        /// </summary>
        private void _exportButton_Click(object sender, EventArgs e)
        {
            _exportInProgress = true;
            UpdateControlsEnabledStatus();

            // The viewer's zoom is applied before the format branch, so it is set for both
            // formats. The coordinates are narrowed to Int16.
            if (_digitalZoomRectangle != null && _digitalZoomExportYesRadioButton.Checked)
            {
                _imageViewerActiveX.SetDigitalZoomEnabledStatus(1);
                _imageViewerActiveX.PtzRectangleAbsolute((Int16)_digitalZoomRectangle.RefSize.Width, (Int16)_digitalZoomRectangle.RefSize.Height, 
                    (Int16)_digitalZoomRectangle.ZoomRectangle.Left, (Int16)_digitalZoomRectangle.ZoomRectangle.Top,
                    (Int16)_digitalZoomRectangle.ZoomRectangle.Right, (Int16)_digitalZoomRectangle.ZoomRectangle.Bottom);
            }

            // With the path radio, the configured second destination is used if present, otherwise
            // the typed path. With the desktop radio, the configured first destination is used if
            // present, otherwise the user's desktop folder.
            if (_exportDestinationPathRadioButton.Checked)
            {
                if (_config.HasValuesForExport2)
                {
                    _exportPath = _config.Destination2;
                }
                else
                {
                    _exportPath = _exportPathTextBox.Text;
                }
            }
            else
            {
                if (_config.HasValuesForExport1)
                {
                    _exportPath = _config.Destination1;
                }
                else
                {
                    _exportPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                }
            }

			// apply the export config to the _exportPath
			_exportPath = _config.AppendExportFolder(_exportPath, _startDateTime, _endDateTime, _cameraLabel.Text);

			// The &= operator on bool always evaluates its right side, so every listener's
			// Starting is called even after one returns false. With no listeners the export
			// proceeds, and a single false cancels it.
			bool allStartingListeners = true;
			foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
			{
				allStartingListeners &= plugin.Starting(this);
			}

			if (allStartingListeners)
			{
                short includeTimeStamp = 0;
                if (_addTimestampYesRadioButton.Checked)
                {
                    includeTimeStamp = 1;
                }

                bool openOK;

                if (_exportFormatAviRadioButton.Checked)
                {
                    // AVI output goes into a subfolder named after the camera. This is added after
                    // listeners have seen Destination, so Destination reports the longer path from
                    // then on.
                    _exportPath = _exportPath + "\\" + _cameraDevice.Name;

                    string aviFilename = _aviFilenameTextBox.Text;
                    aviFilename = EnsureSuffix(aviFilename, ".avi");

                    // Half rate uses integer division, so 25 becomes 12 and 15 becomes 7. A rate
                    // of 1 halves to 0, which is raised back to 1.
                    uint frameRate = (uint)_frameRate;
                    if (_framerateHalfRadioButton.Checked)
                    {
                        frameRate = frameRate / 2;
                        if (frameRate < 1)
                        {
                            frameRate = 1;
                        }
                    }

                    // The camera configuration and the configuration of the first related
                    // microphone are built with the current login token and passed as XML to the
                    // AVI client. Any further microphones are ignored.
                    XmlDocument camconfig = _controllerManager.ApplicationController.SystemInformation.BuildCameraConfigurationXml(_cameraDevice, _controllerManager.ServerCommandController.LoginToken);

                    XmlDocument micconfig = null;
                    foreach (Device device in _cameraDevice.RelatedDevices)
                    {
                        if (device is VideoOS.Shared.ServerAPI.Microphone)
                        {
                            micconfig = _controllerManager.ApplicationController.SystemInformation.BuildMicrophoneConfigurationXml((VideoOS.Shared.ServerAPI.Microphone)device, _controllerManager.ServerCommandController.LoginToken);
                            break;
                        }
                    }


                    // The image stream uses the frame size reported by the viewer's AVI info.
                    openOK = _aviExportClient.OpenImageStream(frameRate, (uint)_imageWidth, (uint)_imageHeight, _controllerManager.ApplicationController.SystemInformation.LoginSettings.UserName, _controllerManager.ApplicationController.SystemInformation.LoginSettings.Password, camconfig.OuterXml);

                    // Audio is added only when a microphone exists. If opening audio fails, the
                    // already opened image stream is closed before the failure path runs.
                    if (openOK && micconfig != null)
                    {
                        openOK = _aviExportClient.OpenAudioStream(1, 8000, 16, _controllerManager.ApplicationController.SystemInformation.LoginSettings.UserName, _controllerManager.ApplicationController.SystemInformation.LoginSettings.Password, micconfig.OuterXml);
                        if (openOK == false)
                        {
                            _aviExportClient.CloseImageStream();
                        }

                    }

                    if (openOK)
                    {
                        if (includeTimeStamp == 1)
                        {
                            _aviExportClient.SetIncludeTimeStamp(true);
                        }
                        else
                        {
                            _aviExportClient.SetIncludeTimeStamp(false);
                        }

                        if (_digitalZoomRectangle != null && _digitalZoomExportYesRadioButton.Checked)
                        {
                            // Zoom coordinates are passed shifted down by one, so a rectangle with
                            // Left 1 and Top 1 reaches the client as 0, 0. The reference size
                            // passes unchanged.
                            _aviExportClient.SetDigitalZoomRectangle((uint)_digitalZoomRectangle.RefSize.Width, (uint)_digitalZoomRectangle.RefSize.Height,
                                (uint)(_digitalZoomRectangle.ZoomRectangle.Left - 1), (uint)(_digitalZoomRectangle.ZoomRectangle.Top - 1),
                                (uint)(_digitalZoomRectangle.ZoomRectangle.Right - 1), (uint)(_digitalZoomRectangle.ZoomRectangle.Bottom - 1));
                        }

                        // The combo box holds descriptions, so the selected text is looked up in
                        // the dictionary built by the codec list update.
                        AVICodec selectedCodec = _aviCodecs[(string)_aviCodecComboBox.SelectedItem];

                        // StartExport's result replaces openOK, so a failed start falls into the
                        // failure branch below. Progress is tracked by polling on the 100 ms timer
                        // rather than by events.
                        openOK = _aviExportClient.StartExport(selectedCodec, _startDateTime, _endDateTime, Path.Combine(_exportPath, aviFilename));
                        _updateExportProgressTimer.Start();
                        _progressBar.Show();
                        _progressBar.Value = 0;

                    }
                }
                else
                {
                    // JPEG export runs inside the viewer control, so its panel is grown to fill
                    // the progress area during the export. The completion handler shrinks it back
                    // to 1 by 1.
                    _imageViewerPanel.Size = _progressPanel.Size;

                    // A zero return counts as failure. A successful start is finished later by the
                    // export-completed event.
                    if (_imageViewerActiveX.ExportJpeg(TimeConverter.ToDouble(_startDateTime), TimeConverter.ToDouble(_endDateTime), _exportPath, includeTimeStamp) == 0)
                    {
                        openOK = false;
                    }
                    else
                    {
                        openOK = true;
                    }
                }

                // On failure the error text comes from whichever exporter was used. Listeners get
                // Failed, the user gets a warning, and the controls become usable again for
                // another try.
                if (openOK == false)
                {
                    string errorMessage;

                    if (_exportFormatAviRadioButton.Checked)
                    {
                        errorMessage = _aviExportClient.GetLastErrorDescription();
                    }
                    else
                    {
                        errorMessage = _imageViewerActiveX.GetExportError();
                    }

			    	foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
			    	{
				    	plugin.Completed(this, ExportCompleteStatus.Failed, errorMessage);
			    	}

                    MessageBox.Show(errorMessage, ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    _exportInProgress = false;
                    UpdateControlsEnabledStatus();
                    return;
                }
            }
			else
			{
                // A listener refused the export. The warning uses the title text as its message
                // too, and the form returns to its idle ready state.
                MessageBox.Show(ExportPanelControlResources.ExportErrorMessageBoxTitle, ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);

				_exportInProgress = false;
				UpdateControlsEnabledStatus();
			}
        }

        /// <summary>
        /// Each tick forwards the client's progress to listeners. At 100 or more the export is
        /// treated as finished: the last error code decides between Failed and Succeeded, and both
        /// streams are closed after listeners are told. Below 100 the value only moves the bar.
        /// </summary>
        private void _updateExportProgressTimer_Tick(object sender, EventArgs e)
        {
            uint progress = _aviExportClient.QueryProgress();

			foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
			{
				plugin.Progress(this, (int)progress);
			}

            if (progress >= 100)
            {
                _updateExportProgressTimer.Stop();
                _progressBar.Hide();
                _progressPanel.BackColor = _progressColorComplete;
                _progressLabel.Text = ExportPanelControlResources.ExportProgressComplete;

                ErrorCode errorCode = _aviExportClient.GetLastErrorCode();
                if (errorCode != ErrorCode.NO_ERROR)
                {

                    string errorMessage = String.Format(ExportPanelControlResources.ExportErrorAxError, _aviExportClient.GetLastErrorDescription());

					foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
					{
						plugin.Completed(this, ExportCompleteStatus.Failed, errorMessage);
					}

                    MessageBox.Show(errorMessage, ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
					// Each listener gets a progress of 100 followed by Succeeded with an empty
					// message.
					foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
					{
						plugin.Progress(this, 100);
						plugin.Completed(this, ExportCompleteStatus.Succeeded, "");
					}
                }

                // With auto-close, the controls stay disabled until the timer tick. Otherwise they
                // are re-enabled now.
                _exportInProgress = false;
                if (_autoCloseCheckBox.Checked)
                {
                    _autoCloseTimer.Start();
                }
                else
                {
                    UpdateControlsEnabledStatus();
                }

                _aviExportClient.CloseImageStream();
                _aviExportClient.CloseAudioStream();
            }
            else
            {
                _progressBar.Value = (int)progress;
            }
        }

        /// <summary>
        /// Ends a JPEG export: hides the viewer again, marks the panel complete, and reports Failed
        /// with the viewer's error or Succeeded with a final 100 progress, depending on the event's
        /// success flag.
        /// </summary>
        private void _imageViewerActiveX_onExportCompleted(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onExportCompletedEvent e)
        {
            _imageViewerPanel.Size = new Size(1, 1);
            _progressPanel.BackColor = _progressColorComplete;
            _progressLabel.Text = ExportPanelControlResources.ExportProgressComplete;

            if (e.bSuccess == 0)
            {
                string errorMessage = String.Format(ExportPanelControlResources.ExportErrorAxError, _imageViewerActiveX.GetExportError());

				foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
				{
					plugin.Completed(this, ExportCompleteStatus.Failed, errorMessage);
				}

                MessageBox.Show(errorMessage, ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
				foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
				{
					plugin.Progress(this, 100);
					plugin.Completed(this, ExportCompleteStatus.Succeeded, "");
				}
            }

            _exportInProgress = false;
            if (_autoCloseCheckBox.Checked)
            {
                _autoCloseTimer.Start();
            }
            else
            {
                UpdateControlsEnabledStatus();
            }
        }

        /// <summary>
        /// Stops itself so it acts only once. The checkbox is read again because it stays enabled
        /// during the export and the wait; unticking it in that window keeps the form open and
        /// re-enables the controls.
        /// </summary>
        private void _autoCloseTime_Tick(object sender, EventArgs e)
        {
            _autoCloseTimer.Stop();
            _exportInProgress = false;
            if (_autoCloseCheckBox.Checked)
            {
                Close();
            }
            else
            {
                UpdateControlsEnabledStatus();
            }
        }

        /// <summary>
        /// The closing handler does the cleanup, including cancelling a running export.
        /// </summary>
        private void _closeButton_Click(object sender, EventArgs e)
        {
            _readyToExport = true;
            Close();
        }

        private void _exportFormatAviRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControlsEnabledStatus();
        }

        private void _exportDestinationPathRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControlsEnabledStatus();
        }

        /// <summary>
        /// If an export is running, it stops the polling timer, cancels the AVI client and reports
        /// Canceled to every listener. The viewer is then re-initialised, detached from all six
        /// handlers and disposed.
        /// </summary>
        private void ExportForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_exportInProgress)
            {
                _updateExportProgressTimer.Stop();
                _aviExportClient.Cancel();

				foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
				{
					plugin.Completed(this, ExportCompleteStatus.Canceled, "");
				}
            }

            // The field is cleared after disposal so the disposed control is not used again
            // through it.
            _imageViewerActiveX.Init();
            _imageViewerActiveX.onConnectResponseReceived -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler(this._imageViewerActiveX_onConnectResponseReceived);
            _imageViewerActiveX.onAviInfoReceived -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onAviInfoReceivedEventHandler(this._imageViewerActiveX_onAviInfoReceived);
            _imageViewerActiveX.onImageReceived -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onImageReceivedEventHandler(this._imageViewerActiveX_onImageReceived);
            _imageViewerActiveX.onExportCompleted -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onExportCompletedEventHandler(this._imageViewerActiveX_onExportCompleted);
            _imageViewerActiveX.onConnectionLost -= new EventHandler(_imageViewerActiveX_onConnectionLost);
            _imageViewerActiveX.onExportProgress -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onExportProgressEventHandler(this._imageViewerActiveX_onExportProgress);
            _imageViewerActiveX.Dispose();
			_imageViewerActiveX = null;
		}

        /// <summary>
        /// The codec query depends on the zoomed size, so a zoom change rebuilds the list, but only
        /// once the form is ready and the size is known. Unchecking this radio also raises the
        /// event, so choosing No reaches here as well.
        /// </summary>
        private void _digitalZoomExportYesRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (_readyToExport)
            {
                UpdateAviCodecList();
            }
        }

        /// <summary>
        /// Opens this form's help topic in the selected language. Marking the request handled stops
        /// Windows Forms from passing it on to parent controls.
        /// </summary>
        private void ExportForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            OnlineHelp.ShowHelp(202, this, LanguageControl.SelectedLanguage.Name);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Attaches the viewer handlers before Init and the connect call. It switches on reporting
        /// for the connect, AVI info, export-completed, image and connection-lost events, and turns
        /// off mouse PTZ and auto-reconnect. The connect response arrives later through its event.
        /// </summary>
        protected void ImageViewerConnect()
        {
            _imageViewerActiveX.onConnectResponseReceived += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler(this._imageViewerActiveX_onConnectResponseReceived);
            _imageViewerActiveX.onAviInfoReceived += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onAviInfoReceivedEventHandler(this._imageViewerActiveX_onAviInfoReceived);
            _imageViewerActiveX.onImageReceived += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onImageReceivedEventHandler(this._imageViewerActiveX_onImageReceived);
            _imageViewerActiveX.onExportCompleted += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onExportCompletedEventHandler(this._imageViewerActiveX_onExportCompleted);
            _imageViewerActiveX.onConnectionLost += new EventHandler(_imageViewerActiveX_onConnectionLost);
            _imageViewerActiveX.onExportProgress += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onExportProgressEventHandler(_imageViewerActiveX_onExportProgress);
            _imageViewerActiveX.Init();

            VideoOS.RemoteClient.Application.UI.Common.ImageViewerLocalizer.Localize(_imageViewerActiveX);

            _imageViewerActiveX.SetOnConnectResponseReceivedEventStatus(1);
            _imageViewerActiveX.SetOnAviInfoReceivedEventStatus(1);
            _imageViewerActiveX.SetOnExportCompletedEventStatus(1);
            _imageViewerActiveX.SetOnImageReceivedEventStatus(1);
            _imageViewerActiveX.SetAllowMouseControlledPtzStatus(0);
            _imageViewerActiveX.SetOnConnectionLostEventStatus(1);
            _imageViewerActiveX.SetAutoReconnectStatus(0);

			// The recorder's XML encoding is given to the viewer before it receives the
			// configuration XML.
			string xmlEncoding = _cameraDevice.Recorder.XmlEncoding;
			_imageViewerActiveX.SetXmlEncoding(xmlEncoding);

			XmlDocument camconfig = _controllerManager.ApplicationController.SystemInformation.BuildCameraConfigurationXml(_cameraDevice, _controllerManager.ServerCommandController.LoginToken);

            // The viewer connects with the camera's configuration XML and the logged-in user's
            // name and password.
            _imageViewerActiveX.ConnectUsingCameraConfigurationXml(_controllerManager.ApplicationController.SystemInformation.LoginSettings.UserName, _controllerManager.ApplicationController.SystemInformation.LoginSettings.Password, camconfig.OuterXml);

            _progressLabel.Text = ExportPanelControlResources.ExportProgressConnectingToServer;
        }

        /// <summary>
        /// Three states. Not ready: everything but Close is disabled. Exporting: only auto-close
        /// and Close stay enabled. Idle and ready: the options follow the chosen format, zoom and
        /// destination and the configuration's validity. The first two states return early, so the
        /// format flags at the end apply only when idle.
        /// </summary>
        protected void UpdateControlsEnabledStatus()
        {
            if (!_readyToExport)
            {
                _exportFormatAviRadioButton.Enabled = false;
                _exportFormatJpegRadioButton.Enabled = false;
                _addTimestampNoRadioButton.Enabled = false;
                _addTimestampYesRadioButton.Enabled = false;
                _framerateHalfRadioButton.Enabled = false;
                _framerateFullRadioButton.Enabled = false;
                _digitalZoomExportYesRadioButton.Enabled = false;
                _digitalZoomExportNoRadioButton.Enabled = false;
                _aviCodecComboBox.Enabled = false;
                _aviFilenameTextBox.Enabled = false;
                _exportDestinationDesktopRadioButton.Enabled = false;
                _exportDestinationPathRadioButton.Enabled = false;
                _exportPathTextBox.Enabled = false;
                _exportButton.Enabled = false;
                _autoCloseCheckBox.Enabled = false;
                _closeButton.Enabled = true;
                return;
            }
            else
            {
                if (_exportInProgress)
                {
                    _exportFormatAviRadioButton.Enabled = false;
                    _exportFormatJpegRadioButton.Enabled = false;
                    _addTimestampNoRadioButton.Enabled = false;
                    _addTimestampYesRadioButton.Enabled = false;
                    _framerateHalfRadioButton.Enabled = false;
                    _framerateFullRadioButton.Enabled = false;
                    _digitalZoomExportYesRadioButton.Enabled = false;
                    _digitalZoomExportNoRadioButton.Enabled = false;
                    _aviCodecComboBox.Enabled = false;
                    _aviFilenameTextBox.Enabled = false;
                    _exportDestinationDesktopRadioButton.Enabled = false;
                    _exportDestinationPathRadioButton.Enabled = false;
                    _exportPathTextBox.Enabled = false;
                    _exportButton.Enabled = false;
                    _autoCloseCheckBox.Enabled = true;
                    _closeButton.Enabled = true;
                    return;
                }
                else
                {
                    _addTimestampNoRadioButton.Enabled = true;
                    _addTimestampYesRadioButton.Enabled = true;
                    // Each destination radio and the export button follow the configuration's
                    // validity flags.
                    _exportDestinationDesktopRadioButton.Enabled = _config.IsDestination1Valid;
                    _exportDestinationPathRadioButton.Enabled = _config.IsDestination2Valid;
                    _autoCloseCheckBox.Enabled = true;
                    _exportButton.Enabled = _config.IsValid;

                    // Moves focus from the Close button to the first group box when the controls
                    // re-enable.
                    if (_closeButton.Focused)
                    {
                        groupBox1.Focus();
                    }

                    // Frame rate, codec and file name apply only to AVI output.
                    if (!_exportFormatAviRadioButton.Checked)
                    {
                        _framerateFullRadioButton.Enabled = false;
                        _framerateHalfRadioButton.Enabled = false;
                        _aviCodecComboBox.Enabled = false;
                        _aviFilenameTextBox.Enabled = false;
                    }
                    else
                    {
                        _framerateFullRadioButton.Enabled = true;
                        _framerateHalfRadioButton.Enabled = true;
                        _aviCodecComboBox.Enabled = true;
                        _aviFilenameTextBox.Enabled = true;
                    }

                    // The zoom choice is offered only when a zoom rectangle was supplied.
                    if (_digitalZoomRectangle == null)
                    {
                        _digitalZoomExportYesRadioButton.Enabled = false;
                        _digitalZoomExportNoRadioButton.Enabled = false;
                    }
                    else
                    {
                        _digitalZoomExportYesRadioButton.Enabled = true;
                        _digitalZoomExportNoRadioButton.Enabled = true;
                    }

                    if (!_exportDestinationPathRadioButton.Checked)
                    {
                        _exportPathTextBox.Enabled = false;
                    }
                    else
                    {
                        _exportPathTextBox.Enabled = true;
                    }
                }
            }

            // Checking one format unchecks the other, whose change handler calls this method again
            // and settles on the same state. If both flags are false, the JPEG block runs last,
            // leaving AVI checked with both format radios disabled.
            if (!_enableAviExport)
            {
                _exportFormatAviRadioButton.Enabled = false;
                _exportFormatJpegRadioButton.Checked = true;
            }
            else
            {
                _exportFormatAviRadioButton.Enabled = true;
            }

            if (!_enableJpegExport)
            {
                _exportFormatJpegRadioButton.Enabled = false;
                _exportFormatAviRadioButton.Checked = true;
            }
            else
            {
                _exportFormatJpegRadioButton.Enabled = true;
            }
        }

        /// <summary>
        /// Compares the text from the last dot onward, ignoring case. For example, "clip.AVI" is
        /// returned unchanged, "clip" becomes "clip.avi", and "clip.mpg" becomes "clip.mpg.avi".
        /// </summary>
        protected string EnsureSuffix(string filename, string suffix)
        {
            suffix = suffix.ToLower();

            int lastDot = filename.LastIndexOf('.');

            if (lastDot >= 0)
            {
                string existingSuffix = filename.Substring(lastDot).ToLower();

                if (existingSuffix == suffix)
                {
                    return filename;
                }
            }

            return filename + suffix;
        }

        /// <summary>
        /// Sets the viewer's export zoom rectangle and AVI format, then refills the codec
        /// dictionary and combo box with the codecs the AVI client offers for the output size. When
        /// zoom is exported, that size is the zoomed area scaled to the image.
        /// </summary>
        private void UpdateAviCodecList()
        {
            if (_digitalZoomRectangle != null && _digitalZoomExportYesRadioButton.Checked)
            {
                // The rectangle is scaled from its reference size to the image size. For example,
                // with an image width of 640, a reference width of 320 and Left 80, the result is
                // 640 * (80 / 320) = 160.
                Int16 left = (Int16)((double)_imageWidth * ((double)_digitalZoomRectangle.ZoomRectangle.Left / (double)_digitalZoomRectangle.RefSize.Width));
                Int16 right = (Int16)((double)_imageWidth * ((double)_digitalZoomRectangle.ZoomRectangle.Right / (double)_digitalZoomRectangle.RefSize.Width));
                Int16 top = (Int16)((double)_imageHeight * ((double)_digitalZoomRectangle.ZoomRectangle.Top / (double)_digitalZoomRectangle.RefSize.Height));
                Int16 bottom = (Int16)((double)_imageHeight * ((double)_digitalZoomRectangle.ZoomRectangle.Bottom / (double)_digitalZoomRectangle.RefSize.Height));


                _imageViewerActiveX.SetExportDigitalZoomRectangle(_imageWidth, _imageHeight, left, top, right, bottom);

                _imageViewerActiveX.SetAviFormat(_imageWidth, _imageHeight, _imageColorDepth);

                _aviCodecs.Clear();
                _aviCodecComboBox.Items.Clear();
                // Codecs are queried for the zoomed area's size. For example, a left of 160 and a
                // right of 480 give a width of 320.
                foreach (AVICodec item in _aviExportClient.GetPossibleCodecs((uint)(right - left), (uint)(bottom - top)))
                {
                    if (!_aviCodecs.ContainsKey(item.Description))
                    {
                        _aviCodecs.Add(item.Description, item);
                        _aviCodecComboBox.Items.Add(item.Description);
                    }
                }
            }
            else
            {
                // Zeros clear any zoom rectangle set in the viewer by an earlier zoom selection.
                _imageViewerActiveX.SetExportDigitalZoomRectangle(0, 0, 0, 0, 0, 0);

                _imageViewerActiveX.SetAviFormat(_imageWidth, _imageHeight, _imageColorDepth);

                _aviCodecs.Clear();
                _aviCodecComboBox.Items.Clear();
                foreach (AVICodec item in _aviExportClient.GetPossibleCodecs((uint)_imageWidth, (uint)_imageHeight))
                {
                    if (!_aviCodecs.ContainsKey(item.Description))
                    {
                        _aviCodecs.Add(item.Description, item);
                        _aviCodecComboBox.Items.Add(item.Description);
                    }
                }
            }

            // A codec with this exact description is preferred when it is offered. Otherwise the
            // first listed codec is selected.
            if (_aviCodecComboBox.Items.Contains("Microsoft Video 1"))
            {
                _aviCodecComboBox.SelectedItem = "Microsoft Video 1";
            }
            else
            {
                _aviCodecComboBox.SelectedIndex = 0;
            }
        }

        // IExportInformation
		public DateTime Begin
		{
			// Reports the requested start time to listeners.
			get { return _startDateTime; }
		}

		public DateTime End
		{
			get { return _endDateTime; }
		}

		public ViewItemBase[] Items
		{
			// Returns null, so listeners receive no view items from this form.
			get { return null;}
		}

		public string Destination
		{
			// The path from the latest export click, including the configured export folder. Once
			// an AVI export has opened, it also includes the camera subfolder.
			get { return _exportPath; }
		}

		void IExportInformation.Close()
		{
			// Lets a listener close the dialog. This goes through the closing handler, which
			// cancels a running export.
			Close();
		}
	}
}
