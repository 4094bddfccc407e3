namespace VideoOS.Administration.AddIn
{
    partial class DialogDRARIVEL
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogDRARIVEL));
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTree.Override _override2 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lblSources = new Infragistics.Win.Misc.UltraLabel();
            this.treeDRARIVEL = new VideoOS.Administration.Controls.DRARIVELTree();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.lblSelected = new Infragistics.Win.Misc.UltraLabel();
            this.cmdRemove = new Infragistics.Win.Misc.UltraButton();
            this.cmdAdd = new Infragistics.Win.Misc.UltraButton();
            this.treeSelected = new Infragistics.Win.UltraWinTree.UltraTree();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeDRARIVEL)).BeginInit();
            this.pnlRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeSelected)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lblSources);
            this.splitContainer1.Panel1.Controls.Add(this.treeDRARIVEL);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pnlRight);
            // 
            // lblSources
            // 
            resources.ApplyResources(this.lblSources, "lblSources");
            this.lblSources.Name = "lblSources";
            // 
            // treeDRARIVEL
            // 
            this.treeDRARIVEL.AllowDrop = true;
            resources.ApplyResources(this.treeDRARIVEL, "treeDRARIVEL");
            this.treeDRARIVEL.FullRowSelect = true;
            this.treeDRARIVEL.HideSelection = false;
            this.treeDRARIVEL.Name = "treeDRARIVEL";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            _override1.SelectedNodeAppearance = appearance1;
            _override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            _override1.Sort = Infragistics.Win.UltraWinTree.SortType.Descending;
            _override1.SortComparer = treeSortComparer1;
            this.treeDRARIVEL.Override = _override1;
            this.treeDRARIVEL.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeDRARIVEL.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeCommon_AfterSelect);
            this.treeDRARIVEL.SelectionDragStart += new System.EventHandler(this.treeCommon_SelectionDragStart);
            this.treeDRARIVEL.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeCommon_DragDrop);
            this.treeDRARIVEL.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeCommon_DragEnter);
            this.treeDRARIVEL.DoubleClick += new System.EventHandler(this.treeCommon_DoubleClick);
            // 
            // pnlRight
            // 
            this.pnlRight.BackColor = System.Drawing.SystemColors.Control;
            this.pnlRight.Controls.Add(this.lblSelected);
            this.pnlRight.Controls.Add(this.cmdRemove);
            this.pnlRight.Controls.Add(this.cmdAdd);
            this.pnlRight.Controls.Add(this.treeSelected);
            resources.ApplyResources(this.pnlRight, "pnlRight");
            this.pnlRight.Name = "pnlRight";
            // 
            // lblSelected
            // 
            resources.ApplyResources(this.lblSelected, "lblSelected");
            this.lblSelected.Name = "lblSelected";
            // 
            // cmdRemove
            // 
            resources.ApplyResources(this.cmdRemove, "cmdRemove");
            appearance5.Image = resources.GetObject("appearance5.Image");
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            resources.ApplyResources(appearance5, "appearance5");
            appearance5.ForceApplyResources = "FontData|";
            this.cmdRemove.Appearance = appearance5;
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // cmdAdd
            // 
            resources.ApplyResources(this.cmdAdd, "cmdAdd");
            appearance2.Image = resources.GetObject("appearance2.Image");
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Right;
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "|FontData";
            this.cmdAdd.Appearance = appearance2;
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // treeSelected
            // 
            this.treeSelected.AllowDrop = true;
            resources.ApplyResources(this.treeSelected, "treeSelected");
            this.treeSelected.HideSelection = false;
            this.treeSelected.Name = "treeSelected";
            appearance3.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance3.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            _override2.SelectedNodeAppearance = appearance3;
            _override2.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            this.treeSelected.Override = _override2;
            this.treeSelected.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeSelected.ShowRootLines = false;
            this.treeSelected.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeSelected_AfterSelect);
            this.treeSelected.SelectionDragStart += new System.EventHandler(this.treeSelected_SelectionDragStart);
            this.treeSelected.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeSelected_DragDrop);
            this.treeSelected.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeSelected_DragEnter);
            this.treeSelected.DoubleClick += new System.EventHandler(this.treeSelected_DoubleClick);
            this.treeSelected.Enter += new System.EventHandler(this.treeSelected_Enter);
            this.treeSelected.Leave += new System.EventHandler(this.treeSelected_Leave);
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
            // DialogDRARIVEL
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogDRARIVEL";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogDRARIVEL_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeDRARIVEL)).EndInit();
            this.pnlRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeSelected)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlRight;
        private Infragistics.Win.Misc.UltraButton cmdOK;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private Infragistics.Win.Misc.UltraLabel lblSelected;
        private Infragistics.Win.Misc.UltraButton cmdRemove;
        private Infragistics.Win.Misc.UltraButton cmdAdd;
        private Infragistics.Win.UltraWinTree.UltraTree treeSelected;
        private VideoOS.Administration.Controls.DRARIVELTree treeDRARIVEL;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Infragistics.Win.Misc.UltraLabel lblSources;
    }
}
