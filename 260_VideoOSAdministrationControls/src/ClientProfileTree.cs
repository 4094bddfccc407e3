using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Administration.WpfControls;
using VideoOS.Management.VmoClient;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Shared;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// The ClientProfileTree component is used for body part of 
    /// the ClientProfilesPage plugin.
    /// </summary>
    public class ClientProfileTree : TreeBase
    {
        // Indicates whether the nodes should have the labels editable, which
        // will be true if user has permission to edit and the treectrl is
        // showing editable ditto.
        private bool _labelEdit;

        // Indicates the image list indexes of the root node
        private readonly int _imageRootNode;

        private IContainer components;

        /// <summary>Initializes a new instance of the <see cref="ClientProfileTree"/> class.</summary>
        public ClientProfileTree()
        {
            InitializeComponent();

            // The root node uses the same client icon as each profile node.
            _imageRootNode = (int)IconDefinition.ViewerClientApplication;
        }

        /// <summary>
        /// Initializes the control.
        /// </summary>
        /// <param name="labelEdit">if set to <c>true</c> the labels in the tree nodes will be editable.</param>
        public void Load(bool labelEdit)
        {
            try
            {
                BeginUpdate();
                _labelEdit = labelEdit;
                // Set the icon for the nodes.
                Override.NodeAppearance.Image = ImageList.Images[_imageRootNode];
                // The root node gets a random key so it can never collide with a profile key,
                // which is the profile Id.
                UltraTreeNode rootNode = new UltraTreeNode(Guid.NewGuid().ToString(), String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Forms.TopNodeInTreeClientProfile, OemResources.Instance.SmartClient.ClientName));

                ClientProfilesInfoTree clientProfilesInfoTree = new ClientProfilesInfoTree(0);
                rootNode.Tag = clientProfilesInfoTree;

                // Clearing before adding makes Load safe to call again; it rebuilds the whole
                // tree.
                Nodes.Clear();
                Nodes.Add(rootNode);

                // Positions start at 1 and follow the server's enumeration order; RefreshSort uses
                // them to order the nodes.
                int pos = 0;
                foreach (SmartClientProfile clientProfile in StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.SmartClientProfiles)
                {
                    pos ++;
                    string name = GetProfileName(clientProfile);
                    UltraTreeNode node = new UltraTreeNode(clientProfile.Id.ToString(), name);
                    ClientProfileInfoTree clientProfileInfoTree = new ClientProfileInfoTree(clientProfile, GetImageListBitmap(IconDefinition.ViewerClientApplication), pos);
                    node.Tag = clientProfileInfoTree;
                    if (_labelEdit)
                    {
                        // The default profile never gets an editable label, because its shown name
                        // comes from the client product name and not from clientProfile.Name.
                        if (clientProfile.IsDefaultProfile == false)
                            node.Override.LabelEdit = DefaultableBoolean.True;
                    }
                    rootNode.Nodes.Add(node);
                }
                rootNode.ExpandAll();
                RefreshSort();

                // Passing null selects the root node, which is always Nodes[0] after the rebuild
                // above.
                SelectClientProfileNode(null);
            }
            finally
            {
                // EndUpdate runs even when loading throws, so the tree never stays suspended from
                // painting.
                EndUpdate();
            }
            Update();
        }

        /// <summary>
        /// Gets the name of a client profile as it will appear in the tree
        /// </summary>
        /// <param name="clientProfile">Client profile.</param>
        /// <returns>The name of a client profile</returns>
        public static string GetProfileName(SmartClientProfile clientProfile)
        {
            if (clientProfile == null)
                throw new ArgumentNullException("clientProfile");

            string name;
            if (clientProfile.IsDefaultProfile)
            {
                // The default profile is named after the client product name; its own Name is
                // never shown.
                name = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Forms.DefaultNodeInTreeClientProfile, OemResources.Instance.SmartClient.ClientName);
            }
            else
            {
                name = clientProfile.Name;
            }
            return name;
        }

        /// <summary>
        /// Selects a client profile node.
        /// </summary>
        /// <param name="clientProfile">The client profile.</param>
        public void SelectClientProfileNode(SmartClientProfile clientProfile)
        {
            UltraTreeNode node;
            // A null profile means the root node; this needs Load to have run first, otherwise
            // Nodes[0] does not exist.
            if (clientProfile == null)
            {
                node = Nodes[0];
            }
            else
            {
                node = GetNodeByKey(clientProfile.Id.ToString());
            }
            if (node == null)
            {
                return;
            }
            // Clearing and setting Selected again makes the selection events fire even when the
            // node was already selected.
            if (node.Selected)
            {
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
        /// Gets the type of the node as string.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>The type of the node</returns>
        /// <exception cref="ArgumentNullException"><c>node</c> is <c>null</c>.</exception>
        public string GetType(UltraTreeNode node)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            // Only nodes with children count as the profiles node, so an empty root with no
            // profiles is reported as "ClientProfile".
            if (node.HasNodes == false)
            {
                // Node is a ClientProfile
                return "ClientProfile";
            }
            // Node is a ClientProfiles node
            return "ClientProfiles";
        }

        /// <summary>
        /// Updates the node.
        /// </summary>
        /// <param name="clientProfile">The client profile.</param>
        public void UpdateNode(SmartClientProfile clientProfile)
        {
            if (clientProfile == null)
                throw new ArgumentNullException("clientProfile");

            // The node key is the profile Id, as set in Load; a profile added after Load has no
            // node here.
            UltraTreeNode node = GetNodeByKey(clientProfile.Id);

            node.Text = GetProfileName(clientProfile);
        }

        /// <summary>
        /// Update Client Profile Positions
        /// </summary>
        public void SortTree()
        {
            // Reload the profiles from the server first so the positions below match the current
            // order.
            StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.SmartClientProfiles.Refresh(false);
            int pos = 0;
            foreach (SmartClientProfile clientProfile in StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.SmartClientProfiles)
            {
                pos++;
                // Positions are numbered the same way as in Load, starting at 1, so the sort order
                // stays consistent.
                UltraTreeNode node = GetNodeByKey(clientProfile.Id);
                if (node?.Tag is ClientProfileInfoTree clientProfileInfoTree)
                    clientProfileInfoTree.Position = pos;
            }
            RefreshSort();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
