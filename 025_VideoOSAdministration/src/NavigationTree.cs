using System;
using System.IO;
using System.Xml;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;

namespace VideoOS.Administration
{
    /// <summary>
    /// The main window's navigation tree. Its entries are the UI elements of the navigation XML
    /// (the UIElements/entry form that NavigationUIItemCollection reads); an entry that names an
    /// add-in (assembly and class) becomes a node below its parent entry's node, or below the root,
    /// and selecting it asks the main window to show the add-in's control.
    /// </summary>
    public class NavigationTree : TreeBase
    {
        private const string RootKey = "Root";
        private XmlDocument _navigationDocument;
        private string _addInFolder;

        /// <summary>
        /// Raised when a node with an add-in is selected.
        /// </summary>
        public event EventHandler<NavigationTreeShowControlEventArgs> ShowAdminUserControl;

        public NavigationTree() : base(false, true)
        {
            AfterSelect += NavigationTree_AfterSelect;
        }

        /// <summary>
        /// The selected node; null while nothing is selected.
        /// </summary>
        public UltraTreeNode CurrentSelectedNode => SelectedNodes.Count > 0 ? SelectedNodes[0] : null;

        /// <summary>
        /// Keeps the navigation XML and the folder of the add-in assemblies, and adds its UI elements to navigationUIItems.
        /// </summary>
        public void Init(XmlDocument navigationDocument, string addInFolder, NavigationUIItemCollection navigationUIItems)
        {
            _navigationDocument = navigationDocument ?? throw new ArgumentNullException(nameof(navigationDocument));
            _addInFolder = addInFolder ?? string.Empty;
            foreach (NavigationUIItem item in NavigationUIItemCollection.FromXml(navigationDocument.OuterXml))
            {
                navigationUIItems.Add(item);
            }
        }

        /// <summary>
        /// Builds the nodes from the navigation XML: the root, then the entries with an add-in in document order.
        /// </summary>
        public void RenderTree()
        {
            ClearNodes(Nodes);
            Nodes.Clear();
            UltraTreeNode root = Nodes.Add(RootKey, string.Empty);
            foreach (XmlNode entry in _navigationDocument.SelectNodes("/UIElements/entry"))
            {
                XmlNode className = entry.SelectSingleNode("class");
                if (className == null)
                    continue;
                string id = entry.Attributes["ID"].Value;
                UltraTreeNode parent = GetNodeByKey(entry.Attributes["ParentId"].Value) ?? root;
                NavigationItem item = new NavigationItem
                {
                    NavigationId = id,
                    Text = entry.SelectSingleNode("text").InnerText,
                    Description = entry.SelectSingleNode("description").InnerText,
                    AddIn = new Client.AddIn(Guid.NewGuid(), Path.Combine(_addInFolder, entry.SelectSingleNode("assembly").InnerText), className.InnerText),
                    AddInData = entry.SelectSingleNode("data")?.InnerText,
                };
                item.TreeNode = parent.Nodes.Add(id, item.Text);
                item.TreeNode.Tag = item;
            }
            root.Expanded = true;
        }

        /// <summary>
        /// The root node shows the management server's name and version.
        /// </summary>
        public void SetRootNodeName(string nodeName)
        {
            UltraTreeNode root = GetNodeByKey(RootKey);
            if (root != null)
                root.Text = nodeName;
        }

        /// <summary>
        /// Lets go of the nodes' items before the nodes are removed.
        /// </summary>
        public void ClearNodes(TreeNodesCollection nodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                ClearNodes(node.Nodes);
                node.Tag = null;
            }
        }

        private void NavigationTree_AfterSelect(object sender, SelectEventArgs e)
        {
            if (e.NewSelections.Count > 0 && e.NewSelections[0].Tag is NavigationItem item && item.AddIn != null)
            {
                ShowAdminUserControl?.Invoke(this, new NavigationTreeShowControlEventArgs(item));
            }
        }
    }

    /// <summary>
    /// The navigation item whose control is to be shown; the handler sets LoadError when the control could not be created.
    /// </summary>
    public class NavigationTreeShowControlEventArgs : EventArgs
    {
        public NavigationTreeShowControlEventArgs(NavigationItem item)
        {
            Item = item;
        }

        public NavigationItem Item { get; }

        public bool LoadError { get; set; }
    }
}
