/*
 * Lets the user pick one view layout from a sorted tree and returns it to the caller. On load the
 * tree gets the shared image list and is filled, while OK stays disabled until the AfterSelect
 * handler sees a selected node whose Tag is a ViewLayoutInfoTree. OK sets DialogResult.OK, after
 * which the caller reads SelectedLayout. The cancel button is wired as the form's CancelButton and
 * closes the dialog with DialogResult.Cancel.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Dialog to select a view layout. The dialog shows a tree view with layouts.
    /// </summary>
    public class DialogLayout : HelpForm
    {
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraButton cmdOK;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private VideoOS.Administration.Controls.LayoutTree layoutTree1;

        public DialogLayout()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        private void DialogLayoutPicker_Load(object sender, EventArgs e)
        {
            //--- Set images on all trees ---
            this.layoutTree1.ImageList = StaticApp.App.ImageList;

            // Starts disabled so SelectedLayout cannot be read before a layout node is chosen;
            // layoutTree1_AfterSelect turns it back on.
            cmdOK.Enabled = false;
            try
            {
                this.layoutTree1.Load(false);
            }
            catch (VmoException ex)
            {
                // A failed load is reported, but the dialog stays open with OK still disabled.
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
            }
        }

        /// <summary>
        /// The layout selected in the tree.
        /// </summary>
        public ViewLayout SelectedLayout
        {
            get
            {
                // Requires at least one selected node whose Tag is a ViewLayoutInfoTree. The OK
                // gating in layoutTree1_AfterSelect ensures this when the dialog closes with OK;
                // read at any other time, the index or the cast can throw.
                ViewLayoutInfoTree node = (ViewLayoutInfoTree)((UltraTreeNode)this.layoutTree1.SelectedNodes[0]).Tag;
                return node.ViewLayout;
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void layoutTree1_AfterSelect(object sender, SelectEventArgs e)
        {
            // Nodes whose Tag is null or of another type keep OK disabled, so neither the button
            // nor Enter (the AcceptButton) can confirm anything but an actual layout.
            cmdOK.Enabled = layoutTree1.SelectedNodes.Count > 0
            && layoutTree1.SelectedNodes[0].Tag != null
            && layoutTree1.SelectedNodes[0].Tag is ViewLayoutInfoTree;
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogLayout));
            Infragistics.Win.UltraWinTree.Override _ultraTreeOverride = new Infragistics.Win.UltraWinTree.Override();
            TreeSortComparer _treeSortComparer = new TreeSortComparer();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.layoutTree1 = new VideoOS.Administration.Controls.LayoutTree();
            ((System.ComponentModel.ISupportInitialize)(this.layoutTree1)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            // 
            // layoutTree1
            // 
            resources.ApplyResources(this.layoutTree1, "layoutTree1");
            this.layoutTree1.Name = "layoutTree1";
            _ultraTreeOverride.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            _ultraTreeOverride.SortComparer = _treeSortComparer;
            this.layoutTree1.Override = _ultraTreeOverride;
            this.layoutTree1.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.layoutTree1.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.layoutTree1_AfterSelect);
            // 
            // DialogLayout
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.layoutTree1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogLayout";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogLayoutPicker_Load);
            ((System.ComponentModel.ISupportInitialize)(this.layoutTree1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
