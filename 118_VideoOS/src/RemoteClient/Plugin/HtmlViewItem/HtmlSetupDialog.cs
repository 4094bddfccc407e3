/*
 * Lets the user type or browse to a page location and stores it as the Url of the HtmlViewItem it
 * was given. Typed text is committed when OK is clicked. A file picked with Browse is committed at
 * once and the dialog closes with OK. Either way the caller sees DialogResult.OK and can read Url
 * from the item.
 */
using System;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.UI.Common;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem
{
	/// <summary>
	/// Summary description for HtmlSetupDialog.
	/// </summary>
	public class HtmlSetupDialog : RemoteClientDialogFormBase
	{
		private Button _browseButton;
		private Button _cancelButton;
		private Button _okButton;
		private Label _openLabel;
		private TextBox _openTextBox;
		private Label _descriptionLabel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.OpenFileDialog _openFileDialog;
		private HtmlViewItem _viewItem;

		public HtmlSetupDialog() : this(null)
		{
		}

		public HtmlSetupDialog(HtmlViewItem viewItem)
		{
			_viewItem = viewItem;
			InitializeComponent();
			_openTextBox.Text = _viewItem.Url;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HtmlSetupDialog));
			this._browseButton = new System.Windows.Forms.Button();
			this._cancelButton = new System.Windows.Forms.Button();
			this._okButton = new System.Windows.Forms.Button();
			this._openLabel = new System.Windows.Forms.Label();
			this._openTextBox = new System.Windows.Forms.TextBox();
			this._descriptionLabel = new System.Windows.Forms.Label();
			this._openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// _browseButton
			// 
            resources.ApplyResources(this._browseButton, "_browseButton");
			this._browseButton.Name = "_browseButton";
			this._browseButton.Click += new System.EventHandler(this._browseButton_Click);
            this._browseButton.Font = Control.DefaultFont;
			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this._cancelButton, "_cancelButton");
			this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Font = Control.DefaultFont;

			// 
			// _okButton
			// 
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this._okButton, "_okButton");
			this._okButton.Name = "_okButton";
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
            this._okButton.Font = Control.DefaultFont;
			// 
			// _openLabel
			// 
            resources.ApplyResources(this._openLabel, "_openLabel");
			this._openLabel.Name = "_openLabel";
			// 
			// _openTextBox
			// 
            resources.ApplyResources(this._openTextBox, "_openTextBox");
			this._openTextBox.Name = "_openTextBox";
			this._openTextBox.TextChanged += new System.EventHandler(this._openTextBox_TextChanged);
			// 
			// _descriptionLabel
			// 
			resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
			this._descriptionLabel.Name = "_descriptionLabel";
			// 
			// _openFileDialog
			// 
			resources.ApplyResources(this._openFileDialog, "_openFileDialog");
			// 
			// HtmlSetupDialog
			// 
			this.AcceptButton = this._okButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._cancelButton;
			this.Controls.Add(this._descriptionLabel);
			this.Controls.Add(this._openTextBox);
			this.Controls.Add(this._openLabel);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._browseButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HtmlSetupDialog";
			this.ShowInTaskbar = false;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HtmlSetupDialog_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Runs when the constructor loads the item's URL, if it differs from the designer text, so
		/// OK starts disabled for an empty URL typed away.
		/// </summary>
		private void _openTextBox_TextChanged(object sender, System.EventArgs e)
		{
			_okButton.Enabled = (_openTextBox.Text.Length > 0);
		}

		/// <summary>
		/// The button's DialogResult is OK, so the dialog closes after this stores the text.
		/// </summary>
		private void _okButton_Click(object sender, System.EventArgs e)
		{
			_viewItem.Url = _openTextBox.Text;
		}

		private void _browseButton_Click(object sender, System.EventArgs e)
		{
			DialogResult r = _openFileDialog.ShowDialog();
			if (r == DialogResult.OK)
			{
				_openTextBox.Text = _openFileDialog.FileName;
				_viewItem.Url = _openTextBox.Text;

				// Setting DialogResult here lets the caller treat a browsed file like an OK click.
				this.DialogResult = DialogResult.OK;
				this.Close();				
			}
		}

		// CALLED WHEN THE USER CLICKS F1
		private void HtmlSetupDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
            VideoOS.UI.Common.Forms.OnlineHelp.ShowHelp(436, this, LanguageControl.SelectedLanguage.Name);
			// Marks F1 as handled so it is not passed on to other help handlers.
			hlpevent.Handled = true;
		}
	}
}
