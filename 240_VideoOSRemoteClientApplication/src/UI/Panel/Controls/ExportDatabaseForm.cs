/*
 * Runs a recording-database export for a time range and a set of view items, with options for
 * audio, viewer files, compression and password encryption. The caller must set Config, Sources,
 * ControllerManager, StartDateTime and EndDateTime before the form loads, because Load and
 * UpdateControlsEnabledStatus read them directly. The Export button builds per-device
 * configuration XML from the server configuration, creates the destination folder, checks the
 * password, asks listener plugins whether to proceed, and then starts a DBExportClient. A 100 ms
 * UI timer then polls progress: 100 means success and may start a 2 second auto-close timer, a
 * negative value means failure, and anything else updates the bar. The _exportInProgress flag ties
 * these steps together; closing the form while it is set cancels the export. Defining TRACE keeps
 * the Trace.WriteLine progress and error logging compiled in.
 */
#define TRACE

using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Resources;
using System.Xml;
using VideoOS.Utilities.OnlineHelp;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.CommonUtility.Plugin;
using VideoOS.DBExporterClient;
using VideoOS.RemoteClient.Application.Common.ViewerPlugin;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{	
    internal class ExportDatabaseForm : System.Windows.Forms.Form, IExportInformation
    {
        /// <summary>
        /// Designer container; Dispose releases it when set. The two timers are not added to it.
        /// </summary>
        private System.ComponentModel.Container components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
       
        private System.Windows.Forms.Label _startTimeLabel;
        private System.Windows.Forms.Label _endTimeLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton _exportDestinationDesktopRadioButton;
        private System.Windows.Forms.RadioButton _exportDestinationPathRadioButton;
        private System.Windows.Forms.TextBox _exportPathTextBox;
        private System.Windows.Forms.CheckBox _autoCloseCheckBox;

        private System.Windows.Forms.Button _closeButton;
        private System.Windows.Forms.Button _exportButton;
		
		// Database export configuration
		private ExportConfigruation _config;
		
		// NVR data members
		protected ControllerManager			_controllerManager;
        /// <summary>
        /// View items chosen for export. Load, the export builders and the plugin notifications
        /// enumerate it, so it must be non-null before the form is shown.
        /// </summary>
        protected ViewItemBase[]            _sourcesArray;
		protected DateTime              	_startDateTime;
		protected DateTime              	_endDateTime;

		//Export status data members
        protected string                    _defaultExportPath = "c:\\";
		protected DateTime					_databaseBeginDateTime = DateTime.MinValue;
		protected DateTime					_databaseEndDateTime = DateTime.MinValue;
		/// <summary>
		/// Set only once a DBExportClient has started, and cleared on success or failure. It blocks
		/// a second Export click, decides whether Closing must cancel, and selects which controls
		/// UpdateControlsEnabledStatus enables.
		/// </summary>
		protected bool						_exportInProgress = false;

		// Auto close and export progress timer members.
		protected System.Windows.Forms.Timer _autoCloseTimer = new System.Windows.Forms.Timer();
		/// <summary>
		/// Runs on the UI thread. Its Tick queries the export client, so it must only run while
		/// _dbExportClient is non-null.
		/// </summary>
		protected System.Windows.Forms.Timer _updateExportProgressTimer = new System.Windows.Forms.Timer();

		protected string _companyName = "";
		protected string _productName = "";
		protected bool _enableAviExport = true;
		protected bool _enableJpegExport = true;
		private System.Windows.Forms.CheckBox _includeViewerCheckBox;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox _enableEncryptionCheckBox;
		private System.Windows.Forms.TextBox _passwordTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox _passwordRepeatTextBox;
		private System.Windows.Forms.CheckBox _enableCompresionCheckBox;
		private Infragistics.Win.UltraWinProgressBar.UltraProgressBar _exportProgressUltraProgressBar;
		private System.Windows.Forms.TextBox _sourcesTextBox;
		
		//Database export client
		private DBExportClient _dbExportClient;
		private System.Windows.Forms.CheckBox _includeAudioCheckBox;
		private System.Windows.Forms.Panel panel1;
		
		/// <summary>
		/// Full export folder path: the chosen destination with the folder from AppendExportFolder
		/// appended. It stays null until an export attempt gets past folder creation, and it is
		/// reported to plugins and through the Destination property.
		/// </summary>
		string _exportDestination = null;
		/// <summary>
		/// Static constructor: runs ManagedWrapper.minitialize once for the type, before the first
		/// instance is created.
		/// </summary>
		static ExportDatabaseForm()
		{
			ManagedWrapper.minitialize();
		}

        public ExportDatabaseForm()
        {
            InitializeComponent();

            // Both timers start stopped. The auto-close timer is started only after a successful
            // export, and the progress timer only after StartExport.
            _autoCloseTimer.Stop();
            _autoCloseTimer.Interval = 2000;
            // With a 2000 ms interval the form closes about two seconds after completion if
            // auto-close is still checked at that moment.
            _autoCloseTimer.Tick += new EventHandler(_autoCloseTime_Tick);

            _exportProgressUltraProgressBar.Text = "[Formatted]";
            _updateExportProgressTimer.Stop();
            // Progress is polled every 100 ms, so the bar and the plugins' Progress calls update
            // up to ten times a second.
            _updateExportProgressTimer.Interval = 100;
            _updateExportProgressTimer.Tick += new EventHandler(_updateExportProgressTimer_Tick);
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
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportDatabaseForm));
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._includeAudioCheckBox = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this._endTimeLabel = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this._startTimeLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this._exportProgressUltraProgressBar = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
			this._sourcesTextBox = new System.Windows.Forms.TextBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this._exportPathTextBox = new System.Windows.Forms.TextBox();
			this._exportDestinationPathRadioButton = new System.Windows.Forms.RadioButton();
			this._exportDestinationDesktopRadioButton = new System.Windows.Forms.RadioButton();
			this._includeViewerCheckBox = new System.Windows.Forms.CheckBox();
			this._autoCloseCheckBox = new System.Windows.Forms.CheckBox();
			this._closeButton = new System.Windows.Forms.Button();
			this._exportButton = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this._enableCompresionCheckBox = new System.Windows.Forms.CheckBox();
			this._passwordRepeatTextBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this._passwordTextBox = new System.Windows.Forms.TextBox();
			this._enableEncryptionCheckBox = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.groupBox1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this._includeAudioCheckBox);
			this.groupBox1.Controls.Add(this.panel1);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// _includeAudioCheckBox
			// 
			this._includeAudioCheckBox.Checked = true;
			this._includeAudioCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this._includeAudioCheckBox, "_includeAudioCheckBox");
			this._includeAudioCheckBox.Name = "_includeAudioCheckBox";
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
			this.label1.Name = "label1Export";
			// 
			// _exportProgressUltraProgressBar
			// 
			appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(160)))), ((int)(((byte)(211)))));
			appearance3.FontData.Name = ((string)(resources.GetObject("resource.Name")));
			appearance3.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
			appearance3.ForeColor = System.Drawing.Color.WhiteSmoke;
			this._exportProgressUltraProgressBar.Appearance = appearance3;
			appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(105)))), ((int)(((byte)(173)))));
			appearance4.ForeColor = System.Drawing.Color.WhiteSmoke;
			this._exportProgressUltraProgressBar.FillAppearance = appearance4;
			resources.ApplyResources(this._exportProgressUltraProgressBar, "_exportProgressUltraProgressBar");
			this._exportProgressUltraProgressBar.Name = "_exportProgressUltraProgressBar";
			this._exportProgressUltraProgressBar.TextVisible = false;
			this._exportProgressUltraProgressBar.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this._exportProgressUltraProgressBar.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			// 
			// _sourcesTextBox
			// 
			resources.ApplyResources(this._sourcesTextBox, "_sourcesTextBox");
			this._sourcesTextBox.Name = "_sourcesTextBox";
			this._sourcesTextBox.ReadOnly = true;
			this._sourcesTextBox.TabStop = false;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this._exportPathTextBox);
			this.groupBox3.Controls.Add(this._exportDestinationPathRadioButton);
			this.groupBox3.Controls.Add(this._exportDestinationDesktopRadioButton);
			this.groupBox3.Controls.Add(this._includeViewerCheckBox);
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
			// _includeViewerCheckBox
			// 
			this._includeViewerCheckBox.Checked = true;
			this._includeViewerCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this._includeViewerCheckBox, "_includeViewerCheckBox");
			this._includeViewerCheckBox.Name = "_includeViewerCheckBox";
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
			this._closeButton.Font = System.Windows.Forms.Control.DefaultFont;
			// 
			// _exportButton
			// 
			this._exportButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this._exportButton, "_exportButton");
			this._exportButton.Name = "_exportButton";
			this._exportButton.Click += new System.EventHandler(this._exportButton_Click);
			this._exportButton.Font = System.Windows.Forms.Control.DefaultFont;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this._enableCompresionCheckBox);
			this.groupBox2.Controls.Add(this._passwordRepeatTextBox);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this._passwordTextBox);
			this.groupBox2.Controls.Add(this._enableEncryptionCheckBox);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// _enableCompresionCheckBox
			// 
			resources.ApplyResources(this._enableCompresionCheckBox, "_enableCompresionCheckBox");
			this._enableCompresionCheckBox.Name = "_enableCompresionCheckBox";
			// 
			// _passwordRepeatTextBox
			// 
			resources.ApplyResources(this._passwordRepeatTextBox, "_passwordRepeatTextBox");
			this._passwordRepeatTextBox.Name = "_passwordRepeatTextBox";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2ExportDBForm";
			// 
			// _passwordTextBox
			// 
			resources.ApplyResources(this._passwordTextBox, "_passwordTextBox");
			this._passwordTextBox.Name = "_passwordTextBox";
			// 
			// _enableEncryptionCheckBox
			// 
			resources.ApplyResources(this._enableEncryptionCheckBox, "_enableEncryptionCheckBox");
			this._enableEncryptionCheckBox.Name = "_enableEncryptionCheckBox";
			this._enableEncryptionCheckBox.CheckedChanged += new System.EventHandler(this._enableEncryptionCheckBox_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this._endTimeLabel);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this._startTimeLabel);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this._sourcesTextBox);
			this.panel1.Controls.Add(this._exportProgressUltraProgressBar);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1EDF";
			// 
			// ExportDatabaseForm
			// 
			this.AcceptButton = this._exportButton;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.CancelButton = this._closeButton;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this._exportButton);
			this.Controls.Add(this._closeButton);
			this.Controls.Add(this._autoCloseCheckBox);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportDatabaseForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ExportDatabaseForm_Closing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ExportDatabaseForm_HelpRequested);
			this.Load += new System.EventHandler(this.ExportForm_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

        }
        #endregion

		#region Public attributes
        public string CompanyNameText 
        {
            get {return _companyName;}
            set {_companyName = value;}
        }
        public string ProductNameText 
        {
            get {return _productName;}
            set {_productName = value;	}
        }
		
		/// <summary>
		/// Path shown in the custom destination text box on Load; it is used only when the second
		/// destination is chosen and Config has no values for it.
		/// </summary>
		public string DefaultExportPath
		{
			set {_defaultExportPath = value;}
		}

		public DateTime StartDateTime
		{
            set { _startDateTime = value; }
		}

		public DateTime EndDateTime
		{
            set { _endDateTime = value; }
		}

        public ViewItemBase[] Sources
        {
            set { _sourcesArray = value; }
        }

		public ControllerManager ControllerManager
		{
			set { _controllerManager = value; }
		}
		
		/// <summary>
		/// Must be set before Load, because UpdateControlsEnabledStatus and the Export handler
		/// dereference _config without a null check.
		/// </summary>
		public ExportConfigruation Config
		{
			set 
			{ 
				// Refresh is called immediately so that the HasValues and IsDestinationValid flags
				// read below reflect the new configuration.
				_config = value; 
					
				// for backward compatibility (for database export), refresh the dialog look and buttons depending on the option values 
				_config.Refresh();
				
				// change the look of the dialog depending on the options for Destination1
				if( _config.HasValuesForExport1 )
				{
					// When the configuration defines its first destination, the first radio button
					// shows that destination's name instead of the designer text.
					_exportDestinationDesktopRadioButton.Text = _config.Name1;
				}
				
				// change the look of the dialog depending on the options for Destination2
				if( _config.HasValuesForExport2 )
				{
					// hide the destination folder editbox
					if( _config.IsDestination1Valid == false )
					{
						// If the first destination is unusable, the second one is selected up
						// front, so the Export handler takes the Destination2 path.
						_exportDestinationPathRadioButton.Checked = true;
					}
					// With configured values for destination 2, the path comes from
					// _config.Destination2, so the free-text path box is hidden.
					_exportPathTextBox.Visible = false;
					_exportDestinationPathRadioButton.Text = _config.Name2;
				}
			}
		}

		#endregion Public attributes
		#region Dialog event handlers
        /// <summary>
        /// Fills the read-only fields from the values set before showing: the title with the
        /// product name, the time range, the source names and the default path. It then applies the
        /// initial enabled state.
        /// </summary>
        private void ExportForm_Load(object sender, System.EventArgs e)
        {
			// set the form title
            this.Text = string.Format(ExportPanelControlResources.ExportDatabaseFormTitle, _productName);

            // Formats the time as long date plus long time in the current culture, joined by a
            // space.
            _startTimeLabel.Text = _startDateTime.ToLongDateString() + " " + _startDateTime.ToLongTimeString();
            _endTimeLabel.Text = _endDateTime.ToLongDateString() + " " + _endDateTime.ToLongTimeString();
            string displayName;

            // Builds a comma-separated list of names. For example, three items A, B and C give "A,
            // B, C", because only the first name is written without a leading separator.
            foreach (ViewItemBase s in _sourcesArray)
            {
                displayName = s.DisplayName;
                if (s is CameraContentType.CameraViewItem)
                {
                    // Camera items use LastKnownCameraDisplayName instead of DisplayName.
                    displayName = ((CameraContentType.CameraViewItem)s).LastKnownCameraDisplayName;
                }

                if (_sourcesTextBox.Text == "")
                {
                    _sourcesTextBox.Text = displayName;
                }
                else
                {
                    _sourcesTextBox.Text += ", " + displayName;
                }
            }
			
			_exportPathTextBox.Text = _defaultExportPath;

            UpdateControlsEnabledStatus();
        }

        /// <summary>
        /// Only acts while an export is running. Plugins hear DatabaseExportCancelled before the
        /// client is cancelled, and Completed(Canceled) after, with the progress timer stopped
        /// first so no Tick polls a cancelled client.
        /// </summary>
        private void ExportDatabaseForm_Closing(object sender, CancelEventArgs e)
        {
			// Stop and cancel export if in progress.  
            if (_exportInProgress)
            {
                // notify all database export listening plugins about it
                foreach (IDatabaseExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IDatabaseExportListenerPlugin), false))
                {
                    plugin.DatabaseExportCancelled(_startDateTime, _endDateTime, _sourcesArray, _exportDestination);
                }

                _updateExportProgressTimer.Stop();
                _dbExportClient.Cancel();
                // Clearing the client makes the login-token handler return early if it fires after
                // cancellation.
                _dbExportClient = null;

                foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
                {
                    plugin.Completed(this, ExportCompleteStatus.Canceled, "");
                }
			}
		}

		/// <summary>
		/// One-shot: the timer stops itself first, so Tick fires only once per Start.
		/// </summary>
		private void _autoCloseTime_Tick(object sender, EventArgs e)
		{
			_autoCloseTimer.Stop();
			
			// The checkbox is read again here, so unchecking it during the two-second wait keeps
			// the form open and re-enables the controls instead.
			if( _autoCloseCheckBox.Checked )
			{
				Close();
				return;
			}
            UpdateControlsEnabledStatus();
		}
		
		//
		// Closing the dialog; an export in progress is cancelled when the dialog closes.
		private void _closeButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Starts an export, in this order: build the device XML, build the camera-to-microphone
		/// relations, choose viewer folders, create the destination folder, validate the password,
		/// notify plugins, then start the client. Any early return leaves _exportInProgress false.
		/// </summary>
		private void _exportButton_Click(object sender, EventArgs e)
        {
			Dictionary <Camera,CameraXML> cameraExportDictionary = new Dictionary <Camera,CameraXML> ();
			Dictionary <Microphone,AudioXML> microphoneExportDictionary = new Dictionary <Microphone,AudioXML> ();
			
			List <VideoOS.DBExporterClient.Device> deviceList;
			
			// list of cameras and microphones relations
			// it is used to export in database which microphone is related to which camera
			Hashtable relationList = new Hashtable ();
			
            // A running export makes repeated clicks, including the AcceptButton Enter key, do
            // nothing.
            if (_exportInProgress)
                return;
			
			cameraExportDictionary = CreateCameraExportDictionary ();
			if ( _includeAudioCheckBox. Checked ) 
			{
				// Without audio the microphone dictionary stays empty, so the device list contains
				// cameras only.
				microphoneExportDictionary = CreateMicrophoneExportDictionary (cameraExportDictionary);
			}
			
			deviceList = CreateDeviceExportList (cameraExportDictionary, microphoneExportDictionary);
			
			// lets check if there is anything with audio in our export
			if ( _includeAudioCheckBox. Checked ) 
			{
				// for each camera, check if there are microphones
				foreach ( Camera camera in cameraExportDictionary.Keys ) 
				{
					foreach ( VideoOS.Shared.ServerAPI.Device dev in camera.RelatedDevices ) 
					{
						
						// if there is found relation between camera and microphone, add it to the relation list
						if ( dev is VideoOS.Shared.ServerAPI.Microphone ) 
						{
							// Maps each camera's CameraXML to the AudioXML of each related
							// microphone. The export client receives this table alongside the
							// device array so the exported database records which audio belongs to
							// which camera.
							relationList.Add ( cameraExportDictionary [camera], microphoneExportDictionary [(VideoOS.Shared.ServerAPI.Microphone)dev]);
						}
					}
				}
			}
			
            // Now, start the export
			
			string[] viewerpaths = new string[0];
			
            if (_includeViewerCheckBox.Checked)
            {
                // Viewer language files come from a folder named after the selected UI language.
                // If that folder is missing, the en-US folder is used.
                string viewerpathLangDir = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"DBExportViewerFiles\Language\" + LanguageControl.SelectedLanguage.Name);
                if (!Directory.Exists(viewerpathLangDir))
                    viewerpathLangDir = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"DBExportViewerFiles\Language\en-US");

				// Two source folders are passed to the export client: the shared viewer program
				// files and one language folder. When the viewer is not included, an empty array
				// is passed.
				viewerpaths = new string[] {
                    Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"DBExportViewerFiles\Program"),
                    viewerpathLangDir};
            }            

            // Try making the export destination path
            try
            {
                // export destination path

                string destination;
                // Each radio button reads from the configuration when it has values for that
                // destination. Otherwise the first falls back to the user's desktop folder and the
                // second to the typed path.
                if (_exportDestinationDesktopRadioButton.Checked)
                {
                    if (_config.HasValuesForExport1)
                        destination = _config.Destination1;
                    else
                        destination = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                }
                else
                {
                    if (_config.HasValuesForExport2)
                        destination = _config.Destination2;
                    else
                        destination = _exportPathTextBox.Text;
                }
				
				string cameraName = "";
				if( _sourcesArray != null )
				{
					// The camera name given to AppendExportFolder is empty for no sources, the
					// source text for exactly one source (the single display name from Load), and
					// "CurrentView" for two or more.
					switch( _sourcesArray.Length )
					{
						case 0: cameraName = "";            break;
						case 1: cameraName = _sourcesTextBox.Text; break;
						default:cameraName = "CurrentView"; break;
					}
				}

				_exportDestination = _config.AppendExportFolder(destination, _startDateTime, _endDateTime, cameraName);
					
                // CreateDirectory does nothing if the folder already exists. It runs before the
                // password checks, so a rejected password still leaves the folder in place.
                Directory.CreateDirectory(_exportDestination);
            }
            catch (Exception)
            {
                // Any failure while choosing or creating the destination, including
                // AppendExportFolder throwing, shows one message. No plugin is notified.
                MessageBox.Show(ExportPanelControlResources.DatabaseExportErrorCreateDestinationFolderFailed, ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The password stays empty when encryption is off, and StartExport then also receives
            // false for encryption.
            string password = "";
			if( _enableEncryptionCheckBox.Checked )
			{
				// The length must be 8 to 50 characters inclusive: 7 is rejected, while 8 and 50
				// are accepted. The same bounds are formatted into the warning text.
				if( _passwordTextBox.Text.Length < 8 || _passwordTextBox.Text.Length > 50 )
				{
					string errorString = string.Format(ExportPanelControlResources.DatabaseExportErrorInvalidPasswordLength, 8, 50);
					MessageBox.Show(errorString, ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				
				// Both boxes must match exactly; the comparison is case-sensitive ordinal string
				// equality.
				if( _passwordTextBox.Text != _passwordRepeatTextBox.Text )
				{
					MessageBox.Show(ExportPanelControlResources.DatabaseExportErrorInvalidPasswordRepeat, ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				password = _passwordTextBox.Text;
			}
			
            // notify all database export listening plugins about it
            foreach (IDatabaseExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IDatabaseExportListenerPlugin), false))
            {
                // DatabaseExportStarting is sent before the IExportListenerPlugin veto below, so
                // these plugins are told about a start even if another plugin then blocks it.
                plugin.DatabaseExportStarting(_startDateTime, _endDateTime, _sourcesArray, _exportDestination);
            }

            bool canStart = true;
            // execute all IExportListenerPlugin plugins
            foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
            {
                // &= does not short-circuit, so every plugin's Starting is called even after one
                // has returned false. The export starts only if all of them return true.
                canStart &= plugin.Starting(this);
            }

            if (canStart)
            {
                _dbExportClient = new DBExportClient();
                _dbExportClient.StartExport(_startDateTime, _endDateTime, viewerpaths, _exportDestination, 
                    _enableCompresionCheckBox.Checked, _enableEncryptionCheckBox.Checked, password, deviceList.ToArray (), relationList);
			    
                // The XML built above embeds the current login token. This subscription lets the
                // running export receive rebuilt XML when the token changes. It is removed by the
                // progress Tick once the export ends.
                _controllerManager.ServerCommandController.LoginTokenChangedEvent += new EventHandler<EventArgs>(ServerCommandController_LoginTokenChangedEvent);
			
			    // initialize export progress availability
			    _updateExportProgressTimer.Start();
			    // Set after the timer starts. Both run on the UI thread, so no Tick can observe
			    // the timer running with the flag still false.
			    _exportInProgress = true;
			
			    // initialize export progress bar
			    _exportProgressUltraProgressBar.TextVisible = true;
			    _exportProgressUltraProgressBar.Value = 0;
            }
            else
            {
                MessageBox.Show(ExportPanelControlResources.ExportErrorMessageBoxTitle,
                    ExportPanelControlResources.ExportErrorMessageBoxTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Runs on both the started and the vetoed path, so the controls are disabled only when
            // an export actually began.
            UpdateControlsEnabledStatus();
        }

		/// <summary>
		/// Resolves each camera view item to a server Camera by its CameraId. Non-camera items,
		/// unknown IDs (GetCamera returning null) and repeated cameras are skipped, so each camera
		/// appears once. Each entry carries the login user name and password, the recorder's XML
		/// encoding and configuration XML built with the current login token.
		/// </summary>
		private Dictionary <Camera,CameraXML> CreateCameraExportDictionary () 
		{
			Dictionary <Camera,CameraXML> cameraExportDictionary = new Dictionary <Camera,CameraXML> ();
			Camera camera;
			
			XmlDocument cameraConfigurationXml;

			foreach ( ViewItemBase sitem in _sourcesArray ) 
			{
				if ( sitem is CameraContentType.CameraViewItem ) 
				{
					camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera ( ((CameraContentType.CameraViewItem)sitem).CameraId);
				
					if ( camera != null && !cameraExportDictionary.ContainsKey (camera) ) 
					{
						cameraConfigurationXml = _controllerManager.ApplicationController.SystemInformation.BuildCameraConfigurationXml (camera, _controllerManager.ServerCommandController.LoginToken);
						CameraXML cameraXML = new CameraXML (
							camera.DeviceId.ToString (),
							_controllerManager.ApplicationController.SystemInformation.LoginSettings.UserName, 
							_controllerManager.ApplicationController.SystemInformation.LoginSettings.Password,
							camera.Recorder.XmlEncoding,
							cameraConfigurationXml.OuterXml );
	
						cameraExportDictionary.Add (camera, cameraXML);
					}
				}
			}

			
			return cameraExportDictionary;
		}
		
		
		/// <summary>
		/// Collects the microphones related to the exported cameras. A microphone shared by two
		/// cameras is built only once, because the ContainsKey check keys on the Microphone object.
		/// </summary>
		private Dictionary <Microphone,AudioXML> CreateMicrophoneExportDictionary (Dictionary <Camera,CameraXML> cameraExportDictionary) 
		{
			Dictionary <Microphone,AudioXML> microphoneExportDictionary = new Dictionary <Microphone,AudioXML> ();
			
			XmlDocument microphoneConfigurationXml;
			
			foreach ( Camera camera in cameraExportDictionary.Keys ) 
			{
				foreach ( VideoOS.Shared.ServerAPI.Device dev in camera.RelatedDevices ) 
				{
					if ( dev is VideoOS.Shared.ServerAPI.Microphone ) 
					{
						if (!microphoneExportDictionary.ContainsKey((VideoOS.Shared.ServerAPI.Microphone)dev))
						{
							microphoneConfigurationXml = _controllerManager.ApplicationController.SystemInformation.BuildMicrophoneConfigurationXml ((VideoOS.Shared.ServerAPI.Microphone)dev, _controllerManager.ServerCommandController.LoginToken);
							AudioXML audioXml = new AudioXML (dev.DeviceId.ToString (),
									_controllerManager.ApplicationController.SystemInformation.LoginSettings.UserName, 
									_controllerManager.ApplicationController.SystemInformation.LoginSettings.Password,
									dev.Recorder.XmlEncoding,
									microphoneConfigurationXml.OuterXml);
		
							microphoneExportDictionary.Add ((VideoOS.Shared.ServerAPI.Microphone)dev, audioXml);
						}
					}
				}
			}

			return microphoneExportDictionary;
		}
		
		/// <summary>
		/// Flattens both dictionaries into one list, cameras first and then microphones, each in
		/// its dictionary's enumeration order.
		/// </summary>
		private List<VideoOS.DBExporterClient.Device> CreateDeviceExportList (Dictionary <Camera,CameraXML> cameraExportDictionary, Dictionary <Microphone,AudioXML> microphoneExportDictionary) 
		{
			List <VideoOS.DBExporterClient.Device> deviceExportList = new List<VideoOS.DBExporterClient.Device>();
			
			foreach ( CameraXML camera in cameraExportDictionary.Values ) 
			{
				deviceExportList.Add ((VideoOS.DBExporterClient.Device)camera);
			}
			
			foreach ( AudioXML audio in microphoneExportDictionary.Values ) 
			{
				deviceExportList.Add((VideoOS.DBExporterClient.Device)audio);
			}
			
			return deviceExportList;
		}
	
		// This is a handler for the event why the user token has changed, so the XMl containing information about cameras is recreated
		// and the export is updated with that information
		private void ServerCommandController_LoginTokenChangedEvent(object sender, EventArgs e)
		{
			Dictionary <Camera,CameraXML> cameraExportDictionary = new Dictionary <Camera,CameraXML> ();
			Dictionary <Microphone,AudioXML> microphoneExportDictionary = new Dictionary <Microphone,AudioXML> ();
            if (_exportInProgress == false)
				return;
			
			if( _dbExportClient == null )
				return;
			
			cameraExportDictionary = CreateCameraExportDictionary ();
			if ( _includeAudioCheckBox.Checked ) 
			{
				microphoneExportDictionary = CreateMicrophoneExportDictionary(cameraExportDictionary);
			}

			List <VideoOS.DBExporterClient.Device> deviceList = CreateDeviceExportList (cameraExportDictionary, microphoneExportDictionary);
			
			_dbExportClient.Update(deviceList.ToArray ());
		}

		//
		// Periodically retrieve database export progress.
        private void _updateExportProgressTimer_Tick(object sender, System.EventArgs e)
		{
			int progress = _dbExportClient.QueryProgress();

			Trace.WriteLine("Database Export Progress: " + Convert.ToString(progress));

			// 100% progress indicates that the export completed successfully.
			if( progress == 100 )
			{
				// Stopped first so that a later Tick cannot query the client again while plugins
				// run.
				_updateExportProgressTimer.Stop();
                // notify all database export listening plugins about it
                foreach (IDatabaseExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IDatabaseExportListenerPlugin), false))
                {
                    plugin.DatabaseExportComplete(_startDateTime, _endDateTime, _sourcesArray, _exportDestination);
                }
                foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
                {
                    // IExportListenerPlugin plugins get a final Progress(100) before
                    // Completed(Succeeded), even if they never saw an intermediate 100 value.
                    plugin.Progress(this, 100);
                    plugin.Completed(this, ExportCompleteStatus.Succeeded, "");
                }
                _exportProgressUltraProgressBar.Value = 100;
                _exportInProgress = false;

				// With auto-close checked, the controls stay disabled until the auto-close Tick
				// either closes the form or re-enables them.
				if( _autoCloseCheckBox.Checked )
				{
					_autoCloseTimer.Start();
				}
				else
				{
                    UpdateControlsEnabledStatus();
				}
			}
			else if( progress < 0 )
			{
				// The error code and description are written to the trace output before the
				// client's error code is mapped to a user message below.
				Trace.WriteLine("Database export error code: " + Convert.ToString(_dbExportClient.GetErrorCode()));
				Trace.WriteLine("Database export error description: " + Convert.ToString(_dbExportClient.GetErrorDescription()));

				_exportInProgress = false;

				_updateExportProgressTimer.Stop();
				
				// The bar is reset and its text hidden, so the form looks as it did before the
				// export started.
				_exportProgressUltraProgressBar.Value = 0;
				_exportProgressUltraProgressBar.TextVisible = false;
                // notify all database export listening plugins about it
                foreach (IDatabaseExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IDatabaseExportListenerPlugin), false))
                {
                    plugin.DatabaseExportFailed(_startDateTime, _endDateTime, _sourcesArray, _exportDestination);
                }

				string errorString;
				
				// Return a more meaningfull error message.
				ErrorCode errorCode = _dbExportClient.GetErrorCode();
				// Maps the client's error code to a localized message. The thumbnail, camera-XML
				// and audio-XML write failures share one configuration-files message, and any
				// unlisted code gets the unknown-error text.
				switch( errorCode )
				{
				case ErrorCode.CopyViewerFilesFailed:	errorString = ExportPanelControlResources.DatabaseExportErrorCopyViewerFilesFailed;			break;
				case ErrorCode.ServerConnectFailed:		errorString = ExportPanelControlResources.DatabaseExportErrorServerConnectFailed;				break;
				case ErrorCode.ServerMadiaDataFailed:	errorString = ExportPanelControlResources.DatabaseExportErrorServerMadiaDataFailed;				break;
				case ErrorCode.OutpuDatabaseFailed:		errorString = ExportPanelControlResources.DatabaseExportErrorOutpuDatabaseFailed;				break;
				case ErrorCode.ImageAddToDatabaseFailed:errorString = ExportPanelControlResources.DatabaseExportErrorImageAddToDatabaseFailed;			break;
				case ErrorCode.IpixParametersFailed:	errorString = ExportPanelControlResources.DatabaseExportErrorIpixParametersFailed;				break;
				case ErrorCode.ZipEncryptFailed:		errorString = ExportPanelControlResources.DatabaseExportErrorZipEncryptFailed;					break;
				case ErrorCode.ThumbnailFileWriteFailed:case ErrorCode.CameraXmlWriteFailed: case ErrorCode.AudioXmlWriteFailed:
														errorString = ExportPanelControlResources.DatabaseExportErrorConfigurationFilesFailed;			break;
				case ErrorCode.UnspecifiedError:		errorString = ExportPanelControlResources.DatabaseExportErrorUnspecifiedError;					break;
				default:								errorString = ExportPanelControlResources.DatabaseExportErrorUnknownError;						break;
				}
                foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
                {
                    plugin.Completed(this, ExportCompleteStatus.Failed, errorString);
                }

				MessageBox.Show(errorString, ExportPanelControlResources.ExportErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				UpdateControlsEnabledStatus();
			}
			else
			{	
				// Intermediate values (0 to 99) go straight to the bar and to each
				// IExportListenerPlugin's Progress.
				_exportProgressUltraProgressBar.Value = progress;
                // notify all export listening plugins about it
                foreach (IExportListenerPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExportListenerPlugin), false))
                {
                    plugin.Progress(this, progress);
                }
			}
			
			// Unsubscribes once the export has ended either way. A new delegate for the same
			// method and target compares equal, so -= removes the subscription added at start.
			if( _exportInProgress == false )
				_controllerManager.ServerCommandController.LoginTokenChangedEvent -= new EventHandler<EventArgs>(ServerCommandController_LoginTokenChangedEvent);			
		}

		private void _exportDestinationPathRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateControlsEnabledStatus();
		}

		private void _enableEncryptionCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateControlsEnabledStatus();
		}

        private void ExportDatabaseForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Shows a fixed online help topic in the selected UI language. Handled is set so the
            // default help processing does not also run.
            OnlineHelp.ShowHelp(203, this, LanguageControl.SelectedLanguage.Name);
            hlpevent.Handled = true;
        }
		#endregion Dialog event handlers
		#region Dialog control methods
		
		/// <summary>
		/// Recomputes every control's enabled state from _exportInProgress and the current options;
		/// it is called after any change that affects them. During an export only Close and
		/// auto-close stay usable. When idle, the destination buttons and Export follow the
		/// configuration's validity flags, the password boxes follow the encryption checkbox, and
		/// the path box follows the second destination button.
		/// </summary>
		protected void UpdateControlsEnabledStatus()
		{
			if( _exportInProgress )
			{
				_includeAudioCheckBox.Enabled = false;
				_enableCompresionCheckBox.Enabled = false;
				_enableEncryptionCheckBox.Enabled = false;
				_passwordTextBox.Enabled = false;
				_passwordRepeatTextBox.Enabled = false;
				_exportDestinationDesktopRadioButton.Enabled = false;
				_exportDestinationPathRadioButton.Enabled = false;
				_exportPathTextBox.Enabled = false;
				_includeViewerCheckBox.Enabled = false;
				_exportButton.Enabled = false;
				_autoCloseCheckBox.Enabled = true;
				_closeButton.Enabled = true;
			}
			else
			{
				_includeAudioCheckBox.Enabled = true;
				_enableCompresionCheckBox.Enabled = true;
				_enableEncryptionCheckBox.Enabled = true;

				_exportDestinationDesktopRadioButton.Enabled = _config.IsDestination1Valid;
				_exportDestinationPathRadioButton.Enabled = _config.IsDestination2Valid;
				_includeViewerCheckBox.Enabled = true;
				_exportButton.Enabled = _config.IsValid;
				
				_autoCloseCheckBox.Enabled = true;
				_closeButton.Enabled = true;
				
				if( _enableEncryptionCheckBox.Checked )
				{
					_passwordTextBox.Enabled = true;
					_passwordRepeatTextBox.Enabled = true;
				}
				else
				{
					_passwordTextBox.Enabled = false;
					_passwordRepeatTextBox.Enabled = false;
				}
				
				if( _exportDestinationPathRadioButton.Checked == true )
				{
					_exportPathTextBox.Enabled = true;
				}
				else
				{
					_exportPathTextBox.Enabled = false;
				}
			}
		}

		#endregion Dialog control methods
		#region Utilities
        /// <summary>
        /// Appends suffix unless the filename already ends in it, ignoring case. The suffix must
        /// include its dot because the compared part starts at the last dot: ("clip.AVI", ".avi")
        /// returns "clip.AVI", ("clip", ".avi") returns "clip.avi", and ("clip.mov", ".avi")
        /// returns "clip.mov.avi".
        /// </summary>
        protected string EnsureSuffix(string filename, string suffix)
        {
            suffix = suffix.ToLower();
            int dotpos = filename.LastIndexOf('.');
            if (dotpos >= 0)
            {
                string thisSuffix = filename.Substring(dotpos).ToLower();
                if (thisSuffix == suffix)
                    return filename;
            }
            return filename + suffix;
        }
		#endregion Utilities

        #region IExportInformation Members

        /// <summary>
        /// The IExportInformation members expose the form's range, items and destination to
        /// plugins, which receive this form in Starting, Progress and Completed.
        /// </summary>
        public DateTime Begin
        {
            get
            {
                return _startDateTime;
            }
        }

        public DateTime End
        {
            get
            {
                return _endDateTime;
            }
        }

        public ViewItemBase[] Items
        {
            get
            {
                return _sourcesArray;
            }
        }

        public string Destination
        {
            get
            {
                // Null until an export attempt has created its folder. It keeps the last value
                // after the export finishes.
                return _exportDestination;
            }
        }
        void IExportInformation.Close()
        {
            // Closing this way raises the Closing handler, so a plugin closing the form during an
            // export also cancels it.
            this.Close();
        }

        #endregion
    }
}
