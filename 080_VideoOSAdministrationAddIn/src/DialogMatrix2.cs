/*
 * Shows a modal dialog holding a sorted MatrixTree, with OK and Cancel buttons that close it with
 * the matching DialogResult. Enter and Escape map to those buttons through AcceptButton and
 * CancelButton. The form itself loads nothing into the tree.
 */
namespace VideoOS.Administration.AddIn
{
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinTree;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using VideoOS.Administration.Controls;

    public class DialogMatrix2 : System.Windows.Forms.Form
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private UltraButton bntCancel;
        private UltraButton btnOk;
        private MatrixTree treeMatrix;

        /// <summary>
        /// Exposes the inner tree so that the code showing the dialog can work with its nodes
        /// before and after ShowDialog.
        /// </summary>
        public MatrixTree MatrixTree { get { return treeMatrix; } }

        public DialogMatrix2()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogMatrix2));
            Infragistics.Win.UltraWinTree.Override treeMatrix_Override = new Infragistics.Win.UltraWinTree.Override();
            TreeSortComparer treeMatrix_SortComparer = new TreeSortComparer();
            this.bntCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.treeMatrix = new VideoOS.Administration.Controls.MatrixTree();
            ((System.ComponentModel.ISupportInitialize)(this.treeMatrix)).BeginInit();
            this.SuspendLayout();
            // 
            // bntCancel
            // 
            this.bntCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.bntCancel, "bntCancel");
            this.bntCancel.Name = "bntCancel";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            // 
            // treeMatrix
            // 
            this.treeMatrix.HideSelection = false;
            resources.ApplyResources(this.treeMatrix, "treeMatrix");
            this.treeMatrix.Name = "treeMatrix";
            treeMatrix_Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            treeMatrix_Override.SortComparer = treeMatrix_SortComparer;
            this.treeMatrix.Override = treeMatrix_Override;
            this.treeMatrix.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            // 
            // DialogMatrix2
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bntCancel;
            this.Controls.Add(this.treeMatrix);
            this.Controls.Add(this.bntCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogMatrix2";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.treeMatrix)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
