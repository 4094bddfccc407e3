/*
 * Shows a modal dialog around a hosting-server user control, used both to create a new AVHS
 * hosting server and to edit an existing one. The constructor seeds the address fields, sets the
 * default name from the caption and stores the context objects. On OK, add mode hands only the app
 * and owner form to the control's create method. Edit mode also passes the tree, dispatch
 * credentials and server to its update method.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;

using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Dialog Form to create or edit an AVHS hosting server.
	/// </summary>
	public class DialogAddEditTunnelServer : VideoOS.Common.Controls.HelpForm
	{
		private App _app;
		private System.Windows.Forms.Form _form;
		/// <summary>
		/// Used only when editing; add mode does not pass it on.
		/// </summary>
		private AvhsTree _treeAvhs;
		private string _dispatchUserName;
		private string _dispatchPassword;
		private AxisTunnelServer _hostingServer;
		private bool _add;

		/// <summary>
		/// State management for Dialog form
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.Misc.UltraButton btnOk;
		private Infragistics.Win.Misc.UltraButton btnHelp;
		private UserControlAvhsTunnelServer userControlHostingServerInfo;

		/// <summary>
		/// Constructor.
		/// </summary>
		public DialogAddEditTunnelServer(App app, System.Windows.Forms.Form form, AvhsTree treeAvhs, string dispatchUserName, string dispatchPassword,
			AxisTunnelServer hostingServer, bool add)
		{
			InitializeComponent();
			// Both addresses start with an http scheme prefix so the user only types the host
			// part; this overrides the empty values set in InitializeComponent.
			userControlHostingServerInfo.InternalAddress = @"http://";
			userControlHostingServerInfo.ExternalAddress = @"http://";
			userControlHostingServerInfo.SetNumberOfRegisteredCamerasField(false);
			// Must follow InitializeComponent, which applies the caption to Text from resources.
			userControlHostingServerInfo.NameOfHostingServer = Text;
			_app = app;
			_form = form;
			_treeAvhs = treeAvhs;
			_dispatchUserName = dispatchUserName;
			_dispatchPassword = dispatchPassword;
			_hostingServer = hostingServer;
			_add = add;
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			ShowHelp();
		}

		/// <summary>
		/// The control holding the hosting server info.
		/// </summary>
		public UserControlAvhsTunnelServer HostingServerInfo 
		{
			get { return userControlHostingServerInfo; }
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			if (_add)
			{
				// Add mode needs only the app and owner form; the credentials, tree and server are
				// ignored on this path.
				DialogResult = userControlHostingServerInfo.ValidateAndCreateHostingServerInfo(
					_app,
					_form);
				return; // OK
			}
			// Edit - any just updated data must be saved to hosting server info.
			var result = userControlHostingServerInfo.ValidateAndUpdateHostingServerInfo(
				_form,
				_treeAvhs,
				_dispatchUserName,
				_dispatchPassword,
				_hostingServer,
				false);
			// A false result maps to None, which leaves the modal dialog open for correction
			// rather than closing it with OK.
			DialogResult = result ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.None;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// components is never assigned here, so without this null check Dispose would throw.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAddEditTunnelServer));
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.btnOk = new Infragistics.Win.Misc.UltraButton();
			this.btnHelp = new Infragistics.Win.Misc.UltraButton();
			this.userControlHostingServerInfo = new VideoOS.Administration.AddIn.UserControlAvhsTunnelServer();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Name = "btnOk";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// userControlHostingServerInfo
			// 
			resources.ApplyResources(this.userControlHostingServerInfo, "userControlHostingServerInfo");
			this.userControlHostingServerInfo.CredentialPassword = "";
			this.userControlHostingServerInfo.CredentialUserName = "";
			this.userControlHostingServerInfo.Description = "";
			this.userControlHostingServerInfo.ExternalAddress = "";
			this.userControlHostingServerInfo.HostingServer = null;
			this.userControlHostingServerInfo.InternalAddress = "";
			this.userControlHostingServerInfo.Name = "userControlHostingServerInfo";
			this.userControlHostingServerInfo.NameOfHostingServer = "";
			this.userControlHostingServerInfo.UseCredentials = false;
			// 
			// DialogAddEditTunnelServer
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.userControlHostingServerInfo);
			this.MinimizeBox = false;
			this.Name = "DialogAddEditTunnelServer";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
		#endregion
	} // class DialogAddEditTunnelServer
} // namespace VideoOS.Administration.AddIn
