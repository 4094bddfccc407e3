namespace VideoOS.Administration.AddIn
{
    partial class UserControlBasicUserInfo
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlBasicUserInfo));
            System.Windows.Forms.DataGridViewCellStyle columnHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblStatus = new System.Windows.Forms.Label();
            this.comboStatus = new System.Windows.Forms.ComboBox();
            this.cbForceChangePassword = new System.Windows.Forms.CheckBox();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.lblLockedReason = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.claimsGroupBox = new System.Windows.Forms.GroupBox();
            this.cbShowRegisteredClaimsOnly = new System.Windows.Forms.CheckBox();
            this.dtGridViewUserClaims = new System.Windows.Forms.DataGridView();
            this.externalIdpColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.claimNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.claimValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanel1.SuspendLayout();
            this.claimsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridViewUserClaims)).BeginInit();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // comboStatus
            // 
            this.comboStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStatus.FormattingEnabled = true;
            this.comboStatus.Items.AddRange(new object[] {
            resources.GetString("comboStatus.Items"),
            resources.GetString("comboStatus.Items1")});
            resources.ApplyResources(this.comboStatus, "comboStatus");
            this.comboStatus.Name = "comboStatus";
            this.comboStatus.SelectedIndexChanged += new System.EventHandler(this.comboStatus_SelectedIndexChanged);
            // 
            // cbForceChangePassword
            // 
            resources.ApplyResources(this.cbForceChangePassword, "cbForceChangePassword");
            this.cbForceChangePassword.Name = "cbForceChangePassword";
            this.cbForceChangePassword.UseVisualStyleBackColor = true;
            this.cbForceChangePassword.CheckedChanged += new System.EventHandler(this.cbForceChangePassword_CheckedChanged);
            // 
            // txtDescription
            // 
            this.txtDescription.AcceptsReturn = true;
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.TextChanged += new System.EventHandler(this.txtDescription_TextChanged);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            this.txtName.ReadOnly = true;
            this.txtName.TabStop = false;
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // lblLockedReason
            // 
            resources.ApplyResources(this.lblLockedReason, "lblLockedReason");
            this.lblLockedReason.ForeColor = System.Drawing.Color.FromArgb(143, 5, 5);
            this.lblLockedReason.Name = "lblLockedReason";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblLockedReason, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.comboStatus, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.lblStatus, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.cbForceChangePassword, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.lblDescription, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtName, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblName, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtDescription, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.claimsGroupBox, 0, 8);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // claimsGroupBox
            // 
            resources.ApplyResources(this.claimsGroupBox, "claimsGroupBox");
            this.claimsGroupBox.Controls.Add(this.cbShowRegisteredClaimsOnly);
            this.claimsGroupBox.Controls.Add(this.dtGridViewUserClaims);
            this.claimsGroupBox.Name = "claimsGroupBox";
            this.claimsGroupBox.TabStop = false;
            // 
            // cbShowRegisteredClaimsOnly
            // 
            resources.ApplyResources(this.cbShowRegisteredClaimsOnly, "cbShowRegisteredClaimsOnly");
            this.cbShowRegisteredClaimsOnly.Name = "cbShowRegisteredClaimsOnly";
            this.cbShowRegisteredClaimsOnly.UseVisualStyleBackColor = true;
            this.cbShowRegisteredClaimsOnly.CheckedChanged += new System.EventHandler(this.cbShowRegisteredClaimsOnly_CheckedChanged);
            // 
            // dtGridViewUserClaims
            // 
            this.dtGridViewUserClaims.AllowUserToAddRows = false;
            this.dtGridViewUserClaims.AllowUserToDeleteRows = false;
            this.dtGridViewUserClaims.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dtGridViewUserClaims, "dtGridViewUserClaims");
            this.dtGridViewUserClaims.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtGridViewUserClaims.BackgroundColor = System.Drawing.Color.White;
            this.dtGridViewUserClaims.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dtGridViewUserClaims.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            columnHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeadersCellStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeadersCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            columnHeadersCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtGridViewUserClaims.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            this.dtGridViewUserClaims.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dtGridViewUserClaims.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.externalIdpColumn,
            this.claimNameColumn,
            this.claimValueColumn});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dtGridViewUserClaims.DefaultCellStyle = defaultCellStyle;
            this.dtGridViewUserClaims.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dtGridViewUserClaims.EnableHeadersVisualStyles = false;
            this.dtGridViewUserClaims.MultiSelect = false;
            this.dtGridViewUserClaims.Name = "dtGridViewUserClaims";
            rowHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeadersCellStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeadersCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            rowHeadersCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtGridViewUserClaims.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
            this.dtGridViewUserClaims.RowHeadersVisible = false;
            this.dtGridViewUserClaims.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            // 
            // externalIdpColumn
            // 
            resources.ApplyResources(this.externalIdpColumn, "externalIdpColumn");
            this.externalIdpColumn.Name = "externalIdpColumn";
            this.externalIdpColumn.ReadOnly = true;
            // 
            // claimNameColumn
            // 
            resources.ApplyResources(this.claimNameColumn, "claimNameColumn");
            this.claimNameColumn.Name = "claimNameColumn";
            this.claimNameColumn.ReadOnly = true;
            // 
            // claimValueColumn
            // 
            resources.ApplyResources(this.claimValueColumn, "claimValueColumn");
            this.claimValueColumn.Name = "claimValueColumn";
            this.claimValueColumn.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.FillWeight = 97.68544F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.FillWeight = 99.92122F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.FillWeight = 102.3933F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // UserControlBasicUserInfo
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UserControlBasicUserInfo";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.claimsGroupBox.ResumeLayout(false);
            this.claimsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGridViewUserClaims)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.CheckBox cbForceChangePassword;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ComboBox comboStatus;
        private System.Windows.Forms.Label lblLockedReason;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.DataGridView dtGridViewUserClaims;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.GroupBox claimsGroupBox;
        private System.Windows.Forms.CheckBox cbShowRegisteredClaimsOnly;
        private System.Windows.Forms.DataGridViewTextBoxColumn externalIdpColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn claimNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn claimValueColumn;
    }
}
