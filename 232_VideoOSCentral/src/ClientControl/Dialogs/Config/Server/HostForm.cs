/*
 * Edits one server host's connection settings in a modal form: the address and server type, a
 * central interface user, password and port, and an image server user, password and port.
 * serverGuid identifies the host being edited, and setDefinedHosts supplies the other hosts.
 * clickSave validates the fields, rejects an address and port already used by another host, then
 * closes with OK. The server type list drives OnServerChange, which sets a default port and
 * enables or disables the image server fields. testImageServer sends the current values to
 * ServerData and shows the result in another dialog.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.ClientControl.Resources;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Dialogs.Config.User;
using VideoOS.Central.ClientControl.ExceptionDialog;

namespace VideoOS.Central.ClientControl.Dialogs.Config.Server
{
	public class HostForm : System.Windows.Forms.Form
	{
		private GroupBox groupBoxID;
		private GroupBox groupBoxCentralIF;
		public  TextBox serverAddress;
		public TextBox userName;
		public TextBox password;

		private GroupBox groupBoxSelectEvents;

		public CheckBox checkBoxEvents;

		/// <summary>
		/// clickSave skips the defined host with this Guid, so saving a host's own unchanged
		/// address and port is not reported as a duplicate; a new form starts with a fresh Guid.
		/// </summary>
		public System.Guid serverGuid = System.Guid.NewGuid();

		/// <summary>
		/// Stays null until setDefinedHosts is called, and while it is null clickSave skips the
		/// duplicate check; each entry is cast to ConfigHost there.
		/// </summary>
		private ArrayList definedHosts = null;

		private ServerData serverData;

        private SharedGUIdata sharedGUIdata;

		private Label labelCentralIFNote;
		private GroupBox groupBoxImageServerIF;
		private Label label7;
		public TextBox userNameImageServer;
		public TextBox passwordImageServer;
		public TextBox portImageServer;
		public TextBox port;
		private Label labelServerAddress;
		private Label labelUserName;
		private Label labelPassword;
		private Label labelPort;
		private Label labelISPort;
		private Label labelISUserName;
		private Label labelISPassword;
		private Button buttonCancel;
		private Button buttonSave;
		private Button buttonTest;
		public ComboBox comboBoxServerType;
		private Label label1;

		private System.ComponentModel.Container components = null;

		public HostForm(ServerData serverData, SharedGUIdata sharedGUIdata)
		{
			InitializeComponent();
			this.serverData = serverData;
            this.sharedGUIdata = sharedGUIdata;
            Tag = new ControlTag( 21 );
			// The designer's resource items are replaced here; index 0 must stay the XPE entry
			// because testImageServer and OnServerChange treat index 0 as XPE and any other index
			// as the other type.
			comboBoxServerType.Items.Clear();
			comboBoxServerType.Items.Add(EnvContainer.Instance.XPE);
			comboBoxServerType.Items.Add(EnvContainer.Instance.XPCO);
        }

		/// <summary>
		/// Set defined hosts.
		/// States here that we still are not connected to the new host.
		/// </summary>
		public void setDefinedHosts(ArrayList a, ServerSessionInfo.SessionState currentState)
		{
			definedHosts = a;
			// Any other state, such as closed, leaves only the events check box and the buttons
			// usable.
			if (currentState != ServerSessionInfo.SessionState.open &&
				currentState != ServerSessionInfo.SessionState.connected)
			{
				// Not possible to change without a connected host
				serverAddress.Enabled = false;
				userName.Enabled = false;
				password.Enabled = false;
				port.Enabled = false;
				userNameImageServer.Enabled = false;
				passwordImageServer.Enabled = false;
				portImageServer.Enabled = false;
				comboBoxServerType.Enabled = false;
			}
		}

		public void clickSave(object sender, EventArgs e) 
		{
			// Each failing check overwrites errorField, so only the last failure in this order is
			// reported; an empty address wins over a bad image server port, which wins over a bad
			// central port.
			string errorField = "";
			if (userName.Text == "") // Only default saved, so it might be really empty here
			{
				errorField = labelUserName.Text;
			}
			if (password.Text == "") // Only default saved, so it might be really empty here
			{
				errorField = labelPassword.Text;
			}
			// The empty test uses the raw text but Check.Port gets the trimmed text, so a value of
			// only spaces gets past the first test and is left to Check.Port.
			if (port.Text == "" || !Check.Port(port.Text.Trim()))
			{
				errorField = labelPort.Text;
			}
			if (portImageServer.Text == "" || !Check.Port(portImageServer.Text.Trim()))
			{
				errorField = labelISPort.Text;
			}
			if (serverAddress.Text == "")
			{
				errorField = labelServerAddress.Text;
			}
			if (errorField != "")
			{
                // Trim(':') drops the colon from the label caption so the message shows the bare
                // field name.
                ExceptionDialog.Utils.ShowMessageAsError(Resources.Strings.ERROR, String.Format(Resources.Strings.HostFieldInvalid, errorField.Trim(':')), this);
				return;				
			}

			if (definedHosts != null)
			{
				foreach (ConfigHost h in definedHosts)
				{
					// A clash needs the same address, compared case-sensitively, and the same
					// trimmed port; host1 on port 80 against another host's host1 on 80 blocks the
					// save, while HOST1 on 80 does not.
					if (serverAddress.Text.Equals(h.Address)
						&& port.Text.Trim() == h.CentralPort
						&& h.GuidHost != serverGuid)
					{
                        ExceptionDialog.Utils.ShowMessageAsError(Resources.Strings.ERROR, Resources.Strings.HostAddressDuplicate, this);
						return;
					}
				}
			}
			// Setting DialogResult before Close lets a ShowDialog caller see OK; the cancel button
			// gets Cancel from its designer setting.
			DialogResult = DialogResult.OK;
			Close();
		}

		public void clickCancel(object sender, EventArgs e) 
		{
			Close();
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
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HostForm));
			this.labelServerAddress = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.labelUserName = new System.Windows.Forms.Label();
			this.labelPassword = new System.Windows.Forms.Label();
			this.serverAddress = new System.Windows.Forms.TextBox();
			this.userName = new System.Windows.Forms.TextBox();
			this.password = new System.Windows.Forms.TextBox();
			this.groupBoxID = new System.Windows.Forms.GroupBox();
			this.comboBoxServerType = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBoxCentralIF = new System.Windows.Forms.GroupBox();
			this.port = new System.Windows.Forms.TextBox();
			this.labelPort = new System.Windows.Forms.Label();
			this.labelCentralIFNote = new System.Windows.Forms.Label();
			this.groupBoxSelectEvents = new System.Windows.Forms.GroupBox();
			this.checkBoxEvents = new System.Windows.Forms.CheckBox();
			this.groupBoxImageServerIF = new System.Windows.Forms.GroupBox();
			this.portImageServer = new System.Windows.Forms.TextBox();
			this.labelISPort = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.userNameImageServer = new System.Windows.Forms.TextBox();
			this.labelISUserName = new System.Windows.Forms.Label();
			this.passwordImageServer = new System.Windows.Forms.TextBox();
			this.labelISPassword = new System.Windows.Forms.Label();
			this.buttonTest = new System.Windows.Forms.Button();
			this.groupBoxID.SuspendLayout();
			this.groupBoxCentralIF.SuspendLayout();
			this.groupBoxSelectEvents.SuspendLayout();
			this.groupBoxImageServerIF.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelServerAddress
			// 
			resources.ApplyResources(this.labelServerAddress, "labelServerAddress");
			this.labelServerAddress.Name = "labelServerAddress";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.clickCancel);
			// 
			// buttonSave
			// 
			resources.ApplyResources(this.buttonSave, "buttonSave");
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Click += new System.EventHandler(this.clickSave);
			// 
			// labelUserName
			// 
			resources.ApplyResources(this.labelUserName, "labelUserName");
			this.labelUserName.Name = "labelUserName";
			// 
			// labelPassword
			// 
			resources.ApplyResources(this.labelPassword, "labelPassword");
			this.labelPassword.Name = "labelPassword";
			// 
			// serverAddress
			// 
			resources.ApplyResources(this.serverAddress, "serverAddress");
			this.serverAddress.Name = "serverAddress";
			// 
			// userName
			// 
			resources.ApplyResources(this.userName, "userName");
			this.userName.Name = "userName";
			// 
			// password
			// 
			resources.ApplyResources(this.password, "password");
			this.password.Name = "password";
			// 
			// groupBoxID
			// 
			this.groupBoxID.Controls.Add(this.comboBoxServerType);
			this.groupBoxID.Controls.Add(this.label1);
			this.groupBoxID.Controls.Add(this.serverAddress);
			this.groupBoxID.Controls.Add(this.labelServerAddress);
			resources.ApplyResources(this.groupBoxID, "groupBoxID");
			this.groupBoxID.Name = "groupBoxID";
			this.groupBoxID.TabStop = false;
			// 
			// comboBoxServerType
			// 
			this.comboBoxServerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxServerType.FormattingEnabled = true;
			this.comboBoxServerType.Items.AddRange(new object[] {
            resources.GetString("comboBoxServerType.Items"),
            resources.GetString("comboBoxServerType.Items1")});
			resources.ApplyResources(this.comboBoxServerType, "comboBoxServerType");
			this.comboBoxServerType.Name = "comboBoxServerType";
			this.comboBoxServerType.SelectedIndexChanged += new System.EventHandler(this.OnServerChange);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBoxCentralIF
			// 
			this.groupBoxCentralIF.Controls.Add(this.port);
			this.groupBoxCentralIF.Controls.Add(this.labelPort);
			this.groupBoxCentralIF.Controls.Add(this.labelCentralIFNote);
			this.groupBoxCentralIF.Controls.Add(this.userName);
			this.groupBoxCentralIF.Controls.Add(this.labelUserName);
			this.groupBoxCentralIF.Controls.Add(this.password);
			this.groupBoxCentralIF.Controls.Add(this.labelPassword);
			resources.ApplyResources(this.groupBoxCentralIF, "groupBoxCentralIF");
			this.groupBoxCentralIF.Name = "groupBoxCentralIF";
			this.groupBoxCentralIF.TabStop = false;
			// 
			// port
			// 
			resources.ApplyResources(this.port, "port");
			this.port.Name = "port";
			// 
			// labelPort
			// 
			resources.ApplyResources(this.labelPort, "labelPort");
			this.labelPort.Name = "labelPort";
			// 
			// labelCentralIFNote
			// 
			resources.ApplyResources(this.labelCentralIFNote, "labelCentralIFNote");
			this.labelCentralIFNote.Name = "labelCentralIFNote";
			// 
			// groupBoxSelectEvents
			// 
			this.groupBoxSelectEvents.Controls.Add(this.checkBoxEvents);
			resources.ApplyResources(this.groupBoxSelectEvents, "groupBoxSelectEvents");
			this.groupBoxSelectEvents.Name = "groupBoxSelectEvents";
			this.groupBoxSelectEvents.TabStop = false;
			// 
			// checkBoxEvents
			// 
			resources.ApplyResources(this.checkBoxEvents, "checkBoxEvents");
			this.checkBoxEvents.Name = "checkBoxEvents";
			// 
			// groupBoxImageServerIF
			// 
			this.groupBoxImageServerIF.Controls.Add(this.portImageServer);
			this.groupBoxImageServerIF.Controls.Add(this.labelISPort);
			this.groupBoxImageServerIF.Controls.Add(this.label7);
			this.groupBoxImageServerIF.Controls.Add(this.userNameImageServer);
			this.groupBoxImageServerIF.Controls.Add(this.labelISUserName);
			this.groupBoxImageServerIF.Controls.Add(this.passwordImageServer);
			this.groupBoxImageServerIF.Controls.Add(this.labelISPassword);
			resources.ApplyResources(this.groupBoxImageServerIF, "groupBoxImageServerIF");
			this.groupBoxImageServerIF.Name = "groupBoxImageServerIF";
			this.groupBoxImageServerIF.TabStop = false;
			// 
			// portImageServer
			// 
			resources.ApplyResources(this.portImageServer, "portImageServer");
			this.portImageServer.Name = "portImageServer";
			// 
			// labelISPort
			// 
			resources.ApplyResources(this.labelISPort, "labelISPort");
			this.labelISPort.Name = "labelISPort";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// userNameImageServer
			// 
			resources.ApplyResources(this.userNameImageServer, "userNameImageServer");
			this.userNameImageServer.Name = "userNameImageServer";
			// 
			// labelISUserName
			// 
			resources.ApplyResources(this.labelISUserName, "labelISUserName");
			this.labelISUserName.Name = "labelISUserName";
			// 
			// passwordImageServer
			// 
			resources.ApplyResources(this.passwordImageServer, "passwordImageServer");
			this.passwordImageServer.Name = "passwordImageServer";
			// 
			// labelISPassword
			// 
			resources.ApplyResources(this.labelISPassword, "labelISPassword");
			this.labelISPassword.Name = "labelISPassword";
			// 
			// buttonTest
			// 
			resources.ApplyResources(this.buttonTest, "buttonTest");
			this.buttonTest.Name = "buttonTest";
			this.buttonTest.Click += new System.EventHandler(this.testImageServer);
			// 
			// HostForm
			// 
			this.AcceptButton = this.buttonSave;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.groupBoxImageServerIF);
			this.Controls.Add(this.groupBoxCentralIF);
			this.Controls.Add(this.buttonTest);
			this.Controls.Add(this.groupBoxID);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.groupBoxSelectEvents);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HostForm";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.onHelp);
			this.groupBoxID.ResumeLayout(false);
			this.groupBoxID.PerformLayout();
			this.groupBoxCentralIF.ResumeLayout(false);
			this.groupBoxCentralIF.PerformLayout();
			this.groupBoxSelectEvents.ResumeLayout(false);
			this.groupBoxImageServerIF.ResumeLayout(false);
			this.groupBoxImageServerIF.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		void testImageServer(object sender, EventArgs e) 
		{
			Cursor = Cursors.WaitCursor;
			// Index 0 maps to XPE and every other index, including -1 when nothing is selected,
			// maps to XPServer.
			ConfigHost.ServerType selectedIx = comboBoxServerType.SelectedIndex == 0 ? ConfigHost.ServerType.XPE : ConfigHost.ServerType.XPServer;

			// This throwaway ConfigHost gets a new Guid, not serverGuid; the central port is
			// trimmed but the image server port is passed as typed.
			ConfigHost ch = new ConfigHost(System.Guid.NewGuid(), serverAddress.Text, userName.Text, password.Text,
				port.Text.Trim(), userNameImageServer.Text, passwordImageServer.Text, portImageServer.Text,
				checkBoxEvents.CheckState == CheckState.Checked,"", selectedIx,"");
			ArrayList al = serverData.checkImageServerConfig(ch);
			Cursor = Cursors.Default;
			AccessDisplayForm tf = new AccessDisplayForm(al, sharedGUIdata);
			tf.ShowDialog();
		}

		void onHelp(object sender, HelpEventArgs hlpevent)
		{
            sharedGUIdata.HelpRequested(this);
			// Marking the event handled stops the default help processing from also running.
			hlpevent.Handled = true;
		}

		private void OnServerChange(object sender, EventArgs e)
		{
			// check selection
			if (comboBoxServerType.SelectedIndex == 0)
			{
				groupBoxImageServerIF.Enabled = true;
				// Changing the type overwrites any typed port with that type's default.
				port.Text = "1237";
			}
			else
			{
				groupBoxImageServerIF.Enabled = false;
				port.Text = "80";
			}
			buttonTest.Enabled = true;

		}
	}
}
