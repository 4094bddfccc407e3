using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Class inheriting from Infragistic UltraTree to display deafult plugin configuration 
    /// </summary>
    public class PluginTree : UltraTree
    {
        private ArrayList _selectedPluginIds = new ArrayList();
        private ConfigurationManager _configurationManager;
        private IContainer components;

        /// <summary>
        /// The public PluginTree constructor
        /// </summary>
        public PluginTree()
        {
            // This is a required call by the Windows.Forms Designer.
            InitializeComponent();
            AfterCheck += PluginTree_AfterCheck;
        }

        private void PluginTree_AfterCheck(object sender, NodeEventArgs e)
        {
            RecorderPlugin plugin = e.TreeNode.DataKey as RecorderPlugin;
            if (plugin == null)
                return;
            if (_selectedPluginIds == null)
                _selectedPluginIds = new ArrayList();
            _selectedPluginIds.Remove(plugin.ID);
            if (e.TreeNode.CheckedState == CheckState.Checked)
                _selectedPluginIds.Add(plugin.ID);
        }

        /// <summary>
        /// The "Load" method - creates new PluginTree according to the configurationManager
        /// and imageList.
        /// </summary>
        /// <param name="configurationManager">Map configurationManager</param>
        /// <param name="imageList">Image list</param>
        public void Load(ConfigurationManager configurationManager, ImageList imageList)
        {
            Load(configurationManager, imageList, null);
        }

        /// <summary>
        /// The "Load" method - creates new PluginTree according to the configurationManager,
        /// imageList and plugin Ids.
        /// </summary>
        /// <param name="configurationManager">Map configurationManager</param>
        /// <param name="imageList">Image list</param>
        /// <param name="selectedPluginIds">Selected plugin Ids</param>
        public void Load(ConfigurationManager configurationManager, ImageList imageList, ArrayList selectedPluginIds)
        {
            _configurationManager = configurationManager;
            ImageList = imageList;

            // A null list keeps the current one, so the two-argument Load reuses IDs from an
            // earlier load or from the setter. A given list is copied, so ticks change only the
            // tree's list and the caller's list stays as it was when the dialog is cancelled.
            if (selectedPluginIds != null)
                _selectedPluginIds = new ArrayList(selectedPluginIds);

            BeginUpdate();
            Nodes.Clear();

            // The level 0 override applies the image to the root level only.
            NodeLevelOverrides[0].NodeAppearance.Image = ImageList.Images[42];
            NodeLevelOverrides[0].ExpandedNodeAppearance.Image = ImageList.Images[42];

            UltraTreeNode root = new UltraTreeNode(Guid.NewGuid().ToString(), Properties.Forms.TopNodeInPlugins);
            Nodes.Add(root);

            foreach (RecorderPlugin plugin in _configurationManager.RecorderPlugins.Values)
            {
                // Plugin nodes get no key. SelectPluginNode finds them by comparing DataKey
                // instead.
                UltraTreeNode newNode = new UltraTreeNode();

                newNode.Override.NodeStyle = NodeStyle.CheckBox;
                // DataKey holds the plugin object itself, and SelectPluginNode compares against it
                // by reference.
                newNode.DataKey = plugin;
                newNode.Text = plugin.DisplayName;

                // A box is ticked only when its plugin ID is found in the list, using Equals on
                // the boxed values. Ticks are set only at load time.
                if ((_selectedPluginIds != null) &&
                    (_selectedPluginIds.IndexOf(plugin.ID, 0, _selectedPluginIds.Count) != -1))
                    newNode.CheckedState = CheckState.Checked;
                root.Nodes.Add(newNode);
            }
            // ExpandAll expands every node, so all plugins show under the root.
            ExpandAll();
            EndUpdate();

            SelectPluginNode(null);
        }
        /// <summary>
        /// Selects only one node - plugin
        /// </summary>
        /// <param name="plugin">Plugin</param>
        public void SelectPluginNode(RecorderPlugin plugin)
        {
            UltraTreeNode node = null;

            // Null selects the root. The loop below replaces that choice only for a child whose
            // DataKey is also null.
            if (plugin == null)
                node = Nodes[0];

            foreach (UltraTreeNode subNode in Nodes[0].Nodes)
            {
                // This is a reference comparison, so the argument must be the same instance that
                // came from the configuration manager.
                if (subNode.DataKey == plugin)
                {
                    node = subNode;
                    break;
                }
            }
            // A plugin that is not in the tree leaves the selection unchanged.
            if (node == null)
                return;

            // Clearing the selection first makes it set again, so selection handling runs even for
            // an already selected node.
            if (node.Selected)
                node.Selected = false;

            node.Selected = true;
            if (ActiveNode != node)
                ActiveNode = node;
            node.BringIntoView();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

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
            components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Get selected plugin Ids
        /// </summary>
        public ArrayList SelectedPluginIds
        {
            get
            {
                // The getter never returns null, even after null was assigned through the setter.
                if (_selectedPluginIds == null)
                {
                    _selectedPluginIds = new ArrayList();
                }
                return _selectedPluginIds;
            }
            set { _selectedPluginIds = value; }
        }
    }
}
