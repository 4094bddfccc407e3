/*
 * Wraps a hosted-hardware user control in a modal dialog that either creates new hosted hardware
 * under a hosting server or updates existing hardware, chosen by a flag fixed at construction. The
 * constructor stores the owner form, dispatch credentials, hosting server and hardware. The OK
 * click handler passes them to the control's validate methods and turns their outcome into the
 * dialog result.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Dialog Form to create AVHS hosted hardware.
	/// </summary>
	public class DialogAddEditAvhsHardware : VideoOS.Common.Controls.HelpForm
	{
		private System.Windows.Forms.Form _form;
		private string _dispatchUserName;
		private string _dispatchPassword;
		private AxisTunnelServer _hostingServer;
		/// <summary>
		/// Read only on the edit path of btnOk_Click; the add path never passes it on.
		/// </summary>
		private AxisOneClickCamera _hostedHardware;
		/// <summary>
		/// Picks the create path (true) or the update path (false) when OK is clicked.
		/// </summary>
		private bool _add;

		/// <summary>
		/// State management for Dialog form
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.Misc.UltraButton btnOk;
		private Infragistics.Win.Misc.UltraButton btnHelp;
		private UserControlAvhsHardware userControlHostedHardwareInfo;

		/// <summary>
		/// Constructor.
		/// </summary>
		public DialogAddEditAvhsHardware(System.Windows.Forms.Form form, string dispatchUserName, string dispatchPassword,
			AxisTunnelServer hostingServer, AxisOneClickCamera hostedHardware, bool add)
		{
			InitializeComponent();
			// Runs after InitializeComponent so that Text already holds the caption applied from
			// resources, which becomes the default hardware name.
			userControlHostedHardwareInfo.NameOfHostedHardware = this.Text;
			_form = form;
			_dispatchUserName = dispatchUserName;
			_dispatchPassword = dispatchPassword;
			_hostingServer = hostingServer;
			_hostedHardware = hostedHardware;
			_add = add;
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			ShowHelp();
		}

		/// <summary>
		/// The control holding the hosted hardware info.
		/// </summary>
		public UserControlAvhsHardware HostedHardwareInfo 
		{
			get { return userControlHostedHardwareInfo; }
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			if (_add)
			{
				// The control's return value becomes the dialog result as is, so the control
				// decides whether the dialog closes.
				DialogResult = userControlHostedHardwareInfo.ValidateAndCreateHostedHardwareInfo(
					_form,
					_dispatchUserName, 
					_dispatchPassword, 
					_hostingServer);
				return; // OK
			}
			// Edit - any just updated data must be saved to hosted hardware info.
			var result = userControlHostedHardwareInfo.ValidateAndUpdateHostedHardwareInfo(
				_form,
				_dispatchUserName,
				_dispatchPassword,
				_hostingServer, _hostedHardware, false);
			// DialogResult.None keeps a modal dialog open after failed validation, so the user can
			// correct the fields instead of losing them.
			DialogResult = result ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.None;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so this check is what keeps the call
			// from throwing.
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
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAddEditAvhsHardware));
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.btnOk = new Infragistics.Win.Misc.UltraButton();
			this.btnHelp = new Infragistics.Win.Misc.UltraButton();
			this.userControlHostedHardwareInfo = new VideoOS.Administration.AddIn.UserControlAvhsHardware();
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
			// userControlHostedHardwareInfo
			// 
			resources.ApplyResources(this.userControlHostedHardwareInfo, "userControlHostedHardwareInfo");
			this.userControlHostedHardwareInfo.CameraPassword = "";
			this.userControlHostedHardwareInfo.CameraUser = "";
			this.userControlHostedHardwareInfo.Description = "";
			this.userControlHostedHardwareInfo.HostedHardware = null;
			this.userControlHostedHardwareInfo.Name = "userControlHostedHardwareInfo";
			this.userControlHostedHardwareInfo.NameOfHostedHardware = "";
			this.userControlHostedHardwareInfo.NameOfHostingServer = null;
			this.userControlHostedHardwareInfo.OwnerAuthenticationKey = "";
			this.userControlHostedHardwareInfo.RegisterAtDispatchServer = true;
			this.userControlHostedHardwareInfo.SerialNumber = "";
			// 
			// DialogAddEditAvhsHardware
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.userControlHostedHardwareInfo);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.MinimizeBox = false;
			this.Name = "DialogAddEditAvhsHardware";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
		#endregion
	} // class DialogAddEditAvhsHardware
} // namespace VideoOS.Administration.AddIn
