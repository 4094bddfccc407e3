/*
 * Lets an administrator view and edit the settings of a single failover server in a tab of the
 * administration client. The host first calls AcceptControls to bind a FailoverServer, then Init,
 * and Activate each time the node is shown. Activate fills the controls through RefreshData while
 * the loading flag is set, so the TextChanged handlers fire without marking the tab dirty. Later
 * edits call SetDirty. ValidateAndSave then checks the name, UDP port and database path, copies
 * changed values onto FailoverServer, and enables or disables the server. ClearDirty resets
 * nameChanged so the name checks and the NameChanged notification are skipped until the name is
 * edited again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.VmoClient;
using System.Globalization;
using System.IO;
using Keys = System.Windows.Forms.Keys;

namespace VideoOS.Administration.AddIn.RecorderFailoverAddIn
{
    public class UserControlFailoverRecorderInfo : TabPluginUserControlFailover
    {
        /// <summary>
        /// Index into the application's shared image list. The same image is used for both web
        /// server address lock icons.
        /// </summary>
        private const int LockedImageIndex = 163;
        /// <summary>
        /// The {0} placeholder is filled with Path.GetInvalidFileNameChars at validation time. The
        /// path must start with a drive such as "C:", a backslash or a %VARIABLE%, followed by one
        /// or more backslash segments. For example, "C:\Data" matches, while "C:" alone fails
        /// because no segment follows.
        /// </summary>
        private const string DatabasePathValidationPattern = @"^([a-zA-Z]:|\\|%[a-zA-Z]+%)(\\[^{0}]*)+$";

        /// <summary>
        /// Flag if we currently are Loading data
        /// When loading data changes (SetDirty) from the controls are ignored
        /// </summary>
        private bool loading;
        /// <summary>
        /// Flag if the name of the FailoverServer have been changed
        /// </summary>
        private bool nameChanged;

        /// <summary>
        /// Owns the tooltip, and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private GroupBox grpRecorderFailover;
        private CheckBox ckbEnabled;
        /// <summary>
        /// Hidden read-only box that is shown only when Ctrl is held during Activate, and hidden
        /// again by Deactivate.
        /// </summary>
        private TextBox recorderIdTxt;
        private TextBox txtHostName;
        private Label lblHostName;
        private TextBox txtDescription;
        private Label lblDescription;
        private TextBox txtName;
        private Label lblName;
        private Label lblUdpPort;
        /// <summary>
        /// Its text must parse as a ushort, both while typing and in ValidateAndSave.
        /// </summary>
        private MaskedTextBox tbUdpPort;
        private TextBox tbDatabaseLocation;
        private Label label1;
        private TableLayoutPanel localWebServerPanel;
        /// <summary>
        /// Lock icon, visible only when the local web server URI uses https.
        /// </summary>
        private PictureBox picLocalAddress;
        private TextBox txtLocalWebServerAddress;
        private TableLayoutPanel publicWebServerPanel;
        private PictureBox picPublicAddress;
        private TextBox txtPublicWebServerAddress;
        private Label lblWebServerAddress;
        private Label lblLocalWebServer;
        private Panel plLocalWebServer;
        private Panel plPublicWebServer;
        private ToolTip toolTip;

        public UserControlFailoverRecorderInfo()
        {
            // FailoverServer is not known here; nothing is loaded until AcceptControls and
            // Activate run.
            InitializeComponent();
        }

        /// <summary>
        /// Called to find out if this UserControl can handle the selected FailoverServerGroup or FailoverServer
        /// An UserControl can only be defined to handle one type of Recorder (FailoverRecorder or FailoverGroup)
        /// If both FailoverServerGroup and FailoverServer are not null then the context for the UserControl must be a FailoverServerGroup
        /// </summary>
        /// <param name="failoverRecorder">The selected FailoverServer object.</param>
        /// <param name="failoverRecorderGroup">The selected FailoverServerGroup object.</param>
        /// <returns>True when UserControl can handle the content of the FailoverServerGroup or FailoverServer</returns>
        public override bool AcceptControls(FailoverServer failoverRecorder, FailoverServerGroup failoverRecorderGroup)
        {
            // A group context always wins. For example, (server, null) returns true, but (server,
            // group) returns false even though a server is given.
            if (failoverRecorder == null || failoverRecorderGroup != null)
                return false;

            // Stored as a side effect, so every later method works on this server.
            FailoverServer = failoverRecorder;
            return true;
        }

        /// <summary>
        /// This PlugIns is loaded.
        /// </summary>
        /// <param name="app">A reference to the VideoOS.Administration.Client.App object </param>
        /// <param name="configurationManager">A reference to the ConfigurationManager object </param>
        /// <param name="masterImageList">The master image list</param>
        public override void Init(App app, ConfigurationManager configurationManager, ImageList masterImageList)
        {
            base.Init(app, configurationManager, masterImageList);

            // Taken from StaticApp.App.ImageList, not from the masterImageList argument.
            // Visibility is decided later in RefreshData.
            picLocalAddress.Image = StaticApp.App.ImageList.Images[LockedImageIndex];
            picPublicAddress.Image = StaticApp.App.ImageList.Images[LockedImageIndex];
        }

        /// <summary>
        /// This property contains a help topic that should be displayed when the help
        /// button is pressed in the tab.
        /// </summary>
        public override string HelpTopic
        {
            get { return "FailoverRecorder_RecorderInfo"; }
        }

        /// <summary>
        /// Activate is called when the parent PlugIn Node is activated.
        /// </summary>
        public override void Activate()
        {
            // Assigning control values in RefreshData raises the TextChanged and CheckedChanged
            // handlers. The flag stops them from marking the tab dirty.
            loading = true;

            RefreshData();

            // Exact equality, so only Ctrl on its own reveals the ID box; Ctrl+Shift does not.
            if (ModifierKeys == Keys.Control)
            {
                ShowHiddenSupportControls();
            }
            loading = false;
        }

        private void ShowHiddenSupportControls()
        {
            recorderIdTxt.Visible = true;
            recorderIdTxt.Text = "Failover Recorder ID = " + FailoverServer.Id.ToString();
        }

        /// <summary>
        /// Deactivate is called when the parent FailoverServerGroup or FailoverServer Node is deactivated.
        /// </summary>
        public override void Deactivate()
        {
            recorderIdTxt.Visible = false;
        }

        /// <summary>
        /// Validate the entered data in the plug-in's user interface and save the changes to the server.
        /// This is used when user click OK in the options dialog.
        /// </summary>
        /// <returns>True if successful validated and saved - otherwise false.</returns>
        public override bool ValidateAndSave()
        {
            // Name checks run only after the user edited the name since the last ClearDirty.
            if (nameChanged)
            {
                // ensure that the entered name is valid
                string newFailoverServerName = txtName.Text.Trim();

                // Scans every server in every group, ignoring case and skipping this server by Id.
                // For example, "Failover1" collides with another server named "FAILOVER1".
                foreach (FailoverServerGroup group in StaticApp.App.VmoClient.ManagementServer.FailoverServerGroups)
                {
                    foreach (FailoverServer fr in group.FailoverServers)
                    {
                        if (string.Equals(fr.Name, newFailoverServerName, StringComparison.OrdinalIgnoreCase) && (fr.Id != FailoverServer.Id))
                        {
                            string message = string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxInvalidFailoverServerNameEqual, newFailoverServerName);
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, message, this);
                            txtName.Focus();
                            txtName.SelectAll();
                            return false;
                        }
                    }
                }

                // The length is measured after trimming: 256 characters pass and 257 fail.
                if (newFailoverServerName.Length > 256)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidFailoverServerNameToLong, this);
                    txtName.Focus();
                    txtName.SelectAll();
                    return false;
                }

                // A name of only spaces trims to empty and is rejected here.
                if (newFailoverServerName.Length == 0)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidFailoverServerNameToShort, this);
                    txtName.Focus();
                    return false;
                }

                // save the changed name
                FailoverServer.Name = newFailoverServerName;
            }

            // Properties assigned before a later check fails stay assigned on FailoverServer even
            // though false is returned.
            if (FailoverServer.Description != txtDescription.Text.Trim())
            {
                FailoverServer.Description = txtDescription.Text.Trim();
            }

            if (FailoverServer.HostName != txtHostName.Text.Trim())
            {
                FailoverServer.HostName = txtHostName.Text.Trim();
            }

            ushort newPort;
            // TryParse rejects empty text and values above 65535. For example, "70000" fails while
            // "0" is accepted.
            if (!ushort.TryParse(tbUdpPort.Text, out newPort))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidFailoverUdpPort, this);

                tbUdpPort.Focus();
                tbUdpPort.SelectAll();
                return false;
            }
            if (FailoverServer.UdpPort != newPort)
            {
                FailoverServer.UdpPort = newPort;
            }

            // ensure that the entered path is valid
            string databasePath = tbDatabaseLocation.Text.Trim();
            // The path is validated only when it differs, so an unchanged stored path is kept as
            // is.
            if (FailoverServer.DatabasePath != databasePath)
            {
                string pattern = string.Format(CultureInfo.InvariantCulture, DatabasePathValidationPattern,
                    string.Join(string.Empty, Path.GetInvalidFileNameChars()));
                if (!Regex.IsMatch(databasePath, pattern))
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidDatabasePath, this);
                    tbDatabaseLocation.Focus();
                    tbDatabaseLocation.SelectAll();
                    return false;
                }
                else
                {
                    FailoverServer.DatabasePath = databasePath;
                }
            }

            // The FailOver server that is being disabled might be running if it's one of the primary/secondary pairs that are active
            if (FailoverServer.Enabled && !ckbEnabled.Checked)
            {
                Guid failingfailoverRecorderId = StaticApp.App.FailoverStatusWatcher.GetFailingRecorderId(FailoverServer.Id);
                // Guid.Empty means this failover server is not currently standing in for any
                // recording server.
                if (failingfailoverRecorderId != Guid.Empty)
                {
                    var recorderServer = StaticApp.App.VmoClient.ManagementServer.RecordingServers[failingfailoverRecorderId];
                    // An empty name is shown if the recording server cannot be found.
                    var recordingServerName = recorderServer != null ? recorderServer.Name : "";
                    string message = string.Format(CultureInfo.CurrentCulture, AddInResources.MsgBoxActiveFailoverDisable, FailoverServer.Name, recordingServerName);
                    // Answering anything but Yes re-checks the box. The next block then sees no
                    // change, the server stays enabled, and the save still returns true.
                    if (DialogResult.Yes != Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, message, this))
                    {
                        ckbEnabled.Checked = true;
                    }
                }
            }
            // Activate FailoverRecorder if enabled
            if (ckbEnabled.Checked != FailoverServer.Enabled)
            {
                if (ckbEnabled.Checked)
                {
                    FailoverServer.EnableFailoverServer();
                }
                else
                {
                    FailoverServer.DisableFailoverServer();
                }
            }
            return true;
        }

        /// <summary>
        /// Refresh the data in the User Control.
        /// </summary>
        public override void RefreshData()
        {
            // Raises the notification before the controls are reloaded, so listeners see the
            // renamed server.
            if (nameChanged)
            {
                // let OptionDialog (and Navigation Outlook bar) know about changes
                OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.NameChanged, FailoverServer));
            }

            txtName.Text = FailoverServer.Name;
            txtDescription.Text = FailoverServer.Description;
            ckbEnabled.Checked = FailoverServer.Enabled;
            txtHostName.Text = FailoverServer.HostName;
            tbUdpPort.Text = FailoverServer.UdpPort.ToString(CultureInfo.CurrentCulture);
            tbDatabaseLocation.Text = FailoverServer.DatabasePath;
            txtLocalWebServerAddress.Text = FailoverServer.WebServerUri.AbsoluteUri;
            // Left empty when no public address is configured.
            txtPublicWebServerAddress.Text = FailoverServer.WebServerUriConfiguration?.AbsoluteUri ?? string.Empty;


            // Only the local URI's scheme decides the encrypted state shown for both addresses and
            // all three tooltips.
            var isLocalWebServerHttps = string.Equals(FailoverServer.WebServerUri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase);
            
            picLocalAddress.Visible = isLocalWebServerHttps;
            var tooltip = isLocalWebServerHttps ? AddInResources.TooltipEncrypted : AddInResources.TooltipNotEncrypted;

            toolTip.SetToolTip(txtLocalWebServerAddress, tooltip);            
            toolTip.SetToolTip(picLocalAddress, tooltip);
            toolTip.SetToolTip(picPublicAddress, tooltip);

            // With no public configuration the public lock is hidden. Otherwise it follows the
            // local scheme; for example, a local http address hides it even if the public address
            // is https.
            if (FailoverServer.WebServerUriConfiguration == null)
            {
                picPublicAddress.Visible = false;
                toolTip.SetToolTip(txtPublicWebServerAddress, string.Empty);
            }
            else
            {
                picPublicAddress.Visible = isLocalWebServerHttps;
                toolTip.SetToolTip(txtPublicWebServerAddress, tooltip);
            }
        }

        /// <summary>
        /// Clear the Dirty flag of the UserControl and all child controls.
        /// Normally only called from the TabPluginControl
        /// When overridden the base object must be called.
        /// </summary>
        public override void ClearDirty()
        {
            base.ClearDirty();
            // Without this reset, the next RefreshData would raise NameChanged again and
            // ValidateAndSave would repeat the name checks.
            nameChanged = false;
        }

        private void txtName_ValueChanged(object sender, EventArgs e)
        {
            // Writes the untrimmed text straight to FailoverServer.Name on every change, before
            // any validation. ValidateAndSave later stores the trimmed name.
            if (!loading)
            {
                nameChanged = true;
                SetDirty();
                FailoverServer.Name = txtName.Text;
            }

            // Raised on every change, including while loading.
            OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.NameChanged, FailoverServer));
        }

        private void txtDescription_ValueChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                SetDirty();
            }
        }

        private void ckbEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                SetDirty();
            }

            // Raises the same NameChanged event as renaming, including during loading.
            OnTabPluginEvent(this, new TabPluginInEventArgs(BuiltInTabPluginEventTypes.NameChanged, FailoverServer));
        }

        private void txtHostName_ValueChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                SetDirty();
            }
        }

        private void tbDatabaseLocation_TextChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                SetDirty();
            }
        }

        private void tbUdpPort_TextChanged(object sender, EventArgs e)
        {
            // Empty text is ignored so that clearing the box shows no error, and it does not mark
            // the tab dirty.
            if (string.IsNullOrEmpty(tbUdpPort.Text))
            {
                return;
            }
            ushort port;
            // Shows the error while typing, for example at "99999", and returns without SetDirty.
            if (!ushort.TryParse(tbUdpPort.Text, out port))
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxInvalidFailoverUdpPort, this);
                return;
            }

            if (!loading)
            {
                SetDirty();
            }
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the container that holds the tooltip.
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// txtHostName is read-only, so its handler fires only when code assigns its text.
        /// tbUdpPort declares int as its ValidatingType, but the code elsewhere parses it as
        /// ushort.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControlFailoverRecorderInfo));
            grpRecorderFailover = new GroupBox();
            plPublicWebServer = new Panel();
            publicWebServerPanel = new TableLayoutPanel();
            picPublicAddress = new PictureBox();
            txtPublicWebServerAddress = new TextBox();
            plLocalWebServer = new Panel();
            localWebServerPanel = new TableLayoutPanel();
            picLocalAddress = new PictureBox();
            txtLocalWebServerAddress = new TextBox();
            lblWebServerAddress = new Label();
            lblLocalWebServer = new Label();
            tbDatabaseLocation = new TextBox();
            label1 = new Label();
            lblUdpPort = new Label();
            tbUdpPort = new MaskedTextBox();
            ckbEnabled = new CheckBox();
            recorderIdTxt = new TextBox();
            txtHostName = new TextBox();
            lblHostName = new Label();
            txtDescription = new TextBox();
            lblDescription = new Label();
            txtName = new TextBox();
            lblName = new Label();
            toolTip = new ToolTip(components);
            grpRecorderFailover.SuspendLayout();
            plPublicWebServer.SuspendLayout();
            publicWebServerPanel.SuspendLayout();
            ((ISupportInitialize)picPublicAddress).BeginInit();
            plLocalWebServer.SuspendLayout();
            localWebServerPanel.SuspendLayout();
            ((ISupportInitialize)picLocalAddress).BeginInit();
            SuspendLayout();
            // 
            // grpRecorderFailover
            // 
            resources.ApplyResources(grpRecorderFailover, "grpRecorderFailover");
            grpRecorderFailover.BackColor = SystemColors.Control;
            grpRecorderFailover.Controls.Add(plPublicWebServer);
            grpRecorderFailover.Controls.Add(plLocalWebServer);
            grpRecorderFailover.Controls.Add(lblWebServerAddress);
            grpRecorderFailover.Controls.Add(lblLocalWebServer);
            grpRecorderFailover.Controls.Add(tbDatabaseLocation);
            grpRecorderFailover.Controls.Add(label1);
            grpRecorderFailover.Controls.Add(lblUdpPort);
            grpRecorderFailover.Controls.Add(tbUdpPort);
            grpRecorderFailover.Controls.Add(ckbEnabled);
            grpRecorderFailover.Controls.Add(recorderIdTxt);
            grpRecorderFailover.Controls.Add(txtHostName);
            grpRecorderFailover.Controls.Add(lblHostName);
            grpRecorderFailover.Controls.Add(txtDescription);
            grpRecorderFailover.Controls.Add(lblDescription);
            grpRecorderFailover.Controls.Add(txtName);
            grpRecorderFailover.Controls.Add(lblName);
            grpRecorderFailover.Name = "grpRecorderFailover";
            grpRecorderFailover.TabStop = false;
            // 
            // plPublicWebServer
            // 
            resources.ApplyResources(plPublicWebServer, "plPublicWebServer");
            plPublicWebServer.BorderStyle = BorderStyle.FixedSingle;
            plPublicWebServer.Controls.Add(publicWebServerPanel);
            plPublicWebServer.Name = "plPublicWebServer";
            // 
            // publicWebServerPanel
            // 
            resources.ApplyResources(publicWebServerPanel, "publicWebServerPanel");
            publicWebServerPanel.Controls.Add(picPublicAddress, 0, 0);
            publicWebServerPanel.Controls.Add(txtPublicWebServerAddress, 1, 0);
            publicWebServerPanel.Name = "publicWebServerPanel";
            // 
            // picPublicAddress
            // 
            resources.ApplyResources(picPublicAddress, "picPublicAddress");
            picPublicAddress.Name = "picPublicAddress";
            picPublicAddress.TabStop = false;
            // 
            // txtPublicWebServerAddress
            // 
            resources.ApplyResources(txtPublicWebServerAddress, "txtPublicWebServerAddress");
            txtPublicWebServerAddress.BorderStyle = BorderStyle.None;
            txtPublicWebServerAddress.Name = "txtPublicWebServerAddress";
            txtPublicWebServerAddress.ReadOnly = true;
            txtPublicWebServerAddress.TabStop = false;
            // 
            // plLocalWebServer
            // 
            resources.ApplyResources(plLocalWebServer, "plLocalWebServer");
            plLocalWebServer.BorderStyle = BorderStyle.FixedSingle;
            plLocalWebServer.Controls.Add(localWebServerPanel);
            plLocalWebServer.Name = "plLocalWebServer";
            // 
            // localWebServerPanel
            // 
            resources.ApplyResources(localWebServerPanel, "localWebServerPanel");
            localWebServerPanel.Controls.Add(picLocalAddress, 0, 0);
            localWebServerPanel.Controls.Add(txtLocalWebServerAddress, 1, 0);
            localWebServerPanel.Name = "localWebServerPanel";
            // 
            // picLocalAddress
            // 
            resources.ApplyResources(picLocalAddress, "picLocalAddress");
            picLocalAddress.Name = "picLocalAddress";
            picLocalAddress.TabStop = false;
            // 
            // txtLocalWebServerAddress
            // 
            resources.ApplyResources(txtLocalWebServerAddress, "txtLocalWebServerAddress");
            txtLocalWebServerAddress.BorderStyle = BorderStyle.None;
            txtLocalWebServerAddress.Name = "txtLocalWebServerAddress";
            txtLocalWebServerAddress.ReadOnly = true;
            txtLocalWebServerAddress.TabStop = false;
            // 
            // lblWebServerAddress
            // 
            resources.ApplyResources(lblWebServerAddress, "lblWebServerAddress");
            lblWebServerAddress.Name = "lblWebServerAddress";
            // 
            // lblLocalWebServer
            // 
            resources.ApplyResources(lblLocalWebServer, "lblLocalWebServer");
            lblLocalWebServer.Name = "lblLocalWebServer";
            // 
            // tbDatabaseLocation
            // 
            resources.ApplyResources(tbDatabaseLocation, "tbDatabaseLocation");
            tbDatabaseLocation.Name = "tbDatabaseLocation";
            tbDatabaseLocation.TextChanged += tbDatabaseLocation_TextChanged;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // lblUdpPort
            // 
            resources.ApplyResources(lblUdpPort, "lblUdpPort");
            lblUdpPort.Name = "lblUdpPort";
            // 
            // tbUdpPort
            // 
            resources.ApplyResources(tbUdpPort, "tbUdpPort");
            tbUdpPort.Name = "tbUdpPort";
            tbUdpPort.ValidatingType = typeof(int);
            tbUdpPort.TextChanged += tbUdpPort_TextChanged;
            // 
            // ckbEnabled
            // 
            resources.ApplyResources(ckbEnabled, "ckbEnabled");
            ckbEnabled.Name = "ckbEnabled";
            ckbEnabled.UseVisualStyleBackColor = true;
            ckbEnabled.CheckedChanged += ckbEnabled_CheckedChanged;
            // 
            // recorderIdTxt
            // 
            resources.ApplyResources(recorderIdTxt, "recorderIdTxt");
            recorderIdTxt.Name = "recorderIdTxt";
            recorderIdTxt.ReadOnly = true;
            recorderIdTxt.TabStop = false;
            // 
            // txtHostName
            // 
            resources.ApplyResources(txtHostName, "txtHostName");
            txtHostName.Name = "txtHostName";
            txtHostName.ReadOnly = true;
            txtHostName.TabStop = false;
            txtHostName.TextChanged += txtHostName_ValueChanged;
            // 
            // lblHostName
            // 
            resources.ApplyResources(lblHostName, "lblHostName");
            lblHostName.Name = "lblHostName";
            // 
            // txtDescription
            // 
            resources.ApplyResources(txtDescription, "txtDescription");
            txtDescription.Name = "txtDescription";
            txtDescription.TextChanged += txtDescription_ValueChanged;
            // 
            // lblDescription
            // 
            resources.ApplyResources(lblDescription, "lblDescription");
            lblDescription.Name = "lblDescription";
            // 
            // txtName
            // 
            resources.ApplyResources(txtName, "txtName");
            txtName.Name = "txtName";
            txtName.TextChanged += txtName_ValueChanged;
            // 
            // lblName
            // 
            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";
            // 
            // UserControlFailoverRecorderInfo
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(grpRecorderFailover);
            Name = "UserControlFailoverRecorderInfo";
            grpRecorderFailover.ResumeLayout(false);
            grpRecorderFailover.PerformLayout();
            plPublicWebServer.ResumeLayout(false);
            publicWebServerPanel.ResumeLayout(false);
            publicWebServerPanel.PerformLayout();
            ((ISupportInitialize)picPublicAddress).EndInit();
            plLocalWebServer.ResumeLayout(false);
            localWebServerPanel.ResumeLayout(false);
            localWebServerPanel.PerformLayout();
            ((ISupportInitialize)picLocalAddress).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
