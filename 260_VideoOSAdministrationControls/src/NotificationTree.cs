using System;
using System.ComponentModel;

using Infragistics.Win.UltraWinTree;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Class inheriting from TreeBase to display notification configuration
    /// </summary>
    public class NotificationTree : TreeBase
    {
        private readonly int _imageRootNode;
        private bool _labelEdit;
        private IContainer components;
        
        /// <summary>
        /// The public NotificationTree constructor
        /// </summary>
        public NotificationTree()
        {
            _imageRootNode = 13;
        }
        /// <summary>
        /// The "Load" method - creates new NotificationTree according to the configurationManager.
        /// </summary>
        /// <param name="configurationManager">Map configurationManager</param>
        /// <param name="labelEdit">Label editing</param>
        public void Load(ConfigurationManager configurationManager, bool labelEdit)
        {
            if (configurationManager == null)
                throw new ArgumentNullException("configurationManager");

            // Clearing before adding means a repeated Load replaces the tree rather than appending
            // to it.
            Nodes.Clear();

            _labelEdit = labelEdit;
            // Painting is suspended while the nodes are built and resumed by EndUpdate below.
            BeginUpdate();

            Override.NodeAppearance.Image = ImageList.Images[_imageRootNode];

            // The root key is a fresh GUID, so it cannot clash with the profile ID keys of the
            // child nodes.
            UltraTreeNode root = new UltraTreeNode(Guid.NewGuid().ToString(),
                                            Properties.Forms.TopNodeInTreeNotification);

            Nodes.Add(root);

            foreach (NotificationProfile item in configurationManager.NotificationProfiles.Values)
            {
                // Child nodes are keyed by the profile ID as a string. SelectNotificationNode and
                // UpdateNotificationNode look nodes up by this same key.
                UltraTreeNode subNode = new UltraTreeNode(item.ID.ToString(), item.Name);
                subNode.Tag = item;
                // Label editing is enabled per child node only, so the root label stays fixed.
                if (_labelEdit)
                    subNode.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.True;

                root.Nodes.Add(subNode);
            }
            root.ExpandAll();
            EndUpdate();
            Update();

            // Selection happens after EndUpdate and Update, so the root ends up selected and
            // active on the repainted tree.
            SelectNotificationNode(null);
        }

        /// <summary>
        /// Selects one node in the tree, calls ActiveNode - in some cases this call is required.
        /// </summary>
        /// <param name="notificationProfile">NotificationProfile</param>
        public void SelectNotificationNode(NotificationProfile notificationProfile)
        {
            UltraTreeNode node;

            // Nodes[0] is the root created by Load. Before Load the collection is empty and this
            // index fails.
            if (notificationProfile == null)
                node = Nodes[0];
            else
                node = GetNodeByKey(notificationProfile.ID.ToString());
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
        /// Update single node
        /// </summary>
        /// <param name="notificationProfile">NotificationProfile</param>
        public void UpdateNotificationNode(NotificationProfile notificationProfile)
        {
            if (notificationProfile == null)
                throw new ArgumentNullException("notificationProfile");

            // Throws if no node carries this profile's ID key.
            GetNodeByKey(notificationProfile.ID.ToString()).Text = notificationProfile.Name;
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
    }
}
