namespace VideoOS.Administration.AddIn.RecorderFailoverAddIn
{
    partial class UserControlFailoverGroupSequence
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlFailoverGroupSequence));
            this.lblSpecifySequence = new System.Windows.Forms.Label();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.groupSequence = new System.Windows.Forms.GroupBox();
            this.treeSequence = new Infragistics.Win.UltraWinTree.UltraTree();
            this.groupSequence.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeSequence)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSpecifySequence
            // 
            resources.ApplyResources(this.lblSpecifySequence, "lblSpecifySequence");
            this.lblSpecifySequence.Name = "lblSpecifySequence";
            // 
            // btnMoveUp
            // 
            resources.ApplyResources(this.btnMoveUp, "btnMoveUp");
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.UseVisualStyleBackColor = true;
            this.btnMoveUp.Click += new System.EventHandler(this.OnMoveUp);
            // 
            // btnMoveDown
            // 
            resources.ApplyResources(this.btnMoveDown, "btnMoveDown");
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.OnMoveDown);
            // 
            // groupSequence
            // 
            resources.ApplyResources(this.groupSequence, "groupSequence");
            this.groupSequence.Controls.Add(this.treeSequence);
            this.groupSequence.Controls.Add(this.btnMoveDown);
            this.groupSequence.Controls.Add(this.lblSpecifySequence);
            this.groupSequence.Controls.Add(this.btnMoveUp);
            this.groupSequence.Name = "groupSequence";
            this.groupSequence.TabStop = false;
            // 
            // treeSequence
            // 
            resources.ApplyResources(this.treeSequence, "treeSequence");
            this.treeSequence.FullRowSelect = true;
            this.treeSequence.HideSelection = false;
            this.treeSequence.Name = "treeSequence";
            // 
            // UserControlFailoverGroupSequence
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupSequence);
            this.Name = "UserControlFailoverGroupSequence";
            this.groupSequence.ResumeLayout(false);
            this.groupSequence.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeSequence)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        
        private System.Windows.Forms.Label lblSpecifySequence;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.Button btnMoveDown;
        private System.Windows.Forms.GroupBox groupSequence;
        private Infragistics.Win.UltraWinTree.UltraTree treeSequence;
    }
}
