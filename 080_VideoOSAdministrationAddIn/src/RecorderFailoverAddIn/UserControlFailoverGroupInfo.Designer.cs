namespace VideoOS.Administration.AddIn.RecorderFailoverAddIn
{
    partial class UserControlFailoverGroupInfo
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlFailoverGroupInfo));
            this.grpRecorderFailoverGroup = new global::Infragistics.Win.Misc.UltraGroupBox();
            this.failoverGroupIdTxt = new global::Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.txtDescription = new global::Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblDescription = new global::Infragistics.Win.Misc.UltraLabel();
            this.txtName = new global::Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblName = new global::Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.grpRecorderFailoverGroup)).BeginInit();
            this.grpRecorderFailoverGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.failoverGroupIdTxt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).BeginInit();
            this.SuspendLayout();
            // 
            // grpRecorderFailoverGroup
            // 
            resources.ApplyResources(this.grpRecorderFailoverGroup, "grpRecorderFailoverGroup");
            this.grpRecorderFailoverGroup.BackColorInternal = System.Drawing.SystemColors.Control;
            this.grpRecorderFailoverGroup.Controls.Add(this.failoverGroupIdTxt);
            this.grpRecorderFailoverGroup.Controls.Add(this.txtDescription);
            this.grpRecorderFailoverGroup.Controls.Add(this.lblDescription);
            this.grpRecorderFailoverGroup.Controls.Add(this.txtName);
            this.grpRecorderFailoverGroup.Controls.Add(this.lblName);
            this.grpRecorderFailoverGroup.Name = "grpRecorderFailoverGroup";
            // 
            // failoverGroupIdTxt
            // 
            resources.ApplyResources(this.failoverGroupIdTxt, "failoverGroupIdTxt");
            this.failoverGroupIdTxt.Name = "failoverGroupIdTxt";
            this.failoverGroupIdTxt.ReadOnly = true;
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // txtName
            //
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 256;
            this.txtName.Name = "txtName";
            this.txtName.ValueChanged += new System.EventHandler(this.txtName_ValueChanged);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // UserControlFailoverGroupInfo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpRecorderFailoverGroup);
            this.Name = "UserControlFailoverGroupInfo";
            ((System.ComponentModel.ISupportInitialize)(this.grpRecorderFailoverGroup)).EndInit();
            this.grpRecorderFailoverGroup.ResumeLayout(false);
            this.grpRecorderFailoverGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.failoverGroupIdTxt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
        private global::Infragistics.Win.Misc.UltraGroupBox grpRecorderFailoverGroup;
        private global::Infragistics.Win.UltraWinEditors.UltraTextEditor failoverGroupIdTxt;
        private global::Infragistics.Win.UltraWinEditors.UltraTextEditor txtDescription;
        private global::Infragistics.Win.Misc.UltraLabel lblDescription;
        private global::Infragistics.Win.UltraWinEditors.UltraTextEditor txtName;
        private global::Infragistics.Win.Misc.UltraLabel lblName;
    }
}
