/*
 * Lets the user add a claim to a role by choosing an identity provider, then one of that
 * provider's claim names, and typing a value. On load, the provider list is built from the
 * distinct providers in the supplied claims. Each provider choice refills the claim-name list from
 * the same claims. Every change to the three inputs checks again whether OK is enabled, and OK
 * passes the selected provider id, claim name and text to the role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class DialogAddNewClaim : HelpForm
    {
        public DialogAddNewClaim(Role role, IEnumerable<RegisteredClaim> claims)
        {
            InitializeComponent();
            _selectedRole = role;
            _claims = claims;
        }

        /// <summary>
        /// A null SelectedValue, or one whose text is empty, counts as no selection.
        /// </summary>
        private static bool IsComboboxSelectionInvalid(ComboBox cbox) 
        {
            var value = cbox.SelectedValue?.ToString();
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// OK needs a value that is not only whitespace, plus a selected provider and claim name;
        /// the first missing input returns false.
        /// </summary>
        private bool ShouldShowOkBtn() 
        {
            var claimValueIsNotEmpty = !string.IsNullOrWhiteSpace(claimValueTextBox.Text);
            if (!claimValueIsNotEmpty) 
            {
                return false;
            }

            var identityProviderIsSelected = !IsComboboxSelectionInvalid(identityProviderComboBox);
            if (!identityProviderIsSelected) 
            {
                return false;
            }

            var claimNameIsSelected = !IsComboboxSelectionInvalid(claimNameComboBox);
            if (!claimNameIsSelected) 
            {
                return false;
            }

            return true;
        }

        private void CheckAndSetOkBtn() 
        {
            btnAddNewClaimOk.Enabled = ShouldShowOkBtn();
        }

        private Role _selectedRole;
        private IEnumerable<RegisteredClaim> _claims;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox claimValueTextBox;
        private System.Windows.Forms.Button btnAddNewClaimOk;
        private System.Windows.Forms.Button btnAddNewClaimCancel;
        private System.Windows.Forms.ComboBox identityProviderComboBox;
        private System.Windows.Forms.ComboBox claimNameComboBox;
        private System.Windows.Forms.Label lblExternalIdp;
        private System.Windows.Forms.Label lblClaimName;
        private System.Windows.Forms.Label lblClaimValue;

        /// <summary>
        /// Claims count as equal when their provider ids match exactly, so Distinct keeps the first
        /// claim of each provider; a null claim never equals anything.
        /// </summary>
        private class RegisteredClaimProviderIdComparer : IEqualityComparer<RegisteredClaim>
        {
            public bool Equals(RegisteredClaim x, RegisteredClaim y)
            {
                if (x == null || y == null) return false;
                return string.Equals(x.LoginProviderId, y.LoginProviderId, StringComparison.Ordinal);
            }

            public int GetHashCode(RegisteredClaim obj)
            {
                if (obj == null) return 0;
                return obj.LoginProviderId.GetHashCode();
            }
        }

        private void DialogAddNewClaim_Load(object sender, EventArgs e)
        {
            // Each entry shows the provider's name and holds the provider id as its value, which
            // the claim-name list filters on.
            var listOfIdentityProviderIds = _claims.Distinct(new RegisteredClaimProviderIdComparer()).Select(c => new KeyValuePair<string, string>(c.LoginProvider.Name, c.LoginProviderId)).ToList();
            identityProviderComboBox.DataSource = listOfIdentityProviderIds;

            CheckAndSetOkBtn();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Failures reported as VmoException are shown in a message box; other exceptions
                // propagate.
                _selectedRole.AddClaim(identityProviderComboBox.SelectedValue.ToString(), claimNameComboBox.SelectedValue.ToString(), claimValueTextBox.Text);
            }
            catch (VmoException ex)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
            }
            DialogResult = DialogResult.OK;
        }

        private void identityProviderComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Lists only this provider's claims, ordered by DisplayName; an entry shows its
            // DisplayName, or its Name when DisplayName is empty, and its value is always the Name
            // passed to AddClaim.
            var datasource = _claims.Where(c => c.LoginProviderId == identityProviderComboBox.SelectedValue.ToString()).OrderBy(c => c.DisplayName).Select(c => new KeyValuePair<string, string>(string.IsNullOrEmpty(c.DisplayName) ? c.Name : c.DisplayName, c.Name)).ToList();
            claimNameComboBox.DataSource = datasource;
            CheckAndSetOkBtn();
        }

        protected override string GetHelpTopic()
        {
            return "DialogAddNewClaim";
        }

        private void claimValueTextBox_TextChanged(object sender, EventArgs e)
        {
            CheckAndSetOkBtn();
        }

        private void claimNameComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckAndSetOkBtn();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogAddNewClaim));
            this.claimValueTextBox = new System.Windows.Forms.TextBox();
            this.btnAddNewClaimOk = new System.Windows.Forms.Button();
            this.btnAddNewClaimCancel = new System.Windows.Forms.Button();
            this.identityProviderComboBox = new System.Windows.Forms.ComboBox();
            this.claimNameComboBox = new System.Windows.Forms.ComboBox();
            this.lblExternalIdp = new System.Windows.Forms.Label();
            this.lblClaimName = new System.Windows.Forms.Label();
            this.lblClaimValue = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // claimValueTextBox
            // 
            resources.ApplyResources(this.claimValueTextBox, "claimValueTextBox");
            this.claimValueTextBox.Name = "claimValueTextBox";
            this.claimValueTextBox.TextChanged += new System.EventHandler(this.claimValueTextBox_TextChanged);
            // 
            // btnAddNewClaimOk
            // 
            resources.ApplyResources(this.btnAddNewClaimOk, "btnAddNewClaimOk");
            this.btnAddNewClaimOk.Name = "btnAddNewClaimOk";
            this.btnAddNewClaimOk.UseVisualStyleBackColor = true;
            this.btnAddNewClaimOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnAddNewClaimCancel
            // 
            this.btnAddNewClaimCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnAddNewClaimCancel, "btnAddNewClaimCancel");
            this.btnAddNewClaimCancel.Name = "btnAddNewClaimCancel";
            this.btnAddNewClaimCancel.UseVisualStyleBackColor = true;
            // 
            // identityProviderComboBox
            // 
            this.identityProviderComboBox.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.identityProviderComboBox.DisplayMember = "Key";
            this.identityProviderComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.identityProviderComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.identityProviderComboBox, "identityProviderComboBox");
            this.identityProviderComboBox.Name = "identityProviderComboBox";
            this.identityProviderComboBox.ValueMember = "Value";
            this.identityProviderComboBox.SelectedIndexChanged += new System.EventHandler(this.identityProviderComboBox_SelectedIndexChanged);
            // 
            // claimNameComboBox
            // 
            this.claimNameComboBox.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.claimNameComboBox.DisplayMember = "Key";
            this.claimNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.claimNameComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.claimNameComboBox, "claimNameComboBox");
            this.claimNameComboBox.Name = "claimNameComboBox";
            this.claimNameComboBox.ValueMember = "Value";
            this.claimNameComboBox.SelectedIndexChanged += new System.EventHandler(this.claimNameComboBox_SelectedIndexChanged);
            // 
            // lblExternalIdp
            // 
            resources.ApplyResources(this.lblExternalIdp, "lblExternalIdp");
            this.lblExternalIdp.Name = "lblExternalIdp";
            // 
            // lblClaimName
            // 
            resources.ApplyResources(this.lblClaimName, "lblClaimName");
            this.lblClaimName.Name = "lblClaimName";
            // 
            // lblClaimValue
            // 
            resources.ApplyResources(this.lblClaimValue, "lblClaimValue");
            this.lblClaimValue.Name = "lblClaimValue";
            // 
            // DialogAddNewClaim
            // 
            this.AcceptButton = this.btnAddNewClaimOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnAddNewClaimCancel;
            this.Controls.Add(this.lblClaimValue);
            this.Controls.Add(this.lblClaimName);
            this.Controls.Add(this.lblExternalIdp);
            this.Controls.Add(this.claimNameComboBox);
            this.Controls.Add(this.identityProviderComboBox);
            this.Controls.Add(this.btnAddNewClaimCancel);
            this.Controls.Add(this.btnAddNewClaimOk);
            this.Controls.Add(this.claimValueTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogAddNewClaim";
            this.Load += new System.EventHandler(this.DialogAddNewClaim_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
