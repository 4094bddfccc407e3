/*
 * Designer half of the event-picker dialog. It creates the Cancel and OK buttons and an anchored
 * tree sorted ascending by TreeSortComparer. It wires the tree's AfterSelect to the handler in the
 * other half and disposes the component container on close.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using System.ComponentModel;


namespace VideoOS.Administration.AddIn
{
    public partial class DialogUserDefinedEventsOnSite
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in InitializeComponent, so only the base disposal does
            // any work here.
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
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(DialogUserDefinedEventsOnSite));
            Infragistics.Win.UltraWinTree.Override ovr = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer =
                new VideoOS.Administration.Controls.TreeSortComparer();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.userDefinedEventTree = new VideoOS.Administration.Controls.UserDefinedEventTreeVmo();
            ((System.ComponentModel.ISupportInitialize)(this.userDefinedEventTree)).BeginInit();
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
            // 
            // userDefinedEventTree
            // 
            resources.ApplyResources(this.userDefinedEventTree, "userDefinedEventTree");
            this.userDefinedEventTree.Name = "userDefinedEventTree";
            ovr.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            ovr.SortComparer = treeSortComparer;
            this.userDefinedEventTree.Override = ovr;
            this.userDefinedEventTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.userDefinedEventTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.siteTree_AfterSelect);
            this.userDefinedEventTree.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Bottom)
                                                                 | AnchorStyles.Left)
                                                                | AnchorStyles.Right));
            // 
            // DialogUserDefinedEventsOnSite
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.userDefinedEventTree);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogUserDefinedEventsOnSite";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.userDefinedEventTree)).EndInit();
            this.ResumeLayout(false);
        }

        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnOk;
        /// <summary>
        /// Filled only by LoadTreeUserDefinedEventTree in the other half of this class.
        /// </summary>
        private VideoOS.Administration.Controls.UserDefinedEventTreeVmo userDefinedEventTree;
        #endregion
    }
}
