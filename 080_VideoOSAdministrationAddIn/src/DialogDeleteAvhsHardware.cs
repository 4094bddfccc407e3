/*
 * Asks the user to confirm deleting a hosted camera, and through UnregisterViaHostingServer tells
 * the caller whether the unregister check box was left ticked; the box starts ticked. The
 * constructor stores the camera and an optional hardware record, and the Load handler then picks
 * one of two prompt texts.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
	public class DialogDeleteAvhsHardware : Form
	{
		private AxisOneClickCamera _hostedHardware;
		private IPHardware _hardware;

		#region Public properties

		[Browsable(false)]
		public bool UnregisterViaHostingServer
		{
			// Read by the caller after ShowDialog returns; it stays true unless the user clears
			// the box.
			get { return chbUnregister.Checked; }
		}

		#endregion

		#region Public methods

		public DialogDeleteAvhsHardware(AxisOneClickCamera hostedHardware, IPHardware hardware)
		{
			InitializeComponent();
			_hostedHardware = hostedHardware;
			_hardware = hardware;
		}
		#endregion

		#region Event processing

		private void btnOk_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void DialogDeleteHostedHardware_Load(object sender, EventArgs e)
		{
			// The cast to object makes this a plain reference test that bypasses any == overload;
			// when it is null, only the camera name fills the prompt.
			if ((object)_hardware != null)
				lbRemoveText.Text = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxDeleteWithHardwareQuestion, _hostedHardware.Name, _hardware.Name);
			else
				lbRemoveText.Text = string.Format(CultureInfo.CurrentCulture, AxisOneClickResources.MsgBoxDeleteCameraQuestion, _hostedHardware.Name);
		}

		#endregion

		#region Windows Form Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region InitializeComponent
		[ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(DialogDeleteAvhsHardware));
			this.btnNo = new Infragistics.Win.Misc.UltraButton();
			this.btnYes = new Infragistics.Win.Misc.UltraButton();
			this.lbRemoveText = new Label();
			this.chbUnregister = new CheckBox();
			this.SuspendLayout();
			// 
			// btnNo
			// 
			resources.ApplyResources(this.btnNo, "btnNo");
			this.btnNo.DialogResult = DialogResult.Cancel;
			this.btnNo.Name = "btnNo";
			// 
			// btnYes
			// 
			resources.ApplyResources(this.btnYes, "btnYes");
			this.btnYes.DialogResult = DialogResult.OK;
			this.btnYes.Name = "btnYes";
			this.btnYes.Click += new EventHandler(this.btnOk_Click);
			// 
			// lbRemoveText
			// 
			resources.ApplyResources(this.lbRemoveText, "lbRemoveText");
			this.lbRemoveText.Name = "lbRemoveText";
			// 
			// chbUnregister
			// 
			resources.ApplyResources(this.chbUnregister, "chbUnregister");
			this.chbUnregister.Checked = true;
			this.chbUnregister.CheckState = CheckState.Checked;
			this.chbUnregister.Name = "chbUnregister";
			this.chbUnregister.UseVisualStyleBackColor = true;
			// 
			// DialogDeleteAvhsHardware
			// 
			this.AcceptButton = this.btnYes;
			this.CancelButton = this.btnNo;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.chbUnregister);
			this.Controls.Add(this.lbRemoveText);
			this.Controls.Add(this.btnNo);
			this.Controls.Add(this.btnYes);
			this.MinimizeBox = false;
			this.Name = "DialogDeleteAvhsHardware";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new EventHandler(this.DialogDeleteHostedHardware_Load);
			this.ResumeLayout(false);
		}

		#endregion
		private IContainer components;
		private Infragistics.Win.Misc.UltraButton btnNo;
		private Infragistics.Win.Misc.UltraButton btnYes;
		private Label lbRemoveText;
		private CheckBox chbUnregister;
		#endregion
	}
}
