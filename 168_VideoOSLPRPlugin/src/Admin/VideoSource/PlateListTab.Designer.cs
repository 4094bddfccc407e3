namespace VideoOS.LPR.Plugin.Admin.VideoSource {
    partial class PlateListTab {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlateListTab));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pnlLists = new System.Windows.Forms.Panel();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnDeselectAll = new System.Windows.Forms.Button();
            this.clbLists = new System.Windows.Forms.CheckedListBox();
            this.lblAllLists = new System.Windows.Forms.Label();
            this.rbSelectedLists = new System.Windows.Forms.RadioButton();
            this.rbAllLists = new System.Windows.Forms.RadioButton();
            this.lblListFail = new System.Windows.Forms.Label();
            this.btnTestSettings = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.pnlLists.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pnlLists);
            this.groupBox1.Controls.Add(this.lblAllLists);
            this.groupBox1.Controls.Add(this.rbSelectedLists);
            this.groupBox1.Controls.Add(this.rbAllLists);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // pnlLists
            // 
            this.pnlLists.Controls.Add(this.btnSelectAll);
            this.pnlLists.Controls.Add(this.btnDeselectAll);
            this.pnlLists.Controls.Add(this.clbLists);
            resources.ApplyResources(this.pnlLists, "pnlLists");
            this.pnlLists.Name = "pnlLists";
            // 
            // btnSelectAll
            // 
            resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnDeselectAll
            // 
            resources.ApplyResources(this.btnDeselectAll, "btnDeselectAll");
            this.btnDeselectAll.Name = "btnDeselectAll";
            this.btnDeselectAll.UseVisualStyleBackColor = true;
            this.btnDeselectAll.Click += new System.EventHandler(this.btnDeselectAll_Click);
            // 
            // clbLists
            // 
            this.clbLists.CheckOnClick = true;
            resources.ApplyResources(this.clbLists, "clbLists");
            this.clbLists.Name = "clbLists";
            this.clbLists.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbLists_ItemCheck);
            // 
            // lblAllLists
            // 
            resources.ApplyResources(this.lblAllLists, "lblAllLists");
            this.lblAllLists.Name = "lblAllLists";
            // 
            // rbSelectedLists
            // 
            resources.ApplyResources(this.rbSelectedLists, "rbSelectedLists");
            this.rbSelectedLists.Name = "rbSelectedLists";
            this.rbSelectedLists.UseVisualStyleBackColor = true;
            this.rbSelectedLists.CheckedChanged += new System.EventHandler(this.rbSelectedLists_CheckedChanged);
            // 
            // rbAllLists
            // 
            resources.ApplyResources(this.rbAllLists, "rbAllLists");
            this.rbAllLists.Checked = true;
            this.rbAllLists.Name = "rbAllLists";
            this.rbAllLists.TabStop = true;
            this.rbAllLists.UseVisualStyleBackColor = true;
            this.rbAllLists.CheckedChanged += new System.EventHandler(this.rbAllLists_CheckedChanged);
            // 
            // lblListFail
            // 
            this.lblListFail.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.lblListFail, "lblListFail");
            this.lblListFail.Name = "lblListFail";
            // 
            // btnTestSettings
            // 
            resources.ApplyResources(this.btnTestSettings, "btnTestSettings");
            this.btnTestSettings.Name = "btnTestSettings";
            this.btnTestSettings.UseVisualStyleBackColor = true;
            this.btnTestSettings.Click += new System.EventHandler(this.btnTestSettings_Click);
            // 
            // PlateListTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblListFail);
            this.Controls.Add(this.btnTestSettings);
            this.Controls.Add(this.groupBox1);
            this.Name = "PlateListTab";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.pnlLists.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckedListBox clbLists;
        private System.Windows.Forms.RadioButton rbAllLists;
        private System.Windows.Forms.RadioButton rbSelectedLists;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.Button btnDeselectAll;
        private System.Windows.Forms.Label lblAllLists;
        private System.Windows.Forms.Button btnTestSettings;
        private System.Windows.Forms.Label lblListFail;
        private System.Windows.Forms.Panel pnlLists;
    }
}
