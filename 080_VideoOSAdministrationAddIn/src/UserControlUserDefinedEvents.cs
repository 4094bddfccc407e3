/*
 * A Windows Forms administration page for user-defined events, with a sorted tree docked on the
 * left and a details panel (eventInfo) on the right. Toolbar and popup tool clicks add, delete,
 * rename, expand or collapse entries, and the add and delete paths edit the offline
 * configuration's EventTypes, save, and then reload the tree. Selecting a node feeds its EventType
 * to eventInfo, and edits made there come back through DataChangedEvent, which rebuilds the
 * event's definition and marks the page dirty. Moving the selection away from a dirty page runs
 * the save path first, and that save can cancel the move. UpdateActionMenu recomputes which tools
 * are enabled and visible whenever focus, selection or the popup changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
using DialogResult = System.Windows.Forms.DialogResult;

namespace VideoOS.Administration.AddIn
{
    public class UserControlUserDefinedEvents : FrameworkUserControl
    {
        /// <summary>
        /// Tool keys that ToolClick switches on and that Tools[...] lookups use; each must equal a
        /// key string given to a ButtonTool in InitializeComponent, or the lookup and the switch
        /// case will not match.
        /// </summary>
        private static class MenuItem
        {
            internal const string Add = "ActionUserDefinedEventAddNew";
            internal const string Delete = "ActionUserDefinedEventDelete";
            internal const string Rename = "ActionUserDefinedEventRename";
            internal const string ExpandTree = "ActionExpandTree";
            internal const string CollapseTree = "ActionCollapseTree";
        }

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserDefinedEvents_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserDefinedEvents_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserDefinedEvents_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _UserDefinedEvents_Toolbars_Dock_Area_Bottom;
        private AutoHideControl _UserDefinedEventsAutoHideControl;
        private UltraDockManager DockManager;
        private VideoOS.Administration.Controls.UserDefinedEventTree treeEvent;
        private WindowDockingArea windowDockingArea1;
        private DockableWindow dockableWindow1;
        /// <summary>
        /// Hands the Infragistics toolbar manager to the base class as an untyped object; DockMan
        /// below does the same for the dock manager.
        /// </summary>
        public override object ToolbarManager
        {
            get
            {
                return ToolbarsManager;
            }
        }
        public override object DockMan
        {
            get
            {
                return DockManager;
            }
        }
        private UnpinnedTabArea _UserDefinedEventsUnpinnedTabAreaTop;
        private UnpinnedTabArea _UserDefinedEventsUnpinnedTabAreaBottom;
        private UnpinnedTabArea _UserDefinedEventsUnpinnedTabAreaLeft;
        private UnpinnedTabArea _UserDefinedEventsUnpinnedTabAreaRight;
        private System.Windows.Forms.Panel pnlEvent;
        private UserControlUserDefinedEventInfo eventInfo;
        private WindowDockingArea windowDockingArea2;
        private DockableWindow dockableWindow2;

        public UserControlUserDefinedEvents()
        {
            InitializeComponent();

            // These captions must be set after InitializeComponent, because the Tools collection
            // is only filled there, and they overwrite whatever caption the resource file gave the
            // two buttons.
            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Caption = Properties.AddInResources.ExpandNode.ToString();
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Caption = Properties.AddInResources.CollapseNode.ToString();
        }

        public override void Init(App app, Form form, ImageList imageList)
        {
            base.Init(app, form, imageList);
            // The tree draws its node icons from the image list the host passes in, after the base
            // class has stored the same arguments.
            treeEvent.ImageList = imageList;
        }

        public override void Deinitialize()
        {
            base.Deinitialize();
            // Detaches the two toolbar handlers attached in InitializeComponent, so that clicks
            // and shortcuts on the manager no longer reach this control once it is deinitialized.
            ToolbarsManager.BeforeShortcutKeyProcessed -= new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(ToolbarsManager_BeforeShortcutKeyProcessed);
            ToolbarsManager.ToolClick -= new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(ToolbarsManager_ToolClick);
        }

        public override void Activate(NavigationItem item)
        {
            base.Activate(item);
            // Not forced, so RefreshPlugin reloads the tree only if the base class has flagged a
            // full refresh; otherwise it just reselects.
            RefreshPlugin(false);
        }

        public override void Deactivate()
        {
            base.Deactivate();
        }
        /// <summary>
        /// Looks only at event types whose generator type equals UserDefinedEvent ignoring case,
        /// shows an error and returns false at the first repeated name, and otherwise returns true.
        /// List.Contains compares names exactly, so "Door" and "door" both pass this check even
        /// though AddNewUserDefinedEvent rejects such a pair.
        /// </summary>
        public override bool ValidateAndSave()
        {
            List<string> theNames = new List<string>();
            foreach (EventType eventType in StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes.Values)
            {
                if (eventType.GeneratorType.Equals(EventGeneratorType.UserDefinedEvent.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    if (theNames.Contains(eventType.Name))
                    {
                        Utils.ShowMessageAsError(
                            OemResources.Instance.Manager.ApplicationName,
                            VideoOS.Administration.AddIn.Properties.Forms.MsgBoxEventNameAlreadyExists1,
                            this);
                        return false;
                    }
                    theNames.Add(eventType.Name);
                }
            }

            return true;
        }

        public override void RefreshData()
        {
            // Acts only when a node is selected and its Tag is an EventType; any other node is
            // left as it is.
            if (this.treeEvent.SelectedNodes.Count > 0)
            {
                EventType et = this.treeEvent.SelectedNodes[0].Tag as EventType;
                if (et != null)
                {
                    eventInfo.SetUserDefinedEvent(et);
                    treeEvent.UpdateNode(et);
                }
            }
        }

        private void RefreshPlugin(bool forceUpdate)
        {
            // The state is read and cleared in one call, so a Full flag causes one reload only;
            // forceUpdate makes the reload happen even without the flag.
            RefreshStates rs = RefreshStateGetAndReset();
            if (rs.HasFlag(RefreshStates.Full) || forceUpdate)
            {
                treeEvent.Load();
                return;
            }

            treeEvent.ReselectCurrentSelection();
        }

        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventArgs e)
        {
            // While the page is hidden every shortcut is cancelled. When the tree lacks focus,
            // only Del (delete) and F2 (rename) are cancelled, so Ctrl+N (add) still works from
            // the details panel.
            if (!Visible)
            {
                e.Cancel = true;
                return;
            }
            if (!treeEvent.Focused)
            {
                if (e.Tool.SharedProps.Shortcut == Shortcut.Del || e.Tool.SharedProps.Shortcut == Shortcut.F2)
                {
                    e.Cancel = true;
                }
            }
        }

        private void ToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // Add, delete and rename run a server permission check first; expand and collapse act
            // on the first selected node. Other keys, such as the "Action" popup itself, fall
            // through and do nothing.
            switch (e.Tool.Key)
            {
                case MenuItem.Add:
                    {
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        AddNewUserDefinedEvent();
                        return;
                    }
                case MenuItem.Delete:
                    {
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        DeleteUserDefinedEvent();
                        return;
                    }
                case MenuItem.Rename:
                    {
                        StaticApp.App.CheckServerGenericReadPermission(this);
                        RenameUserDefinedEvent();
                        return;
                    }
                case MenuItem.ExpandTree:
                    {
                        this.treeEvent.SelectedNodes[0].Expanded = true;
                        return;
                    }
                case MenuItem.CollapseTree:
                    {
                        this.treeEvent.SelectedNodes[0].Expanded = false;
                        return;
                    }
            }
        }

        private void AddNewUserDefinedEvent()
        {
            // Pending edits must be saved first; if SaveChangesOk reports failure, no dialog is
            // shown.
            if (!SaveChangesOk())
                return;

            // First create the event
            string dialogCaption = Properties.Forms.DialogCaptionUserDefinedEventAdd;
            string dialogMsg = Properties.Forms.DialogUserDefinedEventAdd;
            using (DialogInput di = new DialogInput(dialogCaption, dialogMsg, String.Empty))
            {
                di.HelpTopic = "NAV_Events";
                if (DialogResult.OK == di.ShowDialog())
                {
                    // The name clash test ignores case and only counts user-defined events. For
                    // example, an existing user event "Door open" blocks the input "door OPEN",
                    // but a same-named event of another generator type does not.
                    foreach (EventType eventType in StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes.Values)
                    {
                        if (eventType.Name.Equals(di.Input, StringComparison.OrdinalIgnoreCase))
                        {
                            if (eventType.GeneratorType.Equals(EventGeneratorType.UserDefinedEvent.ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                string msg = string.Format(
                                    CultureInfo.CurrentCulture,
                                    Properties.Forms.MsgBoxEventNameAlreadyExists, di.Input);
                                Utils.ShowMessageAsError(
                                    OemResources.Instance.Manager.ApplicationName,
                                                                   msg,
                                    this);
                                return;
                            }
                        }
                    }

                    // The new event gets a fresh Guid and the UserDefined subtype. Only when
                    // SaveChanges succeeds is the tree force-reloaded and the new event selected;
                    // otherwise neither step happens.
                    Guid id = Guid.NewGuid();
                    string eventName = di.Input;
                    EventType et = StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes.AddNewExternalEvent(id, eventName, EventGeneratorSubtype.UserDefined.ToString());
                    if (SaveChanges(false))
                    {
                        RefreshPlugin(true);
                        treeEvent.SelectUserDefinedEvent(et);
                    }
                }
            }
        }

        private void DeleteUserDefinedEvent()
        {
            // Nothing happens unless the selected node carries an EventType.
            EventType et = this.treeEvent.SelectedNodes[0].Tag as EventType;
            if (et != null)
            {
                string msg = string.Format(CultureInfo.CurrentCulture, Properties.AddInResources.MsgBoxEventDeleteText, et.Name);
                // Button2 makes No the default, so pressing Enter at the prompt does not delete.
                if (DialogResult.Yes == Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName, msg, MessageBoxDefaultButton.Button2, this))
                {
                    Guid id = et.ID;
                    StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes.Remove(id);
                    // The removal is by ID, and the tree is force-reloaded only if the save
                    // succeeds.
                    if (SaveChanges(true))
                    {
                        RefreshPlugin(true);
                    }
                }
            }
        }

        private void RenameUserDefinedEvent()
        {
            // Only starts in-place editing; the new name arrives later through
            // treeEvent_NameChanged.
            this.treeEvent.SelectedNodes[0].BeginEdit();
        }

        private void treeEvent_Enter(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        private void treeEvent_Leave(object sender, EventArgs e)
        {
            UpdateActionMenu();
        }

        private void treeEvent_BeforeSelect(object sender, Infragistics.Win.UltraWinTree.BeforeSelectEventArgs e)
        {
            // The save path reports which button the user pressed; Cancel vetoes the selection
            // change, so the dirty event stays selected.
            if (IsDirty)
            {
                SaveChangesEventArgs args = new SaveChangesEventArgs(true, true);
                SaveChanges(null, args);
                if (args.ButtonPressed == DialogResult.Cancel)
                    e.Cancel = true;
            }
        }

        private void treeEvent_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            // A selected node that is not an EventType, such as a grouping node, clears the
            // details panel by passing null.
            if (this.treeEvent.SelectedNodes.Count > 0)
            {
                UpdateActionMenu();

                if (this.treeEvent.SelectedNodes[0].Tag is EventType)
                {
                    EventType et = (EventType)this.treeEvent.SelectedNodes[0].Tag;
                    eventInfo.SetUserDefinedEvent(et);
                }
                else
                {
                    eventInfo.SetUserDefinedEvent(null);
                }
            }
        }

        private void treeEvent_ShowPopup(object sender, TreeShowPopupEventArgs e)
        {
            // The menu states are refreshed first, so the popup shows the tools for the current
            // selection.
            UpdateActionMenu();
            ToolbarsManager.ShowPopup("Action", e.Point);
        }

        private void treeEvent_NameChanged(object sender, NameChangedEventArgs e)
        {
            // Objects other than EventType are ignored. The definition is rebuilt rather than
            // edited: the new name fills both name slots, UserDefinedEvent fills both
            // generator-type slots, and the ID, subtype and BuiltIn flag are kept from the event.
            EventType et = e.Obj as EventType;
            if (et != null)
            {
                string eventName = e.Name;
                EventDefinition ed = new EventDefinition(
                    et.ID,
                    eventName, eventName, string.Empty, string.Empty, string.Empty,
                    EventGeneratorType.UserDefinedEvent.ToString(),
                    et.GeneratorSubtype, string.Empty, string.Empty, 
                    EventGeneratorType.UserDefinedEvent.ToString(),
                    EventSource.FilterTypes.None, true, et.BuiltIn, et.ID);
                et.Name = eventName;
                et.Definition = ed;
                SetDirty();
                // Unlike a change made in the details panel, a rename is saved at once, and the
                // panel is then refreshed with the renamed event.
                SaveChanges(false);
                eventInfo.SetUserDefinedEvent(et);
            }
        }

        /// <summary>
        /// Raised by eventInfo. It rebuilds the definition from the event's current name in the
        /// same shape as the rename path, updates the tree node, and only marks the page dirty; the
        /// save happens later through the dirty-state path, for example in treeEvent_BeforeSelect.
        /// </summary>
        private void OnDataChanged(object sender, EventArgs e)
        {
            EventType et = this.treeEvent.SelectedNodes[0].Tag as EventType;
            if (et != null)
            {
                EventDefinition ed = new EventDefinition(
                    et.ID,
                    et.Name, et.Name, string.Empty, string.Empty, string.Empty,
                    EventGeneratorType.UserDefinedEvent.ToString(),
                    et.GeneratorSubtype, string.Empty, string.Empty,
                    EventGeneratorType.UserDefinedEvent.ToString(),
                    EventSource.FilterTypes.None, true, et.BuiltIn, et.ID);
                et.Definition = ed;
                treeEvent.UpdateNode(et);
                SetDirty();
            }
        }

        public override void UpdateActionMenu()
        {
            bool selectionOk = false;
            Infragistics.Win.UltraWinTree.UltraTreeNode n = null;
            // n is the first selected node when the tree is focused, or else the first root node;
            // when the tree is unfocused, though, the visibility tests below hide both expand and
            // collapse anyway.
            if (treeEvent.Focused)
            {
                if (this.treeEvent.SelectedNodes.Count > 0)
                {
                    n = this.treeEvent.SelectedNodes[0];
                }
            }
            else if (this.treeEvent.Nodes.Count > 0)
                n = this.treeEvent.Nodes[0];
            if (treeEvent.Focused)
            {
                if (this.treeEvent.SelectedNodes.Count > 0)
                {
                    selectionOk = this.treeEvent.SelectedNodes[0].Tag is EventType;
                }
            }
            // Delete and Rename are enabled only when the tree is focused and the first selected
            // node holds an EventType.
            ToolbarsManager.Tools[MenuItem.Delete].SharedProps.Enabled = selectionOk;
            ToolbarsManager.Tools[MenuItem.Rename].SharedProps.Enabled = selectionOk;

            // For example, with the tree focused and a collapsed node that has children selected,
            // Expand shows and Collapse hides; for a leaf node both are hidden.
            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Visible = n != null && !n.Expanded && n.HasNodes && treeEvent.Focused;
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Visible = n != null && n.Expanded && n.HasNodes && treeEvent.Focused;
        }

        public override string HelpTopic
        {
            get { return "UserDefinedEvent_General"; }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the toolbar and dock managers created with it, so disposing it
            // releases them.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The tree sorts in ascending order through TreeSortComparer and sits
        /// in the left dock pane, while pnlEvent, which holds eventInfo, fills the right pane;
        /// neither pane can be closed. The "Action" popup holds expand, collapse, add, delete and
        /// rename, and the top-level tools bind Ctrl+N, Del and F2 to add, delete and rename. The
        /// main menu toolbar is hidden, and all tree, panel and toolbar handlers are attached here.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Infragistics.Win.UltraWinToolbars.PopupMenuTool.set_SharedPropsInternal(Infragistics.Win.UltraWinToolbars.SharedProps)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Infragistics.Win.UltraWinToolbars.ButtonTool.set_SharedPropsInternal(Infragistics.Win.UltraWinToolbars.SharedProps)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "Infragistics.Win.UltraWinToolbars.ButtonTool.set_InstanceProps(Infragistics.Win.UltraWinToolbars.InstanceProps)")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlUserDefinedEvents));
            Infragistics.Win.UltraWinTree.Override _Override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Standard");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionCollapseTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUserDefinedEventAddNew");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUserDefinedEventDelete");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUserDefinedEventRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUserDefinedEventAddNew");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUserDefinedEventDelete");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool6 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionUserDefinedEventRename");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionExpandTree");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ActionCollapseTree");
            Infragistics.Win.UltraWinDock.DockAreaPane _leftDockControlsArea = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("15934e44-1b42-418d-b1ca-71084b74967b"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("7780139d-9786-4a92-ae08-0ca384e2c279"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("15934e44-1b42-418d-b1ca-71084b74967b"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane _rightDockControlsArea = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("1515b9ed-de2f-464d-8c5c-8fcfad676fa2"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("f2451fb3-f26a-46a8-882f-aa1dfdf090bd"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("1515b9ed-de2f-464d-8c5c-8fcfad676fa2"), -1);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.treeEvent = new VideoOS.Administration.Controls.UserDefinedEventTree();
            this.pnlEvent = new System.Windows.Forms.Panel();
            this.eventInfo = new UserControlUserDefinedEventInfo();
            this._UserDefinedEvents_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._UserDefinedEvents_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UserDefinedEvents_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._UserDefinedEvents_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._UserDefinedEventsUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._UserDefinedEventsUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._UserDefinedEventsUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._UserDefinedEventsUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._UserDefinedEventsAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            ((System.ComponentModel.ISupportInitialize)(this.treeEvent)).BeginInit();
            this.pnlEvent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            this.windowDockingArea1.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.windowDockingArea2.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.treeEvent, "treeEvent");
            this.treeEvent.HideSelection = false;
            this.treeEvent.Name = "treeEvent";
            _Override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            TreeSortComparer treeSortComparer1 = new TreeSortComparer();
            _Override1.SortComparer = treeSortComparer1;
            this.treeEvent.Override = _Override1;
            this.treeEvent.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeEvent.NameChanged += new System.EventHandler<VideoOS.Administration.Controls.NameChangedEventArgs>(this.treeEvent_NameChanged);
            this.treeEvent.ShowPopup += new EventHandler<TreeShowPopupEventArgs>(this.treeEvent_ShowPopup);
            this.treeEvent.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeEvent_AfterSelect);
            this.treeEvent.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.treeEvent_BeforeSelect);
            this.treeEvent.Enter += new System.EventHandler(this.treeEvent_Enter);
            this.treeEvent.Leave += new System.EventHandler(this.treeEvent_Leave);
            this.pnlEvent.Controls.Add(this.eventInfo);
            resources.ApplyResources(this.pnlEvent, "pnlEvent");
            this.pnlEvent.Name = "pnlEvent";
            // 
            // eventInfo
            // 
            resources.ApplyResources(this.eventInfo, "eventInfo");
            this.eventInfo.Name = "eventInfo";
            this.eventInfo.DataChangedEvent += new System.EventHandler(this.OnDataChanged);
            this._UserDefinedEvents_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserDefinedEvents_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._UserDefinedEvents_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._UserDefinedEvents_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserDefinedEvents_Toolbars_Dock_Area_Left, "_UserDefinedEvents_Toolbars_Dock_Area_Left");
            this._UserDefinedEvents_Toolbars_Dock_Area_Left.Name = "_UserDefinedEvents_Toolbars_Dock_Area_Left";
            this._UserDefinedEvents_Toolbars_Dock_Area_Left.ToolbarsManager = this.ToolbarsManager;
            this.ToolbarsManager.DesignerFlags = 1;
            this.ToolbarsManager.DockWithinContainer = this;
            this.ToolbarsManager.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.IsMainMenuBar = true;
            resources.ApplyResources(popupMenuTool1.SharedProps, "popupMenuTool1.SharedProps");
            popupMenuTool1.ForceApplyResources = "SharedProps";
            ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1});
            resources.ApplyResources(ultraToolbar1, "ultraToolbar1");
            ultraToolbar1.Visible = false;
            this.ToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            resources.ApplyResources(popupMenuTool2.SharedPropsInternal, "popupMenuTool2.SharedPropsInternal");
            resources.ApplyResources(buttonTool7.SharedProps, "buttonTool7.SharedProps");
            buttonTool7.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool8.SharedProps, "buttonTool8.SharedProps");
            buttonTool8.ForceApplyResources = "SharedProps";
            buttonTool1.InstanceProps.IsFirstInGroup = true;
            resources.ApplyResources(buttonTool1.SharedProps, "buttonTool1.SharedProps");
            buttonTool1.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool2.SharedProps, "buttonTool2.SharedProps");
            buttonTool2.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool3.SharedProps, "buttonTool3.SharedProps");
            buttonTool3.ForceApplyResources = "SharedProps";
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool7,
            buttonTool8,
            buttonTool1,
            buttonTool2,
            buttonTool3});
            resources.ApplyResources(popupMenuTool2.SharedProps, "popupMenuTool2.SharedProps");
            popupMenuTool2.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance12.Image = ((object)(resources.GetObject("appearance12.Image")));
            resources.ApplyResources(appearance12.FontData, "appearance12.FontData");
            resources.ApplyResources(appearance12, "appearance12");
            appearance12.ForceApplyResources = "FontData|";
            buttonTool4.SharedPropsInternal.AppearancesSmall.Appearance = appearance12;
            resources.ApplyResources(buttonTool4.SharedPropsInternal, "buttonTool4.SharedPropsInternal");
            buttonTool4.SharedPropsInternal.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            buttonTool4.SharedPropsInternal.MergeOrder = 5;
            buttonTool4.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            resources.ApplyResources(buttonTool4.SharedProps, "buttonTool4.SharedProps");
            buttonTool4.ForceApplyResources = "SharedProps|SharedPropsInternal";
            appearance13.Image = ((object)(resources.GetObject("appearance13.Image")));
            resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
            resources.ApplyResources(appearance13, "appearance13");
            appearance13.ForceApplyResources = "FontData|";
            buttonTool5.SharedPropsInternal.AppearancesSmall.Appearance = appearance13;
            resources.ApplyResources(buttonTool5.SharedPropsInternal, "buttonTool5.SharedPropsInternal");
            buttonTool5.SharedPropsInternal.MergeOrder = 5;
            buttonTool5.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.Del;
            resources.ApplyResources(buttonTool5.SharedProps, "buttonTool5.SharedProps");
            buttonTool5.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(buttonTool6.SharedPropsInternal, "buttonTool6.SharedPropsInternal");
            buttonTool6.SharedPropsInternal.MergeOrder = 5;
            buttonTool6.SharedPropsInternal.Shortcut = System.Windows.Forms.Shortcut.F2;
            resources.ApplyResources(buttonTool6.SharedProps, "buttonTool6.SharedProps");
            buttonTool6.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(buttonTool9.SharedPropsInternal, "buttonTool9.SharedPropsInternal");
            resources.ApplyResources(buttonTool9.SharedProps, "buttonTool9.SharedProps");
            buttonTool9.ForceApplyResources = "SharedProps|SharedPropsInternal";
            resources.ApplyResources(buttonTool10.SharedPropsInternal, "buttonTool10.SharedPropsInternal");
            resources.ApplyResources(buttonTool10.SharedProps, "buttonTool10.SharedProps");
            buttonTool10.ForceApplyResources = "SharedProps|SharedPropsInternal";
            this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            buttonTool4,
            buttonTool5,
            buttonTool6,
            buttonTool9,
            buttonTool10});
            this.ToolbarsManager.BeforeShortcutKeyProcessed += new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(this.ToolbarsManager_BeforeShortcutKeyProcessed);
            this.ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);
            this._UserDefinedEvents_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserDefinedEvents_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._UserDefinedEvents_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._UserDefinedEvents_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserDefinedEvents_Toolbars_Dock_Area_Right, "_UserDefinedEvents_Toolbars_Dock_Area_Right");
            this._UserDefinedEvents_Toolbars_Dock_Area_Right.Name = "_UserDefinedEvents_Toolbars_Dock_Area_Right";
            this._UserDefinedEvents_Toolbars_Dock_Area_Right.ToolbarsManager = this.ToolbarsManager;
            this._UserDefinedEvents_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserDefinedEvents_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._UserDefinedEvents_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._UserDefinedEvents_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserDefinedEvents_Toolbars_Dock_Area_Top, "_UserDefinedEvents_Toolbars_Dock_Area_Top");
            this._UserDefinedEvents_Toolbars_Dock_Area_Top.Name = "_UserDefinedEvents_Toolbars_Dock_Area_Top";
            this._UserDefinedEvents_Toolbars_Dock_Area_Top.ToolbarsManager = this.ToolbarsManager;
            this._UserDefinedEvents_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._UserDefinedEvents_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._UserDefinedEvents_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._UserDefinedEvents_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._UserDefinedEvents_Toolbars_Dock_Area_Bottom, "_UserDefinedEvents_Toolbars_Dock_Area_Bottom");
            this._UserDefinedEvents_Toolbars_Dock_Area_Bottom.Name = "_UserDefinedEvents_Toolbars_Dock_Area_Bottom";
            this._UserDefinedEvents_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ToolbarsManager;
            _leftDockControlsArea.DockedBefore = new System.Guid("1515b9ed-de2f-464d-8c5c-8fcfad676fa2");
            dockableControlPane1.Control = this.treeEvent;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(253, 198, 121, 97);
            dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            _leftDockControlsArea.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            _leftDockControlsArea.Size = new System.Drawing.Size(278, 536);
            dockableControlPane2.Control = this.pnlEvent;
            dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(434, 172, 200, 100);
            dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
            _rightDockControlsArea.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
            _rightDockControlsArea.Size = new System.Drawing.Size(509, 536);
            _rightDockControlsArea.UnfilledSize = new System.Drawing.Size(100, 513);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            _leftDockControlsArea,
            _rightDockControlsArea});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.SemiTransparent;
            this.DockManager.HostControl = this;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2005;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            this.DockManager.ShowDisabledButtons = false;
            appearance1.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance1.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.DockManager.SplitterBarAppearance = appearance1;
            resources.ApplyResources(this._UserDefinedEventsUnpinnedTabAreaLeft, "_UserDefinedEventsUnpinnedTabAreaLeft");
            this._UserDefinedEventsUnpinnedTabAreaLeft.Name = "_UserDefinedEventsUnpinnedTabAreaLeft";
            this._UserDefinedEventsUnpinnedTabAreaLeft.Owner = this.DockManager;
            resources.ApplyResources(this._UserDefinedEventsUnpinnedTabAreaRight, "_UserDefinedEventsUnpinnedTabAreaRight");
            this._UserDefinedEventsUnpinnedTabAreaRight.Name = "_UserDefinedEventsUnpinnedTabAreaRight";
            this._UserDefinedEventsUnpinnedTabAreaRight.Owner = this.DockManager;
            resources.ApplyResources(this._UserDefinedEventsUnpinnedTabAreaTop, "_UserDefinedEventsUnpinnedTabAreaTop");
            this._UserDefinedEventsUnpinnedTabAreaTop.Name = "_UserDefinedEventsUnpinnedTabAreaTop";
            this._UserDefinedEventsUnpinnedTabAreaTop.Owner = this.DockManager;
            resources.ApplyResources(this._UserDefinedEventsUnpinnedTabAreaBottom, "_UserDefinedEventsUnpinnedTabAreaBottom");
            this._UserDefinedEventsUnpinnedTabAreaBottom.Name = "_UserDefinedEventsUnpinnedTabAreaBottom";
            this._UserDefinedEventsUnpinnedTabAreaBottom.Owner = this.DockManager;
            resources.ApplyResources(this._UserDefinedEventsAutoHideControl, "_UserDefinedEventsAutoHideControl");
            this._UserDefinedEventsAutoHideControl.Name = "_UserDefinedEventsAutoHideControl";
            this._UserDefinedEventsAutoHideControl.Owner = this.DockManager;
            this.windowDockingArea1.Controls.Add(this.dockableWindow2);
            resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.DockManager;
            this.dockableWindow2.Controls.Add(this.treeEvent);
            resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.DockManager;
            this.dockableWindow1.Controls.Add(this.pnlEvent);
            resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.DockManager;
            this.windowDockingArea2.Controls.Add(this.dockableWindow1);
            resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
            this.windowDockingArea2.Name = "windowDockingArea2";
            this.windowDockingArea2.Owner = this.DockManager;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._UserDefinedEventsAutoHideControl);
            this.Controls.Add(this.windowDockingArea2);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this._UserDefinedEventsUnpinnedTabAreaTop);
            this.Controls.Add(this._UserDefinedEventsUnpinnedTabAreaBottom);
            this.Controls.Add(this._UserDefinedEventsUnpinnedTabAreaLeft);
            this.Controls.Add(this._UserDefinedEventsUnpinnedTabAreaRight);
            this.Controls.Add(this._UserDefinedEvents_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._UserDefinedEvents_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._UserDefinedEvents_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._UserDefinedEvents_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlUserDefinedEvents";
            ((System.ComponentModel.ISupportInitialize)(this.treeEvent)).EndInit();
            this.pnlEvent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            this.windowDockingArea1.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.windowDockingArea2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
