/*
 * Tab plugin that shows and edits one recorder's name and description, and shows its host name,
 * local and public web server addresses and time zone. AcceptControls picks the recorder from the
 * tree selection. Activate fills the fields through RefreshData and subscribes to recorder switch
 * events, and Deactivate unsubscribes. RefreshData reads addresses from the repository's
 * RecordingServer, or from the recorder's ActiveService when that lookup fails. User edits to name
 * or description go through control_ValueChanged into ValidateAndSave, which writes them back to
 * the recorder. The _loading flag keeps programmatic fills from being saved.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using VideoOS.Management.VmoClient;
using VideoOS.Administration.Client;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using Keys = System.Windows.Forms.Keys;
using Device = VideoOS.Common.Integration.Configuration.Device;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Description of UserControlRecorderInfo.
	/// </summary>
	public class UserControlRecorderInfo : TabPluginUserControlRecorder
	{
		/// <summary>
		/// Set only when exactly one recorder is selected; while it is null, RefreshData blanks and
		/// disables every field.
		/// </summary>
		Recorder _recorder;
		/// <summary>
		/// True while fields are filled from code, so the TextChanged handler neither saves nor
		/// marks the plugin dirty.
		/// </summary>
		private bool _loading;

		const string id = "RecorderInfo";

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox grpDeviceInfo;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.TextBox txtTimeZoneName;
		private System.Windows.Forms.Label ultraLabel3;
		private System.Windows.Forms.TextBox txtLocalWebServerAddress;
		private System.Windows.Forms.Label ultraLabel2;
		private System.Windows.Forms.TextBox txtHostName;
		private System.Windows.Forms.Label ultraLabel1;
		private System.Windows.Forms.TextBox recorderIdTxt;
		private System.Windows.Forms.TextBox txtPublicWebServerAddress;
		private System.Windows.Forms.Label ultraLabel4;
		private System.Windows.Forms.PictureBox picPublicAddress;
		private System.Windows.Forms.PictureBox picLocalAddress;
		private System.Windows.Forms.TableLayoutPanel publicPanel;
		private System.Windows.Forms.TableLayoutPanel tableLocalWebServer;
		private System.Windows.Forms.Panel plLocalWebServer;
		private System.Windows.Forms.Panel plWebServer;
		private System.Windows.Forms.ToolTip toolTip;
		
		/// <summary>
		/// The plugin identifier
		/// </summary>
		public override string ID
		{
			get { return id; }
		}
		
		/// <summary>
		/// Default constructor
		/// </summary>
		public UserControlRecorderInfo()
		{
			InitializeComponent();
		}


		/// <summary>
		/// The switch event may arrive off the UI thread, so Invoke runs the refresh on the
		/// control's thread, and only while the tab is visible.
		/// </summary>
		private void OnSwitchRecorderEvent(object source, Guid recorderId)
		{
			EventHandler refeshChangeRecorder = delegate(object a, EventArgs c)
			{
				if (Visible)
				{
					RefreshData();
				}
			};
			Invoke(refeshChangeRecorder);
		}
		
		/// <summary>
		/// Called when the TabControl determines which controls it can handle
		/// </summary>
		/// <param name="devices">The devices selected in the OemTree</param>
		/// <param name="hardware">The hardware selected in the OemTree</param>
		/// <param name="recorders">The recorders selected in the OemTree</param>
		/// <param name="deviceGroups">The device groups selected in the OemTree</param>
		/// <returns>True if no devices, hardware or device groups are selected</returns>
		public override bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups)
		{
			// Reset first so a recorder from an earlier selection is not kept when the new one
			// does not yield exactly one.
			_recorder = null;
			// Any selected device, hardware or group rejects the tab. Two selected recorders with
			// nothing else return true, but _recorder stays null, so the fields show empty.
			if (devices == null && hardware == null && deviceGroups == null)
			{
				if (recorders != null)
				{
					if (recorders.Length == 1)
					{
						_recorder = recorders[0];
					}
					return true;
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Called when the plugin is initially loaded
		/// </summary>
		/// <param name="app">A reference to the Application class, allowing access to services</param>
		/// <param name="configurationManager">A reference to the ConfigurationManager, allowing access to the configuration</param>
		/// <param name="masterImageList">The master ImageList used when only consisting of 16 * 16 ImageList of static type</param>
		public override void Init(App app, ConfigurationManager configurationManager, ImageList masterImageList)
		{
			base.Init(app, configurationManager, masterImageList);
			// Both lock icons use image 163 of the application image list; RefreshData decides
			// whether each one is visible.
			picLocalAddress.Image = App.ImageList.Images[163];
			picPublicAddress.Image = App.ImageList.Images[163];
		}
		
		/// <summary>
		/// Called when the plugin should activate
		/// </summary>
		public override void Activate()
		{
			_loading = true;
			RefreshData();

			if (_recorder != null)
			{
				// The switch subscription needs a recorder and the STATUS_API permission. Holding
				// Control while the tab activates also shows the recorder ID in upper case.
				if (App.HasApplicationPermission("STATUS_API"))
				{
					App.RecorderSwitchDetector.RecorderSwitchEvent += new RecorderSwitchDetector.RecorderSwitchEventHandler(OnSwitchRecorderEvent);
					if (ModifierKeys == Keys.Control)
					{
						recorderIdTxt.Visible = true;
						recorderIdTxt.Text = "ID = " + _recorder.ID.ToString().ToUpperInvariant();
					}
				}
			}

			_loading = false;
		}
		

		/// <summary>
		/// Called when the plugin should deactivate
		/// </summary>
		public override void Deactivate()
		{
			// The unsubscribe and the hiding of the ID box happen only when a recorder is set and
			// the detector reports a handler.
			if (_recorder != null && App.RecorderSwitchDetector != null &&
				App.RecorderSwitchDetector.HasRecorderSwitchEventHandler())
			{
				App.RecorderSwitchDetector.RecorderSwitchEvent -= OnSwitchRecorderEvent;
				recorderIdTxt.Visible = false;
			}
		}
		
		/// <summary>
		/// Called when the user changes tab or the selected item in the Oemtree has changed, and the content should save any pending changes
		/// </summary>
		/// <returns>False if it is not possible to move off this plugin</returns>
		public override bool ValidateAndSave()
		{
			if (_recorder != null)
			{
				// An empty or whitespace-only name leaves the old name in place, while the
				// description may be cleared. The method always returns true, so leaving the tab
				// is never blocked.
				if (_recorder.Name != txtName.Text.Trim() && txtName.Text.Trim().Length > 0)
				{
					_recorder.Name =  txtName.Text.Trim();
				}
				if (_recorder.Description != txtDescription.Text.Trim())
				{
					_recorder.Description =  txtDescription.Text.Trim();
				}
			}
			return true;
		}
		
		/// <summary>
		/// Called when the plugin should refresh its view of the data
		/// </summary>
		public override void RefreshData()
		{
			_loading = true;
			try
			{
				if (_recorder != null)
				{
					txtName.Enabled = true;
					txtName.Text = _recorder.Name;
					txtDescription.Enabled = true;
					txtDescription.Text = _recorder.Description;

					bool needLogon = true;
					try
					{
						// Any VmoException, or a null result, leaves needLogon true, so the values
						// come from ActiveService below.
						RecordingServer recordingServer = App.VmoClient.Repositories.GetObjectById<RecordingServer>(_recorder.ID);
						if (recordingServer != null)
						{
							txtHostName.Text = recordingServer.HostName;
							txtLocalWebServerAddress.Text = recordingServer.WebserverUri.AbsoluteUri;
							txtPublicWebServerAddress.Text = recordingServer.WebserverUriConfiguration?.AbsoluteUri ?? string.Empty;

							var usesHttps = recordingServer.WebserverUri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase);
							picLocalAddress.Visible = usesHttps;
							var tooltipText = usesHttps ? Properties.AddInResources.TooltipEncrypted : Properties.AddInResources.TooltipNotEncrypted;
							toolTip.SetToolTip(txtLocalWebServerAddress, tooltipText);
							toolTip.SetToolTip(picLocalAddress, tooltipText);
							toolTip.SetToolTip(picPublicAddress, tooltipText);
							if (recordingServer.WebserverUriConfiguration == null)
							{
								picPublicAddress.Visible = false;
								toolTip.SetToolTip(txtPublicWebServerAddress, string.Empty);
							}
							else
							{
								picPublicAddress.Visible = usesHttps;
								toolTip.SetToolTip(txtPublicWebServerAddress, tooltipText);
							}
							needLogon = false;
						}
					}
					catch (VmoException)
					{
					}
					// The fallback judges encryption by CertificateConfigured rather than by URI
					// scheme. It shows the public icon only when a public address text exists and
					// a certificate is configured.
					if (needLogon)
					{
						txtHostName.Text = _recorder.ActiveService.HostName;
						txtLocalWebServerAddress.Text = _recorder.ActiveService.WebServerUri.AbsoluteUri;
						txtPublicWebServerAddress.Text = _recorder.ActiveService.WebServerUriConfigurationText;

						var tooltipText = _recorder.ActiveService.CertificateConfigured ? Properties.AddInResources.TooltipEncrypted : Properties.AddInResources.TooltipNotEncrypted;
						picLocalAddress.Visible = _recorder.ActiveService.CertificateConfigured;
						toolTip.SetToolTip(txtLocalWebServerAddress, tooltipText);
						toolTip.SetToolTip(picLocalAddress, tooltipText);
						picPublicAddress.Visible = !string.IsNullOrEmpty(_recorder.ActiveService.WebServerUriConfigurationText) && _recorder.ActiveService.CertificateConfigured;
						toolTip.SetToolTip(txtPublicWebServerAddress, string.IsNullOrEmpty(_recorder.ActiveService.WebServerUriConfigurationText) ? string.Empty : tooltipText);
						toolTip.SetToolTip(picPublicAddress, tooltipText);
					}

					string timeZoneName = string.Empty;
					try
					{
						// A null time zone, an ID the system does not know, or an invalid zone all
						// display the UnknownTimezone text.
						if (_recorder.ActiveService.TimeZoneName != null)
						{
							timeZoneName = TimeZoneInfo.FindSystemTimeZoneById(_recorder.ActiveService.TimeZoneName).DisplayName;
						}
						else
						{
							timeZoneName = Properties.AddInResources.UnknownTimezone;
						}
					}
					catch (System.TimeZoneNotFoundException)
					{
						timeZoneName = Properties.AddInResources.UnknownTimezone;
					}
					catch (System.InvalidTimeZoneException)
					{
						timeZoneName = Properties.AddInResources.UnknownTimezone;
					}
					txtTimeZoneName.Text = timeZoneName;
				}
				else
				{
					// No single recorder is selected: disable the editable fields and clear every
					// value, icon and tooltip.
					txtName.Enabled = false;
					txtName.Text = string.Empty;
					txtDescription.Enabled = false;
					txtDescription.Text = string.Empty;
					txtHostName.Text = string.Empty;
					txtLocalWebServerAddress.Text = string.Empty;
					txtPublicWebServerAddress.Text = string.Empty;
					txtTimeZoneName.Text = string.Empty;
					picLocalAddress.Visible = false;
					toolTip.SetToolTip(txtLocalWebServerAddress, string.Empty);
					toolTip.SetToolTip(picLocalAddress, string.Empty);
					picPublicAddress.Visible = false;
					toolTip.SetToolTip(txtPublicWebServerAddress, string.Empty);
					toolTip.SetToolTip(picPublicAddress, string.Empty);
				}
			}
			finally
			{
				// Reset in finally so a throw while filling, such as from ActiveService, cannot
				// leave edits unsaved for good.
				_loading = false;
			}
		}

		/// <summary>
		/// Only user edits save and mark the plugin dirty. NameChanged is raised for name and
		/// description changes even during loading, so RefreshData fills raise it too.
		/// </summary>
		private void control_ValueChanged(object sender, EventArgs e)
		{
			if (_loading == false)
			{
				ValidateAndSave();
				SetDirty();
			}
			if (sender == txtName || sender == txtDescription)
			{
				OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.NameChanged, _recorder));
			}
		}

		/// <summary>
		/// Name of help html file to show inside the help (tab plugins only)
		/// </summary>
		public override string HelpTopic
		{
			get { return "Recorder_Info"; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Only txtName and txtDescription are editable and wired to
		/// control_ValueChanged; the address, host, time zone and ID boxes are read-only and
		/// skipped by Tab.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlRecorderInfo));
			this.grpDeviceInfo = new System.Windows.Forms.GroupBox();
			this.plWebServer = new System.Windows.Forms.Panel();
			this.publicPanel = new System.Windows.Forms.TableLayoutPanel();
			this.picPublicAddress = new System.Windows.Forms.PictureBox();
			this.txtPublicWebServerAddress = new System.Windows.Forms.TextBox();
			this.plLocalWebServer = new System.Windows.Forms.Panel();
			this.tableLocalWebServer = new System.Windows.Forms.TableLayoutPanel();
			this.picLocalAddress = new System.Windows.Forms.PictureBox();
			this.txtLocalWebServerAddress = new System.Windows.Forms.TextBox();
			this.ultraLabel4 = new System.Windows.Forms.Label();
			this.recorderIdTxt = new System.Windows.Forms.TextBox();
			this.txtTimeZoneName = new System.Windows.Forms.TextBox();
			this.ultraLabel3 = new System.Windows.Forms.Label();
			this.ultraLabel2 = new System.Windows.Forms.Label();
			this.txtHostName = new System.Windows.Forms.TextBox();
			this.ultraLabel1 = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.grpDeviceInfo.SuspendLayout();
			this.plWebServer.SuspendLayout();
			this.publicPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picPublicAddress)).BeginInit();
			this.plLocalWebServer.SuspendLayout();
			this.tableLocalWebServer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picLocalAddress)).BeginInit();
			this.SuspendLayout();
			// 
			// grpDeviceInfo
			// 
			this.grpDeviceInfo.BackColor = System.Drawing.SystemColors.Control;
			this.grpDeviceInfo.Controls.Add(this.plWebServer);
			this.grpDeviceInfo.Controls.Add(this.plLocalWebServer);
			this.grpDeviceInfo.Controls.Add(this.ultraLabel4);
			this.grpDeviceInfo.Controls.Add(this.recorderIdTxt);
			this.grpDeviceInfo.Controls.Add(this.txtTimeZoneName);
			this.grpDeviceInfo.Controls.Add(this.ultraLabel3);
			this.grpDeviceInfo.Controls.Add(this.ultraLabel2);
			this.grpDeviceInfo.Controls.Add(this.txtHostName);
			this.grpDeviceInfo.Controls.Add(this.ultraLabel1);
			this.grpDeviceInfo.Controls.Add(this.txtDescription);
			this.grpDeviceInfo.Controls.Add(this.label2);
			this.grpDeviceInfo.Controls.Add(this.txtName);
			this.grpDeviceInfo.Controls.Add(this.label1);
			resources.ApplyResources(this.grpDeviceInfo, "grpDeviceInfo");
			this.grpDeviceInfo.Name = "grpDeviceInfo";
			this.grpDeviceInfo.TabStop = false;
			// 
			// plWebServer
			// 
			resources.ApplyResources(this.plWebServer, "plWebServer");
			this.plWebServer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.plWebServer.Controls.Add(this.publicPanel);
			this.plWebServer.Name = "plWebServer";
			// 
			// publicPanel
			// 
			resources.ApplyResources(this.publicPanel, "publicPanel");
			this.publicPanel.Controls.Add(this.picPublicAddress, 0, 0);
			this.publicPanel.Controls.Add(this.txtPublicWebServerAddress, 1, 0);
			this.publicPanel.Name = "publicPanel";
			// 
			// picPublicAddress
			// 
			resources.ApplyResources(this.picPublicAddress, "picPublicAddress");
			this.picPublicAddress.Name = "picPublicAddress";
			this.picPublicAddress.TabStop = false;
			// 
			// txtPublicWebServerAddress
			// 
			resources.ApplyResources(this.txtPublicWebServerAddress, "txtPublicWebServerAddress");
			this.txtPublicWebServerAddress.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtPublicWebServerAddress.Name = "txtPublicWebServerAddress";
			this.txtPublicWebServerAddress.ReadOnly = true;
			this.txtPublicWebServerAddress.TabStop = false;
			// 
			// plLocalWebServer
			// 
			resources.ApplyResources(this.plLocalWebServer, "plLocalWebServer");
			this.plLocalWebServer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.plLocalWebServer.Controls.Add(this.tableLocalWebServer);
			this.plLocalWebServer.Name = "plLocalWebServer";
			// 
			// tableLocalWebServer
			// 
			resources.ApplyResources(this.tableLocalWebServer, "tableLocalWebServer");
			this.tableLocalWebServer.Controls.Add(this.picLocalAddress, 0, 0);
			this.tableLocalWebServer.Controls.Add(this.txtLocalWebServerAddress, 1, 0);
			this.tableLocalWebServer.Name = "tableLocalWebServer";
			// 
			// picLocalAddress
			// 
			resources.ApplyResources(this.picLocalAddress, "picLocalAddress");
			this.picLocalAddress.Name = "picLocalAddress";
			this.picLocalAddress.TabStop = false;
			// 
			// txtLocalWebServerAddress
			// 
			resources.ApplyResources(this.txtLocalWebServerAddress, "txtLocalWebServerAddress");
			this.txtLocalWebServerAddress.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtLocalWebServerAddress.Name = "txtLocalWebServerAddress";
			this.txtLocalWebServerAddress.ReadOnly = true;
			this.txtLocalWebServerAddress.TabStop = false;
			// 
			// ultraLabel4
			// 
			resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
			this.ultraLabel4.Name = "ultraLabel4";
			// 
			// recorderIdTxt
			// 
			resources.ApplyResources(this.recorderIdTxt, "recorderIdTxt");
			this.recorderIdTxt.Name = "recorderIdTxt";
			this.recorderIdTxt.ReadOnly = true;
			this.recorderIdTxt.TabStop = false;
			// 
			// txtTimeZoneName
			// 
			resources.ApplyResources(this.txtTimeZoneName, "txtTimeZoneName");
			this.txtTimeZoneName.Name = "txtTimeZoneName";
			this.txtTimeZoneName.ReadOnly = true;
			this.txtTimeZoneName.TabStop = false;
			// 
			// ultraLabel3
			// 
			resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
			this.ultraLabel3.Name = "ultraLabel3";
			// 
			// ultraLabel2
			// 
			resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
			this.ultraLabel2.Name = "ultraLabel2";
			// 
			// txtHostName
			// 
			resources.ApplyResources(this.txtHostName, "txtHostName");
			this.txtHostName.Name = "txtHostName";
			this.txtHostName.ReadOnly = true;
			this.txtHostName.TabStop = false;
			// 
			// ultraLabel1
			// 
			resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
			this.ultraLabel1.Name = "ultraLabel1";
			// 
			// txtDescription
			// 
			resources.ApplyResources(this.txtDescription, "txtDescription");
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.TextChanged += new System.EventHandler(this.control_ValueChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// txtName
			// 
			resources.ApplyResources(this.txtName, "txtName");
			this.txtName.Name = "txtName";
			this.txtName.TextChanged += new System.EventHandler(this.control_ValueChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// UserControlRecorderInfo
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.grpDeviceInfo);
			this.Name = "UserControlRecorderInfo";
			this.grpDeviceInfo.ResumeLayout(false);
			this.grpDeviceInfo.PerformLayout();
			this.plWebServer.ResumeLayout(false);
			this.publicPanel.ResumeLayout(false);
			this.publicPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picPublicAddress)).EndInit();
			this.plLocalWebServer.ResumeLayout(false);
			this.tableLocalWebServer.ResumeLayout(false);
			this.tableLocalWebServer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picLocalAddress)).EndInit();
			this.ResumeLayout(false);
		}

	}
}
