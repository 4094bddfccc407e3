/*
 * Shows a tree built by the caller in an OK/Cancel dialog, using the caller's image list, caption
 * and help topic. Callers add nodes through Tree, and the nodes are kept in ascending order by
 * TreeSortComparer. A caller may preselect a node with SelectNodeByKey and reads the selection
 * after the dialog closes.
 */
namespace VideoOS.Administration.AddIn
{
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinTree;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using VideoOS.Administration.Controls;
    using VideoOS.Common.Controls;

    public class DialogGenericTree : HelpForm
    {
        private string helpTopicId;
        private IContainer components;
        private UltraButton btnCancel;
        private UltraButton btnOk;
        private UltraTree tree;

        public DialogGenericTree(ImageList imageList, string caption, string helpTopicId)
        {
            this.InitializeComponent();
            this.tree.ImageList = imageList;
            // The comparer and sort order are set after InitializeComponent, so they apply to the
            // nodes that callers add later through Tree.
            this.tree.Override.SortComparer = new TreeSortComparer();
            this.tree.Override.Sort = SortType.Ascending;
            base.Text = caption;
            this.helpTopicId = helpTopicId;
        }

        /// <summary>
        /// Overrides the help lookup to return the topic id given to the constructor.
        /// </summary>
        protected override string GetHelpTopic()
        {
            return this.helpTopicId;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(DialogGenericTree));
            this.tree = new UltraTree();
            this.btnCancel = new UltraButton();
            this.btnOk = new UltraButton();
            ((ISupportInitialize) this.tree).BeginInit();
            base.SuspendLayout();
            manager.ApplyResources(this.tree, "tree");
            this.tree.HideSelection = false;
            this.tree.Name = "tree";
            manager.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            manager.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Name = "btnOk";
            base.AcceptButton = this.btnOk;
            manager.ApplyResources(this, "$this");
            base.CancelButton = this.btnCancel;
            base.Controls.Add(this.tree);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOk);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DialogGenericTree";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            ((ISupportInitialize) this.tree).EndInit();
            base.ResumeLayout(false);
        }

        public void SelectNodeByKey(string key)
        {
            UltraTreeNode nodeByKey = this.tree.GetNodeByKey(key);
            // An unknown key leaves the current selection unchanged; a matching node is selected,
            // made the active node and scrolled into view.
            if (nodeByKey != null)
            {
                nodeByKey.Selected = true;
                this.tree.ActiveNode = nodeByKey;
                nodeByKey.BringIntoView();
            }
        }

        public UltraTree Tree
        {
            get
            {
                return this.tree;
            }
        }
    }
}
