using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// UI Profiles View
    /// The UI that show all ClientProfiles and DefaultProfile.
    /// </summary>
    public class UIProfileTree : TreeBase
    {
        #region Private fields

        private bool _labelEdit;

        private readonly int _imageRootNode;

        private IContainer components = null;

        #endregion

        #region Public methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public UIProfileTree()
        {
            InitializeComponent();

            _imageRootNode = 156;
        }

        /// <summary>
        /// Load the ClientProfile items.
        /// </summary>
        /// <param name="labelEdit"></param>
        public void Load(bool labelEdit)
        {
            try
            {
                BeginUpdate();

                _labelEdit = labelEdit;
                // This is the default image for all nodes, set through the control-wide Override.
                Override.NodeAppearance.Image = ImageList.Images[_imageRootNode];

                // A random key cannot collide with a profile id, which is used as the key of each
                // profile node.
                UltraTreeNode topNode =
                    new UltraTreeNode(Guid.NewGuid().ToString(), string.Format(CultureInfo.CurrentCulture, Properties.Forms.TopNodeInTreeManagementClientProfile, OemResources.Instance.Manager.ApplicationNameShort));
                // The top node gets position 0, so it sorts ahead of every profile. Profiles are
                // numbered from 1.
                ManagementClientProfilesInfoTree topTreeInfo = new ManagementClientProfilesInfoTree(0);
                topNode.Tag = topTreeInfo;

                Nodes.Clear();
                Nodes.Add(topNode);

                // Positions follow the server's enumeration order, for example 1, 2, 3 for three
                // profiles. RefreshSort orders the nodes by these numbers.
                int position = 0;
                foreach (ManagementClientProfile clientProfile in StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ManagementClientProfiles)
                {
                    position++;
                    var profileName = GetProfileName(clientProfile);

                    var node = new UltraTreeNode(clientProfile.Id.ToString(), profileName);
                    ManagementClientProfileInfoTree clientProfileInfoTree = new ManagementClientProfileInfoTree(clientProfile, GetImageListBitmap(IconDefinition.ClientProfile), position);
                    node.Tag = clientProfileInfoTree;
                    // The default profile's name is generated from a resource, so it is never made
                    // editable.
                    if (_labelEdit && clientProfile.IsDefaultProfile == false)
                    {
                        node.Override.LabelEdit = DefaultableBoolean.True;
                    }
                    topNode.Nodes.Add(node);
                }

                topNode.ExpandAll();
                RefreshSort();
                // Passing null selects the top node. Selection is forced even when the node is
                // already selected.
                SelectClientProfileNode(null);
            }
            finally
            {
                EndUpdate();
            }

            Update();
        }

        /// <summary>
        /// Get profile name.
        /// </summary>
        /// <param name="clientProfile">ClientProfile to get name from.</param>
        /// <returns></returns>
        public static string GetProfileName(ManagementClientProfile clientProfile)
        {
            if (clientProfile == null)
            {
                throw new ArgumentNullException(nameof(clientProfile));
            }

            string profileName;
            // The default profile always shows a localized label instead of its stored Name.
            if (clientProfile.IsDefaultProfile)
            {
                profileName = string.Format(CultureInfo.CurrentCulture, Properties.Forms.DefaultNodeInTreeClientProfile, OemResources.Instance.Manager.ApplicationNameShort);
            }
            else
            {
                profileName = clientProfile.Name;
            }

            return profileName;
        }

        /// <summary>
        /// Select the node related to a ClientProfile.
        /// </summary>
        /// <param name="clientProfile">ClientProfile to select (or null for select top node).</param>
        public void SelectClientProfileNode(ManagementClientProfile clientProfile)
        {
            UltraTreeNode node;
            if (clientProfile == null)
            {
                // This needs Load to have run. On an empty tree, Nodes[0] throws.
                node = Nodes[0];
            }
            else
            {
                // Returns null when the profile has no node; the selection then stays unchanged.
                node = GetNodeByKey(clientProfile.Id.ToString());
            }
            if (node == null)
            {
                return;
            }

            if (node.Selected)
            { // Must force unselect or the change won't be triggered because it is already selected
                node.Selected = false;
            }

            node.Selected = true;

            if (ActiveNode != node)
            {
                ActiveNode = node;
            }

            node.BringIntoView();
        }

        /// <summary>
        /// Get the type name of a node.
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static string GetType(UltraTreeNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // Leaf nodes are treated as profiles. A top node with no profiles under it is
            // therefore also reported as "ClientProfile".
            if (!node.HasNodes)
            {
                return "ClientProfile";
            }
            return "ClientProfiles";
        }

        /// <summary>
        /// Update the node text of a ClientProfile.
        /// </summary>
        /// <param name="clientProfile"></param>
        public void UpdateNode(ManagementClientProfile clientProfile)
        {
            // Set the updated name
            if (clientProfile == null)
            {
                throw new ArgumentNullException(nameof(clientProfile));
            }
            // Looks up the node by the profile Id object, while Load uses Id.ToString() as the
            // key.
            var updatedNode = GetNodeByKey(clientProfile.Id);
            updatedNode.Text = GetProfileName(clientProfile);
        }

        /// <summary>
        /// Re-sort the tree according to info in the ClientProfileSection.
        /// </summary>
        public void SortTree()
        {
            // Reload the profile list first, so that the new order on the server is picked up
            // before renumbering.
            StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ManagementClientProfiles.Refresh(false);
            int position = 0;
            foreach (ManagementClientProfile clientProfile in StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ManagementClientProfiles)
            {
                position++;
                var node = GetNodeByKey(clientProfile.Id);
                ManagementClientProfileInfoTree pi = node?.Tag as ManagementClientProfileInfoTree;
                // Only nodes that carry profile info get a new position. After renumbering,
                // RefreshSort reorders the tree.
                if (pi != null)
                {
                    pi.Position = position;
                }
            }
            RefreshSort();
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new Container();
        }

        #endregion
    }
}
