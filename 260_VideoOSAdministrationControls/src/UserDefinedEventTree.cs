using System;
using System.ComponentModel;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Administration.WpfControls;
using VideoOS.Administration.Controls.Properties;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Display a tree of values (events) from a type of events and allow operations on the events
    /// 
    /// This user control supports the following operations:
    /// User Defined Events
    /// An active selection event is generated when a tree item is selected.
    /// A normal tree with selectable items.
    /// 
    /// Renameable items:
    /// An active await changed event is generated when a rename operation has occured, but it has not yet been saved.
    /// An active completed event is generated when a rename operation has been completed(saved).
    /// </summary>
    public class UserDefinedEventTree : TreeBase
    {
        private EventTypes _eventTypes;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Create a UserDefinedEventTree
        /// </summary>
        public UserDefinedEventTree()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load the current user defined events
        /// </summary>
        public void Load()
        {
            // The event list is read from the offline configuration each time, so Load shows its
            // current state.
            _eventTypes = ((VideoOS.Administration.Client.IServerConfiguration)VideoOS.Administration.Client.StaticApp.App.ServerManager).OfflineConfigurationManager.EventTypes;

            Nodes.Clear();

            // Setup the top node
            Override.NodeAppearance.Image = ImageList.Images[56];
            // The top node gets a fresh random key on every Load, so it is reached through
            // Nodes[0], never by key.
            UltraTreeNode topNode = new UltraTreeNode(Guid.NewGuid().ToString(), Forms.TopNodeInTreeEvents);
            Nodes.Add(topNode);

            // Add each user defined event to its own node - filtering on this client type
            foreach (EventType eventType in _eventTypes.Values)
            {
                // Only events whose GeneratorSubtype parses, ignoring case, to UserDefined and
                // that are not BuiltIn are listed; unparsable subtypes are skipped.
                if (Enum.TryParse(eventType.GeneratorSubtype, true, out EventGeneratorSubtype subtype) && subtype == EventGeneratorSubtype.UserDefined && !eventType.BuiltIn)
                {
                    UltraTreeNode newNode = new UltraTreeNode(eventType.ID.ToString(), eventType.Definition.DisplayName);

                    // Setup node properties
                    newNode.Tag = eventType; //Remember the user defined event
                    // Label editing is enabled only on the event nodes, so the top node cannot be
                    // renamed.
                    newNode.Override.LabelEdit = DefaultableBoolean.True;

                    topNode.Nodes.Add(newNode);
                }
            }

            topNode.ExpandAll();
            SelectUserDefinedEvent(null);
        }

        /// <summary>
        /// Select the user defined event from the list, or select the top node if the event is null
        /// </summary>
        /// <param name="eventType">the user defined event to select</param>
        public void SelectUserDefinedEvent(EventType eventType)
        {
            // Find node for selection
            UltraTreeNode selectNode;
            if (eventType == null)
                selectNode = Nodes[0]; // Root node
            else
                selectNode = GetNodeByKey(eventType.ID.ToString());
            if (selectNode == null)
                return;

            if (selectNode.Selected)
                selectNode.Selected = false;
            //Force events by resetting first
            selectNode.Selected = true;

            if (ActiveNode != selectNode)
            {
                ActiveNode = selectNode;
            }

            selectNode.BringIntoView();
        }

        /// <summary>
        /// Update a node with the display name of the usering defined event
        /// </summary>
        /// <param name="eventType">the event type to update</param>
        public void UpdateNode(EventType eventType)
        {
            if (eventType == null)
                throw new ArgumentNullException("eventType");

            // Throws if the event has no node in the tree; this writes Name, whereas Load uses
            // Definition.DisplayName.
            GetNodeByKey(eventType.ID.ToString()).Text = eventType.Name;
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTree.Override treeOverride1 = new Infragistics.Win.UltraWinTree.Override();
            TreeSortComparer treeSortComparer1 = new TreeSortComparer();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // treeOverride1
            // 
            treeOverride1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            treeOverride1.SortComparer = treeSortComparer1;
            this.Override = treeOverride1;
            this.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.None;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }

}
