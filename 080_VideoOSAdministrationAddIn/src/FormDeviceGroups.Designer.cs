using Infragistics.Win;

namespace VideoOS.Administration.AddIn
{
    partial class FormDeviceGroups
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
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDeviceGroups));
            Infragistics.Win.UltraWinTree.Override TreeDeviceGroups_Override = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.TreeDeviceGroups = new VideoOS.Administration.Controls.DevicesTree();
            this.btnDeleteGroup = new System.Windows.Forms.Button();
            this.btnRenameGroup = new System.Windows.Forms.Button();
            this.btnAddGroup = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.TreeDeviceGroups)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            // 
            // TreeDeviceGroups
            // 
            resources.ApplyResources(this.TreeDeviceGroups, "TreeDeviceGroups");
            this.TreeDeviceGroups.HideSelection = false;
            this.TreeDeviceGroups.Name = "TreeDeviceGroups";
            TreeDeviceGroups_Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            TreeDeviceGroups_Override.SortComparer = treeSortComparer1;
            this.TreeDeviceGroups.Override = TreeDeviceGroups_Override;
            this.TreeDeviceGroups.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.Default;
            this.TreeDeviceGroups.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.TreeDeviceGroups_AfterSelect);
            // 
            // btnDeleteGroup
            // 
            resources.ApplyResources(this.btnDeleteGroup, "btnDeleteGroup");
            this.btnDeleteGroup.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Folder_delete;
            this.btnDeleteGroup.Name = "btnDeleteGroup";
            this.toolTip1.SetToolTip(this.btnDeleteGroup, resources.GetString("btnDeleteGroup.ToolTip"));
            this.btnDeleteGroup.UseVisualStyleBackColor = true;
            this.btnDeleteGroup.Click += new System.EventHandler(this.btnRemoveGroup_Click);
            // 
            // btnRenameGroup
            // 
            resources.ApplyResources(this.btnRenameGroup, "btnRenameGroup");
            this.btnRenameGroup.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Folder_rename;
            this.btnRenameGroup.Name = "btnRenameGroup";
            this.toolTip1.SetToolTip(this.btnRenameGroup, resources.GetString("btnRenameGroup.ToolTip"));
            this.btnRenameGroup.UseVisualStyleBackColor = true;
            this.btnRenameGroup.Click += new System.EventHandler(this.btnRenameGroup_Click);
            // 
            // btnAddGroup
            // 
            resources.ApplyResources(this.btnAddGroup, "btnAddGroup");
            this.btnAddGroup.Image = global::VideoOS.Administration.AddIn.Properties.Resources.Folder_add;
            this.btnAddGroup.Name = "btnAddGroup";
            this.toolTip1.SetToolTip(this.btnAddGroup, resources.GetString("btnAddGroup.ToolTip"));
            this.btnAddGroup.UseVisualStyleBackColor = true;
            this.btnAddGroup.Click += new System.EventHandler(this.btnAddGroup_Click);
            // 
            // FormDeviceGroups
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.TreeDeviceGroups);
            this.Controls.Add(this.btnDeleteGroup);
            this.Controls.Add(this.btnRenameGroup);
            this.Controls.Add(this.btnAddGroup);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDeviceGroups";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.TreeDeviceGroups)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraButton cmdOK;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private System.Windows.Forms.Button btnAddGroup;
        private System.Windows.Forms.Button btnRenameGroup;
        private System.Windows.Forms.Button btnDeleteGroup;
        private Controls.DevicesTree TreeDeviceGroups;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
