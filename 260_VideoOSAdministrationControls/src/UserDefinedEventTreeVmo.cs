/*
 * Builds a tree of events read from a management server, grouped under one top folder into
 * user-defined, built-in and, when ShowGenericEvents is true, generic folders. A public Load
 * overload chooses the server client and edit mode, and the private Load then rebuilds every node.
 * It creates the four folder nodes with CreateRootNode, lets LoadUserDefinedEvents sort each
 * non-deleted event into a folder by its Subtype text, attaches the folders and selects the root.
 * RefreshTree refreshes the server's event collection and rebuilds the same way. The node classes
 * give callers the event behind a node through its Tag, or null for folder nodes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    public class UserDefinedEventTreeVmo : TreeBase
    {
        /// <summary>
        /// Only chooses the caption and icon a folder gets in CreateRootNode; the values are not
        /// stored in the nodes.
        /// </summary>
        private enum NodeTypes
        {
            /// <summary>Node is representing the main folder for external events</summary>
            ExternalRoot = 0,
            /// <summary>user defined events</summary>
            UserDefined = 1,
            /// <summary>builtin events</summary>
            System = 2,
            /// <summary>generic events</summary>
            Generic = 3
        }

        /// <summary>
        /// Set only by Load(IVmoClient), which Load(bool) also goes through. RefreshTree and
        /// LoadUserDefinedEvents dereference it, so one of the Load overloads must run first.
        /// </summary>
        private IVmoClient _remoteServer;
        /// <summary>
        /// Set only by Load(bool). Loading through Load(IVmoClient) alone keeps the previous value,
        /// which is false on a new tree.
        /// </summary>
        private bool _labelEdit;
        /// <summary>
        /// Read only while nodes are built, so a change shows only after the next Load or
        /// RefreshTree.
        /// </summary>
        bool _showGenericEvents;

        public UserDefinedEventTreeVmo()
        {
            InitializeComponent();
        }

        #region Public methods

        /// <summary>Loads the tree and sets up whether the tree's nodes are editable.</summary>
        /// <remarks>Items are not editable by default.</remarks>
        /// <param name="labelEdit">true - items are editable</param>
        public void Load(bool labelEdit)
        {
            // Stored before loading because LoadUserDefinedEvents reads it while creating each
            // event node.
            _labelEdit = labelEdit;
            Load(StaticApp.App.VmoClient);
        }

        /// <summary>
        /// Load for subsite
        /// </summary>
        public void Load(IVmoClient site)
        {
            _remoteServer = site;
            Load();
        }

        private void Load()
        {
            // Assigned on every load, before any folder or event icon is looked up.
            ImageList = StaticApp.App.ImageList;
            try
            {
                // EndUpdate in finally resumes drawing even if reading events from the server
                // throws. The tree is then left empty, because the folders are added to Nodes only
                // after all events have been read.
                BeginUpdate();
                Nodes.Clear();

                UserDefinedEventTreeRootNode topNode = CreateRootNode(NodeTypes.ExternalRoot);
                UserDefinedEventTreeRootNode builtInNode = CreateRootNode(NodeTypes.System);
                //create user defined node
                UserDefinedEventTreeRootNode userDefinedNode = CreateRootNode(NodeTypes.UserDefined);
                //create generic events folder
                UserDefinedEventTreeRootNode genericNode = CreateRootNode(NodeTypes.Generic);

                LoadUserDefinedEvents(userDefinedNode, builtInNode, genericNode);

                topNode.Nodes.Add(userDefinedNode);
                topNode.Nodes.Add(builtInNode);
                // The generic folder is always built and filled, but with ShowGenericEvents false
                // its events never reach the tree.
                if (ShowGenericEvents)
                {
                    topNode.Nodes.Add(genericNode);
                } 
                Nodes.Add(topNode);

                topNode.Expanded = true;
            }
            finally
            {
                EndUpdate();
            }
            SelectRootNode();
            Update(); // Driver redraw of yourself, workaround to ensure the 'RootNode' never appears outside the drawing pane until the user interacts with the component for the first time.
        }

        private UserDefinedEventTreeRootNode CreateRootNode(NodeTypes type)
        {
            // A new random key on every call, so folder keys change with each load and will not
            // match the event-Id keys that SelectNode and UpdateNodeText look up.
            string key = Guid.NewGuid().ToString();
            string name;
            IconDefinition icon;
            switch(type)
            {
                case NodeTypes.ExternalRoot:
                    name = Properties.Forms.TopNodeInExternalEvents;
                    icon = IconDefinition.FolderClosed;
                    break;

                case NodeTypes.System:
                    name = Properties.Forms.NodeBuiltin;
                    icon = IconDefinition.Event;
                    break;

                // Default covers NodeTypes.UserDefined, and its place above the Generic case does
                // not affect matching. For example, CreateRootNode(NodeTypes.UserDefined) gets
                // TopNodeInUserDefinedEvents and the Event icon.
                default:
                    name = Properties.Forms.TopNodeInUserDefinedEvents;
                    icon = IconDefinition.Event;
                    break;

                case NodeTypes.Generic:
                    name = Properties.Forms.TopNodeInGenericEvents;
                    icon = IconDefinition.GenericEvents;
                    break;
            }
            var result = new UserDefinedEventTreeRootNode(key, name);
            result.Override.NodeAppearance.Image = GetImageListBitmap((int) icon);
            // Folder captions are never editable, whatever labelEdit was passed.
            result.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.False;

            return result;
        }

        private void LoadUserDefinedEvents(UserDefinedEventTreeRootNode userDefinedNode,
                                           UserDefinedEventTreeRootNode builtInNode,
                                           UserDefinedEventTreeRootNode genericNode)
        {
            foreach (UserDefinedEvent ude in _remoteServer.ManagementServer.UserDefinedEvents)
            {
                // Deleted events are skipped entirely and get no node.
                if (ude.IsDeleted)
                    continue;
                string text = ude.Name;

                // The key is the Id in upper case, using the invariant culture so the result does
                // not vary with the current culture.
                UserDefinedEventNode subNode = new UserDefinedEventNode(ude.Id.ToString().ToUpper(CultureInfo.InvariantCulture), text);
                // Edit mode is set on each event node from _labelEdit, while folders stay locked
                // by CreateRootNode.
                if (_labelEdit)
                {
                    subNode.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.True;
                }
                else
                {
                    subNode.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.False;
                }

                // Matching is exact and case-sensitive. An event with any other Subtype gets a
                // node that is added to no folder, so it does not appear.
                switch (ude.Subtype)
                {
                    case "System":
                        // Each case stores the event and its icon in the Tag before rendering. The
                        // node's image comes from RenderIcon on that Tag, and UserDefinedEventNode
                        // reads its event back from it.
                        Bitmap icon = GetImageListBitmap((int) IconDefinition.Event);
                        subNode.Tag = new UserDefinedEventInfoTree(ude, icon);
                        subNode.Override.NodeAppearance.Image = (subNode.Tag as UserDefinedEventInfoTree).RenderIcon(null);
                        builtInNode.Nodes.Add(subNode);
                        break;
                    case "UserDefined":
                        icon = GetImageListBitmap((int) IconDefinition.Event);
                        subNode.Tag = new UserDefinedEventInfoTree(ude, icon);
                        subNode.Override.NodeAppearance.Image = (subNode.Tag as UserDefinedEventInfoTree).RenderIcon(null);
                        userDefinedNode.Nodes.Add(subNode);
                        break;
                    case "Generic":
                        icon = GetImageListBitmap((int) IconDefinition.GenericEvents);
                        subNode.Tag = new UserDefinedEventInfoTree(ude, icon);
                        subNode.Override.NodeAppearance.Image = (subNode.Tag as UserDefinedEventInfoTree).RenderIcon(null);
                        genericNode.Nodes.Add(subNode);
                        break;
                }
            }
        }

        public bool ShowGenericEvents
        {
            get { return _showGenericEvents; }
            set { _showGenericEvents = value; }
        }

        /// <summary>
        /// Refresh tree
        /// </summary>
        public new void RefreshTree()
        {
            // The collection is refreshed first so the rebuild reads it fresh. Expansion and
            // selection are not kept, because Load clears all nodes and then selects the root.
            _remoteServer.ManagementServer.UserDefinedEvents.Refresh(true);
            Load();
        }

        /// <summary>
        /// Select User Defined Event node for given user defined event
        /// </summary>
        /// <param name="userDefinedEvent">
        /// <see cref="UserDefinedEvent"/> to select in the tree. Pass null to select the root node.
        /// </param>
        public new void SelectUserDefinedEventNode(UserDefinedEvent userDefinedEvent)
        {
            if (userDefinedEvent != null)
            {
                SelectNode(userDefinedEvent.Id.ToString());
            }
            else
            {
                SelectRootNode(); // Clear selection, marking 'modified'
            }
        }

        /// <summary>
        /// Update information in the node  - based on new information in the user defined event
        /// </summary>
        /// <param name="userDefinedEvent"><see cref="UserDefinedEvent"/> to update</param>
        public new void UpdateUserDefinedEventNode(UserDefinedEvent userDefinedEvent)
        {
            // This method passes only the Id and the new Name. The folder an event sits in is
            // decided only when the tree is rebuilt by Load or RefreshTree.
            if (userDefinedEvent == null)
                throw new ArgumentNullException(nameof(userDefinedEvent));

            UpdateNodeText(userDefinedEvent.Id.ToString(), userDefinedEvent.Name);
        }
        #endregion

        #region Component Designer generated code
        
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;
/// <summary> 
/// Required method for Designer support - do not modify 
/// the contents of this method with the code editor.
/// </summary>
[ExcludeFromCodeCoverage()]
private void InitializeComponent() 
{
    ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
    SuspendLayout();
    // 
    // UserDefinedEventTreeVmo
    // 
    ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
    ResumeLayout(false);
}
        
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Nothing here assigns components, so it stays null unless the designer adds
                // components.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion
    }

    #region UserDefinedEventTreeNodeBase, UserDefinedEventTreeRootNode and UserDefinedEventNode classes
    /// <summary>
    /// Lets code that handles a selected node get its server object without checking whether the
    /// node is a folder or an event.
    /// </summary>
    public abstract class UserDefinedEventTreeNodeBase : UltraTreeNode
    {
        public abstract VmoObject VmoObject { get; }

        public UserDefinedEventTreeNodeBase(string key, string text)
            : base(key, text)
        {
        }
    }

    public class UserDefinedEventTreeRootNode : UserDefinedEventTreeNodeBase
    {
        /// <summary>
        /// Folder nodes carry no server object.
        /// </summary>
        public override VmoObject VmoObject { [DebuggerStepThrough] get { return null; } }

        public UserDefinedEventTreeRootNode(string key, string text)
            : base(key, text)
        {
        }
    }

    public class UserDefinedEventNode : UserDefinedEventTreeNodeBase
    {
        public override VmoObject VmoObject { [DebuggerStepThrough] get { return Info.UserDefinedEvent; } }
        public UserDefinedEvent UserDefinedEvent { [DebuggerStepThrough] get { return Info.UserDefinedEvent; } }
        /// <summary>
        /// Info is null when the Tag is not a UserDefinedEventInfoTree. LoadUserDefinedEvents sets
        /// such a Tag on every node it places in a folder, so VmoObject and UserDefinedEvent rely
        /// on the node having been built there.
        /// </summary>
        public UserDefinedEventInfoTree Info { [DebuggerStepThrough] get { return Tag as UserDefinedEventInfoTree; } }

        public UserDefinedEventNode(string key, string text)
            : base(key, text)
        {
        }
    }
    #endregion
}
