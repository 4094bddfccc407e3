using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Administration.AddIn
{
    partial class AddBasicUserDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddBasicUserDialog));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.BasicUserDataGridView = new System.Windows.Forms.DataGridView();
            this.ColumnBasicUserGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnSelectBasicUser = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnBasicUserName = new VideoOS.Common.Controls.DataGridViewTextAndImageColumn();
            this.lblSelectUser = new System.Windows.Forms.Label();
            this.btnNewBasicUser = new System.Windows.Forms.Button();
            this.dataGridViewTextAndImageColumn1 = new VideoOS.Common.Controls.DataGridViewTextAndImageColumn();
            ((System.ComponentModel.ISupportInitialize)(this.BasicUserDataGridView)).BeginInit();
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
            // BasicUserDataGridView
            // 
            this.BasicUserDataGridView.AllowUserToAddRows = false;
            this.BasicUserDataGridView.AllowUserToDeleteRows = false;
            this.BasicUserDataGridView.AllowUserToOrderColumns = true;
            this.BasicUserDataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this.BasicUserDataGridView, "BasicUserDataGridView");
            this.BasicUserDataGridView.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.BasicUserDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.BasicUserDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.BasicUserDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnBasicUserGuid,
            this.ColumnSelectBasicUser,
            this.ColumnBasicUserName});
            this.BasicUserDataGridView.MultiSelect = false;
            this.BasicUserDataGridView.Name = "BasicUserDataGridView";
            this.BasicUserDataGridView.RowHeadersVisible = false;
            this.BasicUserDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // ColumnBasicUserGuid
            // 
            resources.ApplyResources(this.ColumnBasicUserGuid, "ColumnBasicUserGuid");
            this.ColumnBasicUserGuid.Name = "ColumnBasicUserGuid";
            // 
            // ColumnSelectBasicUser
            // 
            this.ColumnSelectBasicUser.FillWeight = 30F;
            resources.ApplyResources(this.ColumnSelectBasicUser, "ColumnSelectBasicUser");
            this.ColumnSelectBasicUser.Name = "ColumnSelectBasicUser";
            // 
            // ColumnBasicUserName
            // 
            this.ColumnBasicUserName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnBasicUserName.FillWeight = 30F;
            resources.ApplyResources(this.ColumnBasicUserName, "ColumnBasicUserName");
            this.ColumnBasicUserName.Image = null;
            this.ColumnBasicUserName.ImageOffset = 0;
            this.ColumnBasicUserName.Name = "ColumnBasicUserName";
            // 
            // lblSelectUser
            // 
            resources.ApplyResources(this.lblSelectUser, "lblSelectUser");
            this.lblSelectUser.Name = "lblSelectUser";
            // 
            // btnNewBasicUser
            // 
            resources.ApplyResources(this.btnNewBasicUser, "btnNewBasicUser");
            this.btnNewBasicUser.Name = "btnNewBasicUser";
            this.btnNewBasicUser.UseVisualStyleBackColor = true;
            this.btnNewBasicUser.Click += new System.EventHandler(this.btnNewBasicUser_Click);
            // 
            // dataGridViewTextAndImageColumn1
            // 
            this.dataGridViewTextAndImageColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextAndImageColumn1.FillWeight = 30F;
            resources.ApplyResources(this.dataGridViewTextAndImageColumn1, "dataGridViewTextAndImageColumn1");
            this.dataGridViewTextAndImageColumn1.Image = null;
            this.dataGridViewTextAndImageColumn1.ImageOffset = 0;
            this.dataGridViewTextAndImageColumn1.Name = "dataGridViewTextAndImageColumn1";
            // 
            // AddBasicUserDialog
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnNewBasicUser);
            this.Controls.Add(this.lblSelectUser);
            this.Controls.Add(this.BasicUserDataGridView);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddBasicUserDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AddBasicUserDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.BasicUserDataGridView)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnOk;
        private System.Windows.Forms.DataGridView BasicUserDataGridView;
        private System.Windows.Forms.Label lblSelectUser;
        private System.Windows.Forms.Button btnNewBasicUser;
        private VideoOS.Common.Controls.DataGridViewTextAndImageColumn dataGridViewTextAndImageColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnBasicUserGuid;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnSelectBasicUser;
        private VideoOS.Common.Controls.DataGridViewTextAndImageColumn ColumnBasicUserName;
    }
}
