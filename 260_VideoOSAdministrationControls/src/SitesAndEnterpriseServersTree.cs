using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTree;

using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Tree of the site hierarchy below the home site, as the roles screen shows it to grant a role access to
    /// sites: under the home site's node a node with a check box for each child site (its Tag the ChildSite),
    /// with that site's own child sites below it.
    /// </summary>
    public class SitesAndEnterpriseServersTree : UltraTree
    {
        /// <summary>
        /// The home site's node, whose nodes are the child sites; null until loaded.
        /// </summary>
        public UltraTreeNode SitesRootNode { get; private set; }

        public void Load(ConfigurationManager configurationManager, ImageList imageList, ManagementServer managementServer)
        {
            ImageList = imageList;

            BeginUpdate();
            Nodes.Clear();
            SitesRootNode = new UltraTreeNode(Guid.NewGuid().ToString(), managementServer.Name);
            Nodes.Add(SitesRootNode);
            AddSites(SitesRootNode, managementServer.ChildSites);
            ExpandAll();
            EndUpdate();
        }

        private static void AddSites(UltraTreeNode parentNode, ChildSiteCollection childSites)
        {
            foreach (ChildSite childSite in childSites)
            {
                UltraTreeNode node = new UltraTreeNode(childSite.Id.ToString(), childSite.Name);
                node.Override.NodeStyle = NodeStyle.CheckBox;
                node.Tag = childSite;
                parentNode.Nodes.Add(node);
                AddSites(node, childSite.ChildSites);
            }
        }
    }
}
