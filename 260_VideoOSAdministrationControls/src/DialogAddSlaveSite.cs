/*
 * Modal dialog that takes a site address as text and, on OK, parses it into a Uri that callers
 * read through SiteURL after the dialog closes. The OK button is enabled only while the box holds
 * text. The click handler accepts only addresses whose path is the root. Otherwise it shows an
 * error and keeps the dialog open.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win;
using System.Drawing;
using VideoOS.Common.Controls;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Common.Integration;
using Infragistics.Win.UltraWinEditors;

namespace VideoOS.Administration.Controls
{
	/// <summary>
	/// Summary description for DialogAddSlave site.
	/// </summary>
	public class DialogAddSlaveSite : HelpForm
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Null until OK is clicked with text that parses as a Uri.
		/// </summary>
		private Uri _resultUri = null;
		private Infragistics.Win.Misc.UltraButton btnCancel;
		private Infragistics.Win.Misc.UltraButton btnOK;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor txtURL;
		
		public DialogAddSlaveSite()
		{
			InitializeComponent();

			Text = Forms.DialogAddSlaveSiteTitle;
		}

		public Uri SiteURL
		{
			get {return _resultUri;}
		}

		/// <summary>
		/// Runs on every text change, so clearing the box disables OK.
		/// </summary>
		private void UpdateButtons()
		{
			btnOK.Enabled = txtURL.Text.Length > 0;
		}

		private void txtURL_ValueChanged(object sender, EventArgs e)
		{
			UpdateButtons();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string url = txtURL.Text;

			try
			{
				_resultUri = new Uri(url);
				if (_resultUri.AbsolutePath.Equals("/") == false)
				{
					Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxInvalidServerPath, this);
					// btnOK has no DialogResult of its own, so None keeps the modal dialog open
					// for correction and OK closes it.
					DialogResult = DialogResult.None;
					return;
				}

				DialogResult = DialogResult.OK;
			}
			catch (UriFormatException)
			{
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Forms.MsgBoxInvalidURL, this);
				DialogResult = DialogResult.None;
			}
		}

		#region "Code copied almost verbatim from VS"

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
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Designer")]
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAddSlaveSite));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			this.btnCancel = new Infragistics.Win.Misc.UltraButton();
			this.btnOK = new Infragistics.Win.Misc.UltraButton();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.txtURL = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			((System.ComponentModel.ISupportInitialize)(this.txtURL)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ultraLabel2
			// 
			resources.ApplyResources(appearance1, "appearance1");
			resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
			appearance1.ForceApplyResources = "|FontData";
			this.ultraLabel2.Appearance = appearance1;
			resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
			this.ultraLabel2.Name = "ultraLabel2";
			// 
			// txtURL
			// 
			this.txtURL.AcceptsReturn = true;
			resources.ApplyResources(this.txtURL, "txtURL");
			appearance3.TextTrimming = Infragistics.Win.TextTrimming.None;
			resources.ApplyResources(appearance3, "appearance3");
			resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
			appearance3.ForceApplyResources = "|FontData";
			this.txtURL.Appearance = appearance3;
			this.txtURL.Name = "txtURL";
			this.txtURL.ValueChanged += new System.EventHandler(this.txtURL_ValueChanged);
			// 
			// DialogAddSlaveSite
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.txtURL);
			this.Controls.Add(this.ultraLabel2);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogAddSlaveSite";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.txtURL)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion
	}
}
