/*
 * A modal dialog that takes a password twice, closes with OK only when both entries match after
 * trimming, and lets a check box toggle masking of both fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    public class DialogPassword : Form
    {
        public DialogPassword()
        {
            InitializeComponent();
        }

        public string Password
        {
            get
            {
                return txtPassword.Text;
            }
            set
            {
                // Null becomes empty, and the confirm field gets the same text so a preset
                // password passes the match check unchanged.
                txtPassword.Text = !string.IsNullOrEmpty(value) ? value : string.Empty;
                txtPasswordConfirm.Text = txtPassword.Text;
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Matching ignores leading and trailing spaces, yet Password returns the untrimmed
            // first field: "abc " and "abc" match, and Password yields "abc ".
            if (txtPassword.Text.Trim() != txtPasswordConfirm.Text.Trim())
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ClientProfileResources.ErrorPasswordValidation, this);
                // Leave
                return;
            }

            // Close the form
            DialogResult = DialogResult.OK;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Checked means masked; the box starts checked, so both fields begin hidden.
            txtPassword.UseSystemPasswordChar = checkBox1.Checked;
            txtPasswordConfirm.UseSystemPasswordChar = checkBox1.Checked;
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Clear all content
            txtPassword.Text = string.Empty;
            // Both fields are cleared, so Password reads empty after Cancel; the button's own
            // DialogResult then closes the dialog.
            txtPasswordConfirm.Text = string.Empty;
        }

        private void txtPassword_Enter(object sender, EventArgs e)
        {
            // Focusing a field erases it, including text set through Password, so re-entering one
            // field forces retyping it to match the other.
            txtPassword.Clear();
        }

        private void txtPasswordConfirm_Enter(object sender, EventArgs e)
        {
            txtPasswordConfirm.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogPassword));
            cmdCancel = new Infragistics.Win.Misc.UltraButton();
            cmdOK = new Infragistics.Win.Misc.UltraButton();
            txtPassword = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            txtPasswordConfirm = new System.Windows.Forms.TextBox();
            checkBox1 = new System.Windows.Forms.CheckBox();
            SuspendLayout();

            resources.ApplyResources(cmdCancel, "cmdCancel");
            cmdCancel.DialogResult = DialogResult.Cancel;
            cmdCancel.Name = "cmdCancel";
            cmdCancel.Click += this.cmdCancel_Click;

            resources.ApplyResources(cmdOK, "cmdOK");
            cmdOK.Name = "cmdOK";
            cmdOK.Click += this.cmdOK_Click;

            resources.ApplyResources(txtPassword, "txtPassword");
            txtPassword.Name = "txtPassword";
            txtPassword.UseSystemPasswordChar = true;
            txtPassword.Enter += this.txtPassword_Enter;

            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            resources.ApplyResources(txtPasswordConfirm, "txtPasswordConfirm");
            txtPasswordConfirm.Name = "txtPasswordConfirm";
            txtPasswordConfirm.UseSystemPasswordChar = true;
            txtPasswordConfirm.Enter += this.txtPasswordConfirm_Enter;

            resources.ApplyResources(checkBox1, "checkBox1");
            checkBox1.Checked = true;
            checkBox1.CheckState = CheckState.Checked;
            checkBox1.Name = "checkBox1";
            checkBox1.UseVisualStyleBackColor = true;
            checkBox1.CheckedChanged += this.checkBox1_CheckedChanged;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(checkBox1);
            Controls.Add(label2);
            Controls.Add(txtPasswordConfirm);
            Controls.Add(label1);
            Controls.Add(txtPassword);
            Controls.Add(cmdCancel);
            Controls.Add(cmdOK);

            Name = "DialogPassword";
            ShowIcon = false;
            ResumeLayout(false);
            PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private Infragistics.Win.Misc.UltraButton cmdOK;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPasswordConfirm;
        private System.Windows.Forms.CheckBox checkBox1;
    }
}
