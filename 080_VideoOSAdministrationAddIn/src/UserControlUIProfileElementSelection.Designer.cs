using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace VideoOS.Administration.AddIn
{
    partial class UserControlUIProfileElementSelection
    {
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

        #region Windows Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoOS.Administration.AddIn.UserControlUIProfileElementSelection));
            this.grpUIProfileElements = new Infragistics.Win.Misc.UltraGroupBox();
            this.uiElementsTree = new VideoOS.Administration.Controls.UIElementsTree();
            this.lblSelectedUIElements = new System.Windows.Forms.Label();
            this.cmdSelectNone = new System.Windows.Forms.Button();
            this.cmdSelectAll = new System.Windows.Forms.Button();
            this.lblAvailableUIElements = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.grpUIProfileElements)).BeginInit();
            this.grpUIProfileElements.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiElementsTree)).BeginInit();
            this.SuspendLayout();
            // 
            // grpUIProfileElements
            // 
            this.grpUIProfileElements.BackColorInternal = System.Drawing.SystemColors.Control;
            this.grpUIProfileElements.Controls.Add(this.uiElementsTree);
            this.grpUIProfileElements.Controls.Add(this.lblSelectedUIElements);
            this.grpUIProfileElements.Controls.Add(this.cmdSelectNone);
            this.grpUIProfileElements.Controls.Add(this.cmdSelectAll);
            this.grpUIProfileElements.Controls.Add(this.lblAvailableUIElements);
            resources.ApplyResources(this.grpUIProfileElements, "grpUIProfileElements");
            this.grpUIProfileElements.Name = "grpUIProfileElements";
            // 
            // uiElementsTree
            // 
            resources.ApplyResources(this.uiElementsTree, "uiElementsTree");
            this.uiElementsTree.Name = "uiElementsTree";
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            _override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            _override1.SortComparer = treeSortComparer1;
            this.uiElementsTree.Override = _override1;
            this.uiElementsTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.uiElementsTree.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.uiElementsTree_AfterCheck);
            // 
            // lblSelectedUIElements
            // 
            resources.ApplyResources(this.lblSelectedUIElements, "lblSelectedUIElements");
            this.lblSelectedUIElements.Name = "lblSelectedUIElements";
            // 
            // cmdSelectNone
            // 
            resources.ApplyResources(this.cmdSelectNone, "cmdSelectNone");
            this.cmdSelectNone.Name = "cmdSelectNone";
            this.cmdSelectNone.UseVisualStyleBackColor = true;
            this.cmdSelectNone.Click += new System.EventHandler(this.cmdSelectNone_Click);
            // 
            // cmdSelectAll
            // 
            resources.ApplyResources(this.cmdSelectAll, "cmdSelectAll");
            this.cmdSelectAll.Name = "cmdSelectAll";
            this.cmdSelectAll.UseVisualStyleBackColor = true;
            this.cmdSelectAll.Click += new System.EventHandler(this.cmdSelectAll_Click);
            // 
            // lblAvailableUIElements
            // 
            resources.ApplyResources(this.lblAvailableUIElements, "lblAvailableUIElements");
            this.lblAvailableUIElements.Name = "lblAvailableUIElements";
            // 
            // UserControlUIProfileElementSelection
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grpUIProfileElements);
            this.Name = "UserControlUIProfileElementSelection";
            ((System.ComponentModel.ISupportInitialize)(this.grpUIProfileElements)).EndInit();
            this.grpUIProfileElements.ResumeLayout(false);
            this.grpUIProfileElements.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uiElementsTree)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraGroupBox grpUIProfileElements;
        private System.Windows.Forms.Label lblSelectedUIElements;
        private System.Windows.Forms.Button cmdSelectNone;
        private System.Windows.Forms.Button cmdSelectAll;
        private System.Windows.Forms.Label lblAvailableUIElements;
        private VideoOS.Administration.Controls.UIElementsTree uiElementsTree;
    }
}
