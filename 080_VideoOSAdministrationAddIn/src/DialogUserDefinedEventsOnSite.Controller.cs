/*
 * This half of the dialog holds the logic for picking one user-defined event on a given site. The
 * site client passed to the constructor is kept and used only when LoadTreeUserDefinedEventTree
 * fills the tree, which must happen before ShowDialog. The selection handler enables OK only for a
 * single node tagged as a UserDefinedEventInfoTree. SelectedId and SelectedName then read the key
 * and the text of the single selected node.
 */
using Infragistics.Win.UltraWinTree;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public partial class DialogUserDefinedEventsOnSite : VideoOS.Common.Controls.HelpForm
    {
        private IVmoClient _site;

        public DialogUserDefinedEventsOnSite(IVmoClient site)
        {
            _site = site;
            InitializeComponent();
        }

        public void LoadTreeUserDefinedEventTree()
        {
            Text = Properties.Pickers.PickUserDefinedEvent;
            userDefinedEventTree.Load(_site);
        }

        /// <summary>
        /// Wired to userDefinedEventTree.AfterSelect in InitializeComponent, despite its name.
        /// </summary>
        private void siteTree_AfterSelect(object sender, SelectEventArgs e)
        {
            if (e.NewSelections.Count == 1)
            {
                btnOk.Enabled = e.NewSelections[0].Tag is VideoOS.Administration.Controls.UserDefinedEventInfoTree;
                return;
            }

            // Reached when zero nodes or several nodes are selected.
            btnOk.Enabled = false;
        }

        public string SelectedId
        {
            get
            {
                string selectedId = string.Empty;
                if (userDefinedEventTree.SelectedNodes.Count == 1)
                {
                    selectedId = userDefinedEventTree.SelectedNodes[0].Key;
                }
                return selectedId;
            }
        }

        /// <summary>
        /// Returns the node's display text, or empty unless exactly one node is selected. It is
        /// read alongside SelectedId from the same selected node.
        /// </summary>
        public string SelectedName
        {
            get
            {
                string selectedName = string.Empty;
                if (userDefinedEventTree.SelectedNodes.Count == 1)
                {
                    selectedName = userDefinedEventTree.SelectedNodes[0].Text;
                }
                return selectedName;
            }
        }
    }
}
