using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Camera defined PTZ preset editing dialog.
    /// </summary>
    public class DialogEditCameraDefinedPreset : HelpForm
    {
        /// <summary>
        /// Camera defined PTZ preset name changed.
        /// </summary>
        public string PresetName { get; set; }

        /// <summary>
        /// Camera defined PTZ preset description changed.
        /// </summary>
        public string PresetDescription { get; set; }

        /// <summary>
        /// Camera defined PTZ preset locked changed.
        /// </summary>
        public bool PresetLocked { get; set; }

        /// <summary>
        /// Camera defined PTZ preset key changed.
        /// </summary>
        public string PresetKey { get; set; }

        /// <summary>
        /// Camera defined PTZ preset id changed.
        /// </summary>
        public Guid PresetId { get; set; }

        /// <summary>
        /// Event for validating changes from UI.
        /// </summary>
        public event EventHandler<CameraPresetDialogEventArgs> ValidateParameters;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel DialogAddNewEditCameraPreset_Fill_Panel;
        private System.Windows.Forms.GroupBox grpPreset;
        private System.Windows.Forms.CheckBox chkLocked;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.GroupBox grpCameraInfo;
        private System.Windows.Forms.Label lblCameraPresetName;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdHelp;

        /// <summary>
        /// Camera defined preset edit popup dialog
        /// </summary>
        public DialogEditCameraDefinedPreset()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On Load preset parameters initialization. 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void DialogAddNewEditCameraPreset_Load(object sender, EventArgs e)
        {
            txtName.Text = PresetName; //not trimmed because it was perhaps already trimmed while adding the preset.
            txtDescription.Text = PresetDescription; //not trimmed because it was perhaps already trimmed while adding the preset.

            // The caption uses the preset name as passed in, not the edited text, so it does not
            // change while typing.
            Text = String.Format(
                CultureInfo.CurrentCulture,
                Properties.Forms.DialogCaptionEditPreset, 
                PresetName);

            chkLocked.Checked = PresetLocked;
            
            // Presets are only lockable if the extended PTZ feature is licensed.
            chkLocked.Visible = App.FeatureManager.IsFeatureLicensed("ExtendedPtz");

            // The OK button is refreshed explicitly after txtName is filled. It reflects the
            // initial name even if setting the text raised no change event.
            UpdateOKButton();
            txtName.Select();
        }

        /// <summary>
        /// Disable OK button if name empty/whitespace else enable OK button.
        /// </summary>
        private void UpdateOKButton()
        {
            // A name of only whitespace counts as empty, matching the trim applied when the name
            // is saved.
            cmdOK.Enabled = txtName.Text.Trim().Length > 0;
        }

        /// <summary>
        /// Checking non empty name.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void txtName_TextChanged(object sender, EventArgs e)
        {
            UpdateOKButton();
        }

        /// <summary>
        /// Canceling popup dialog.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close makes the caller see Cancel.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Help button present in popup dialog clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void cmdHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Ok button clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Names ending in a bracketed number, e.g. "Home [#2]", are rejected. Setting
            // DialogResult to None keeps the dialog open, which is needed because cmdOK has
            // DialogResult.OK set in the designer and would otherwise close the form.
            if (Regex.Match(txtName.Text.Trim(), @"^.+\[#(\d+)\]$").Success)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                    Properties.Forms.MsgBoxInvalidPresetName, this);

                txtName.Select();
                DialogResult = DialogResult.None;
                return;
            }

            //Verify new Name and Key are unique for this camera
            if (ValidateParameters != null)
            {
                // The trimmed name is validated, the same value that is stored on success. The
                // handler reports a key or name clash through the flags on args. With no
                // subscriber, uniqueness is not checked at all.
                CameraPresetDialogEventArgs args = new CameraPresetDialogEventArgs(txtName.Text.Trim(), PresetId, true); 
                ValidateParameters(this, args);

                //Check if key exists
                if (args.CancelKeyExists)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, 
                                      Properties.Forms.DialogPresetKeyAlreadyExists, txtName.Text.Trim());
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, message, this);
                                
                    txtName.Select();
                    // DialogResult is reset to None so the form stays open for correction. The
                    // name box is reselected first so the user can edit straight away.
                    DialogResult = DialogResult.None;
                    return;
                }

                //Check if name exists
                if (args.CancelNameExists)
                {
                    string message = string.Format(CultureInfo.CurrentCulture, 
                                      Properties.Forms.DialogPresetAlreadyExists, txtName.Text.Trim());
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, message, this);
                                
                    txtName.Select();
                    DialogResult = DialogResult.None;
                    return;
                }
            }

            // The output properties are written only after every check passes. A cancelled or
            // rejected attempt therefore leaves the caller's values unchanged. Name and
            // description are trimmed here, although the load step shows them untrimmed.
            PresetName = txtName.Text.Trim(); 
            PresetDescription = txtDescription.Text.Trim();
            PresetLocked = chkLocked.Checked;

            // ShowDialog returns OK only from this path.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// After the Dialog has been shown.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void DialogEditCameraDefinedPreset_Shown(object sender, EventArgs e)
        {
            // This runs on Shown rather than Load and formats the label's own text as the pattern,
            // replacing it. Running it a second time would find no placeholder left.
            lblCameraPresetName.Text = string.Format(CultureInfo.CurrentCulture,
                lblCameraPresetName.Text, PresetKey);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogEditCameraDefinedPreset));
            this.DialogAddNewEditCameraPreset_Fill_Panel = new System.Windows.Forms.Panel();
            this.cmdHelp = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.grpCameraInfo = new System.Windows.Forms.GroupBox();
            this.lblCameraPresetName = new System.Windows.Forms.Label();
            this.grpPreset = new System.Windows.Forms.GroupBox();
            this.chkLocked = new System.Windows.Forms.CheckBox();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.DialogAddNewEditCameraPreset_Fill_Panel.SuspendLayout();
            this.grpCameraInfo.SuspendLayout();
            this.grpPreset.SuspendLayout();
            this.SuspendLayout();
            // 
            // DialogAddNewEditCameraPreset_Fill_Panel
            // 
            this.DialogAddNewEditCameraPreset_Fill_Panel.Controls.Add(this.cmdHelp);
            this.DialogAddNewEditCameraPreset_Fill_Panel.Controls.Add(this.cmdCancel);
            this.DialogAddNewEditCameraPreset_Fill_Panel.Controls.Add(this.cmdOK);
            this.DialogAddNewEditCameraPreset_Fill_Panel.Controls.Add(this.grpCameraInfo);
            this.DialogAddNewEditCameraPreset_Fill_Panel.Controls.Add(this.grpPreset);
            this.DialogAddNewEditCameraPreset_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.DialogAddNewEditCameraPreset_Fill_Panel, "DialogAddNewEditCameraPreset_Fill_Panel");
            this.DialogAddNewEditCameraPreset_Fill_Panel.Name = "DialogAddNewEditCameraPreset_Fill_Panel";
            // 
            // cmdHelp
            // 
            resources.ApplyResources(this.cmdHelp, "cmdHelp");
            this.cmdHelp.Name = "cmdHelp";
            this.cmdHelp.UseVisualStyleBackColor = true;
            this.cmdHelp.Click += new System.EventHandler(this.cmdHelp_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // grpCameraInfo
            // 
            this.grpCameraInfo.Controls.Add(this.lblCameraPresetName);
            resources.ApplyResources(this.grpCameraInfo, "grpCameraInfo");
            this.grpCameraInfo.Name = "grpCameraInfo";
            this.grpCameraInfo.TabStop = false;
            // 
            // lblCameraPresetName
            // 
            resources.ApplyResources(this.lblCameraPresetName, "lblCameraPresetName");
            this.lblCameraPresetName.Name = "lblCameraPresetName";
            // 
            // grpPreset
            // 
            this.grpPreset.Controls.Add(this.chkLocked);
            this.grpPreset.Controls.Add(this.txtDescription);
            this.grpPreset.Controls.Add(this.txtName);
            this.grpPreset.Controls.Add(this.lblDescription);
            this.grpPreset.Controls.Add(this.lblName);
            resources.ApplyResources(this.grpPreset, "grpPreset");
            this.grpPreset.Name = "grpPreset";
            this.grpPreset.TabStop = false;
            // 
            // chkLocked
            // 
            resources.ApplyResources(this.chkLocked, "chkLocked");
            this.chkLocked.Name = "chkLocked";
            this.chkLocked.UseVisualStyleBackColor = true;
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // DialogEditCameraDefinedPreset
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.DialogAddNewEditCameraPreset_Fill_Panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogEditCameraDefinedPreset";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogAddNewEditCameraPreset_Load);
            this.Shown += new System.EventHandler(this.DialogEditCameraDefinedPreset_Shown);
            this.DialogAddNewEditCameraPreset_Fill_Panel.ResumeLayout(false);
            this.grpCameraInfo.ResumeLayout(false);
            this.grpCameraInfo.PerformLayout();
            this.grpPreset.ResumeLayout(false);
            this.grpPreset.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
