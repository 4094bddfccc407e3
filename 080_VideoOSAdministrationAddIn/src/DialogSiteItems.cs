/*
 * A modal dialog for choosing exactly one site from a sorted tree of sites. The caller must call
 * LoadTreeSites before ShowDialog, because the constructor only builds the empty controls. OK
 * starts disabled. The AfterSelect handler enables it only while a single node whose Tag is a
 * SiteInfo is selected. After the dialog closes, SelectedId returns that node's key, or an empty
 * string when the selection is not exactly one node.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Administration.WpfControls;
using VideoOS.Management.VmoClient;
using System.ComponentModel;


namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Subclass Form
    /// </summary>
    public class DialogSiteItems : VideoOS.Common.Controls.HelpForm
    {
        public DialogSiteItems()
        {
            InitializeComponent();
        }

        public void LoadTreeSites()
        {
            Text = Properties.Pickers.PickSite;
            // The management server is fetched through HandledVmoAccess, and the call blocks on
            // Result, so the UI thread waits until the server object is available.
            siteTree.Load(
                HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer).Result,
                StaticApp.App.ImageList, false, true);
        }

        private void siteTree_AfterSelect(object sender, SelectEventArgs e)
        {
            if (e.NewSelections.Count == 1)
            {
                // A single selected node whose Tag is not a SiteInfo keeps OK disabled, so only
                // site nodes can be confirmed.
                btnOk.Enabled = e.NewSelections[0].Tag is VideoOS.Administration.Controls.SiteInfo;
                return;
            }

            // Reached when zero nodes or several nodes are selected.
            btnOk.Enabled = false;
        }

        public string SelectedId
        {
            get
            {
                // Empty is returned when there is no single selection. This property does not
                // check the node's Tag itself and relies on the OK gating above.
                string selectedId = string.Empty;
                if (siteTree.SelectedNodes.Count == 1)
                {
                    // The node key is returned unchanged. PickerSite stores it as the selection
                    // string and later parses it as a GUID.
                    selectedId = siteTree.SelectedNodes[0].Key;
                }
                return selectedId;
            }
        }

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
                new System.ComponentModel.ComponentResourceManager(typeof(DialogSiteItems));
            Infragistics.Win.UltraWinTree.Override ovr = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer =
                new VideoOS.Administration.Controls.TreeSortComparer();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.siteTree = new VideoOS.Administration.Controls.SitesTree();
            ((System.ComponentModel.ISupportInitialize)(this.siteTree)).BeginInit();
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
            this.btnOk.Enabled = false;
            // 
            // siteTree
            // 
            resources.ApplyResources(this.siteTree, "siteTree");
            this.siteTree.Name = "siteTree";
            ovr.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            ovr.SortComparer = treeSortComparer;
            this.siteTree.Override = ovr;
            this.siteTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.siteTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.siteTree_AfterSelect);
            this.siteTree.Anchor = ((AnchorStyles) (((AnchorStyles.Top | AnchorStyles.Bottom)
                                                      | AnchorStyles.Left)
                                                     | AnchorStyles.Right));
            // 
            // DialogSiteItems
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.siteTree);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogSiteItems";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.siteTree)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnOk;
        private VideoOS.Administration.Controls.SitesTree siteTree;


    }
}
