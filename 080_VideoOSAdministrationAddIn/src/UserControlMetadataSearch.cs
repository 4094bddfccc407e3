/*
 * Administration page that pairs a tree of metadata search categories with an info pane, both
 * hosted in Infragistics docking and toolbar managers. Selecting a tree node loads a view model
 * for that node's category into the info control; these view models are cached by category id. A
 * change event from a view model refreshes the node and marks the page dirty, and BeforeSelect or
 * BeforeLabelEdit is cancelled when SaveChangesOk returns false. ValidateAndSave pushes dirty
 * category and filter objects to the server, while RefreshData undoes their pending edits.
 * Deinitialize unhooks the toolbar handlers and the cached view models' handlers and disposes
 * those view models.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Controls;
using VideoOS.Management.VmoClient;
using VideoOS.Vms.Utilities.Oem;
using MetadataSearchNode = VideoOS.Administration.Controls.MetadataSearchNode;
using FrameworkUserControl = VideoOS.Administration.Client.FrameworkUserControl;

namespace VideoOS.Administration.AddIn
{
    public class UserControlMetadataSearch : FrameworkUserControl
    {
        /// <summary>
        /// Tool keys shared by the constructor, InitializeComponent, UpdateActionMenu and the
        /// ToolClick switch; a tool is found only by the exact string it was created with.
        /// </summary>
        private static class MenuItem
        {
            public const string ExpandTree = "ActionExpandTree";
            public const string CollapseTree = "ActionColapseTree";
        }

        /// <summary>
        /// One view model per category id, created on first load and kept until Deinitialize
        /// unhooks and disposes it.
        /// </summary>
        private readonly Dictionary<Guid, IMetadataSearchCategoryViewModel> _cachedCategoryViewModels = new Dictionary<Guid, IMetadataSearchCategoryViewModel>();
        /// <summary>
        /// Cache key used when no category is passed, so non-category nodes also share a single
        /// cached view model.
        /// </summary>
        private readonly Guid NullCategoryId = new Guid("49501242-E911-46F8-879B-667CA3B31DD9");

        public UserControlMetadataSearch()
        {
            InitializeComponent();

            // Runs after InitializeComponent, because the tools exist only then; these captions
            // replace the ones applied from resources there.
            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Caption = AddInResources.ExpandNode.ToString();
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Caption = AddInResources.CollapseNode.ToString();
        }

        private IContainer components;
        private Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
        private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
        private Infragistics.Win.UltraWinDock.UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
        private Infragistics.Win.UltraWinDock.AutoHideControl _FrameworkUserControlAutoHideControl;
        private VideoOS.Administration.Controls.MetadataSearchTree MetadataSearchTree;
        private System.Windows.Forms.Panel pnlMetadataSearchInfo;
        private UserControlMetadataSearchInfo MetadataSearchInfo;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
        private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
        private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;

        public override Object ToolbarManager
        {
            get { return ToolbarsManager; }
        }

        public override Object DockMan
        {
            get { return DockManager; }
        }

        public override void Init(App app, Form form, ImageList imageList)
        {
            base.Init(app, form, imageList);
            // Reads the base class's ImageList after base.Init has run, then hands it to the tree.
            MetadataSearchTree.ImageList = ImageList;
        }

        public override void Deinitialize()
        {
            base.Deinitialize();
            
            // Detaches the handlers that InitializeComponent attached.
            ToolbarsManager.BeforeShortcutKeyProcessed -= ToolbarsManager_BeforeShortcutKeyProcessed;
            ToolbarsManager.ToolClick -= ToolbarsManager_ToolClick;

            foreach (var categoryViewModel in this._cachedCategoryViewModels.Values)
            {
                categoryViewModel.CategoryChanged -= MetadataSearchInfo_DataChangedEvent;
                categoryViewModel.Dispose();
            }
        }

        public override void Activate(NavigationItem item)
        {
            base.Activate(item);

            // Passing false means the tree reloads only if a full refresh is pending or the tree
            // fails validation.
            RefreshPlugin(false);

            // The pane text is used as a composite format string, with the brand name as {0} and
            // the client name as {1}.
            dockableControlPane2.Text = string.Format(CultureInfo.CurrentCulture, dockableControlPane2.Text, OemResources.Instance.SmartClient.BrandName, OemResources.Instance.SmartClient.ClientName);
        }

        public override void Deactivate()
        {
            base.Deactivate();
        }

        public override bool ValidateAndSave()
        {
            MetadataSearchNode selected = MetadataSearchTree.SelectedNodes[0] as MetadataSearchNode;
            // A non-category node gives null and counts as valid; a category node returns the
            // result of saving it.
            bool bOK = (selected == null || CategoryValidateAndSave(selected.MetadataCategory));
            return bOK;
        }

        public override void RefreshData()
        {
            // Only a category node has edits to revert.
            if (MetadataSearchTree.SelectedNodes.Count > 0 && MetadataSearchTree.SelectedNodes[0] is MetadataSearchNode)
            {
                var metadataCategory = ((MetadataSearchNode)MetadataSearchTree.SelectedNodes[0]).MetadataCategory;
                // Discards unsaved edits on the category and then on each of its filters.
                if (metadataCategory.IsDirty)
                {
                    metadataCategory.Undo();
                }
                foreach (var metadataFilter in metadataCategory.MetadataFilters)
                {
                    if (metadataFilter.IsDirty)
                    {
                        metadataFilter.Undo();
                    }
                }

                // reloadInfo true resets the cached view model so it shows the reverted values.
                LoadInfoControl(metadataCategory, true);
                this.MetadataSearchTree.UpdateNode(metadataCategory);
            }
        }


        public override void UpdateActionMenu()
        {
            UltraTreeNode node = null;
            // With the tree focused, the selected node is checked; otherwise the first root is
            // used. Both items stay hidden unless the tree is focused. Example: a focused,
            // collapsed node that has children shows Expand and hides Collapse.
            if (MetadataSearchTree.Focused)
            {
                if (MetadataSearchTree.SelectedNodes.Count > 0)
                    node = MetadataSearchTree.SelectedNodes[0];
            }
            else
            {
                if (MetadataSearchTree.Nodes.Count > 0)
                    node = MetadataSearchTree.Nodes[0];
            }
            ToolbarsManager.Tools[MenuItem.ExpandTree].SharedProps.Visible = node != null && !node.Expanded && node.HasNodes && MetadataSearchTree.Focused;
            ToolbarsManager.Tools[MenuItem.CollapseTree].SharedProps.Visible = node != null && node.Expanded && node.HasNodes && MetadataSearchTree.Focused;
        }

        public override string HelpTopic
        {
            get { return "MetadataSearch_General"; }
        }

        private void LoadInfoControl(MetadataCategory metadataCategory, bool reloadInfo = false)
        {
            // Example: selecting two different non-category nodes both map to NullCategoryId and
            // reuse one view model.
            var key = metadataCategory?.Id ?? this.NullCategoryId;
            if (!this._cachedCategoryViewModels.TryGetValue(key, out IMetadataSearchCategoryViewModel categoryViewModel))
            {
                categoryViewModel = new MetadataSearchCategoryViewModel(metadataCategory);
                // Subscribed once per cached view model; Deinitialize removes the same handler.
                categoryViewModel.CategoryChanged += this.MetadataSearchInfo_DataChangedEvent;
                this._cachedCategoryViewModels.Add(key, categoryViewModel);
            }

            if (reloadInfo)
            {
                // Without reloadInfo, the cached view model is shown as is, including edits not
                // yet saved.
                categoryViewModel.Reset();
            }

            this.MetadataSearchInfo.LoadMetadataCategory(categoryViewModel);
        }

        private void RefreshPlugin(bool forceUpdate)
        {
            // Reads the pending refresh flags and clears them, so a second call sees none.
            RefreshStates rfStates = RefreshStateGetAndReset();

            // A full reload happens on the Full flag, on forceUpdate or when ValidateTree fails;
            // otherwise only the current selection is restored.
            if (rfStates.HasFlag(RefreshStates.Full) || forceUpdate || ! MetadataSearchTree.ValidateTree())
            {
                MetadataSearchTree.Load();
            }
            else
            {
                MetadataSearchTree.ReselectCurrentSelection();
            }
        }

        private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventArgs e)
        {
            // A hidden page blocks every shortcut; an unfocused tree blocks only Del and F2, and
            // other shortcuts still pass.
            if (!Visible)
            {
                // Do not allow shortcut keys when not visible
                e.Cancel = true;
            }
            else if (!MetadataSearchTree.Focused)
            {
                // Do not allow ShortCutKey Del or F2 when not in focus
                if (e.Tool.SharedProps.Shortcut == Shortcut.Del ||
                    e.Tool.SharedProps.Shortcut == Shortcut.F2)
                    e.Cancel = true;
            }
        }

        private void ToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case MenuItem.ExpandTree:
                    // Acts on the first selected node; UpdateActionMenu shows these items only
                    // when the focused tree has a selected node.
                    MetadataSearchTree.SelectedNodes[0].Expanded = true;
                    break;
                case MenuItem.CollapseTree:
                    MetadataSearchTree.SelectedNodes[0].Expanded = false;
                    break;
            }
        }

        private void MetadataSearchsTree_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
        {
            if (MetadataSearchTree.SelectedNodes.Count > 0)
            {
                // Refreshes Expand and Collapse visibility for the newly selected node before the
                // info pane loads.
                UpdateActionMenu();
                if (MetadataSearchTree.SelectedNodes[0] is MetadataSearchNode)
                {
                    MetadataCategory metadataCategory = ((MetadataSearchNode)MetadataSearchTree.SelectedNodes[0]).MetadataCategory;
                    LoadInfoControl(metadataCategory);
                }
                else
                {
                    // Non-category nodes show the view model stored under NullCategoryId.
                    LoadInfoControl(null);
                }
            }
        }

        private void MetadataSearchsTree_ShowPopup(Object Sender, TreeShowPopupEventArgs e)
        {
            UpdateActionMenu();
            // Visibility is updated first so the "Action" popup at the click point lists only the
            // items that apply.
            ToolbarsManager.ShowPopup(@"Action", e.Point);        }

        private void MetadataSearchsTree_Enter(object sender, System.EventArgs e)
        {
            UpdateActionMenu();
        }

        private void MetadataSearchsTree_Leave(object sender, System.EventArgs e)
        {
            UpdateActionMenu();
        }

        private void MetadataSearchInfo_DataChangedEvent(object sender, EventArgs e)
        {
            // Redraws the selected category's node with the view model's changes, then flags the
            // page as having unsaved data.
            MetadataSearchNode selected = MetadataSearchTree.SelectedNodes[0] as MetadataSearchNode;
            if (selected != null)
            {
                this.MetadataSearchTree.UpdateNode(selected.MetadataCategory);
            }
            SetDirty();
        }

        private void MetadataSearchsTree_BeforeSelect(object sender, Infragistics.Win.UltraWinTree.BeforeSelectEventArgs e)
        {
            // Cancelling keeps the current node selected when SaveChangesOk returns false.
            if (! SaveChangesOk())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Same check as selection, so a rename cannot start while SaveChangesOk returns false.
        /// </summary>
        private void MetadataSearchsTree_BeforeLabelEdit(object sender, Infragistics.Win.UltraWinTree.CancelableNodeEventArgs e)
        {
            if (!SaveChangesOk())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Null returns false. Otherwise the category is updated before its filters, under a wait
        /// cursor, and the method returns true even if an update failed and was undone.
        /// </summary>
        static bool CategoryValidateAndSave(MetadataCategory metadataCategory)
        {
            if (metadataCategory == null)
            {
                return false;
            }
            using (new WaitCursor())
            {
                UpdateIfNeeded<MetadataCategory>(metadataCategory);
                foreach (MetadataFilter mf in metadataCategory.MetadataFilters)
                {
                    UpdateIfNeeded<MetadataFilter>(mf);
                }

                return true;
            }
        }

        /// <summary>
        /// Only dirty items are sent. Example: Update throws a VmoException and
        /// ShowExceptionCheck4Rethrow returns false, so the error is swallowed, the item is still
        /// dirty and it gets Undo.
        /// </summary>
        [SuppressMessage("Multiple def", "CA1502:HadExceptions", Justification = "Common validate and save method")]
        static void UpdateIfNeeded<T>(T item) where T : VmoObjectGuidBased, IUpdatable
        {
            // Update to new name / data if required
            if (item.IsDirty)
            {
                try
                {
                    item.Update();
                }
                catch (VmoException vex)
                {
                    // May return false if the exception has been handled - currently not used
                    if (StaticApp.App.ShowExceptionCheck4Rethrow(vex))
                    {
                        // A bare throw rethrows the caught exception with its original stack
                        // trace.
                        throw;
                    }
                }

                // An item still dirty after an update attempt has its pending changes undone.
                if (item.IsDirty)
                {
                    item.Undo();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns ToolbarsManager and DockManager, since both were created with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the sorted tree docks in a left pane and the info panel in a second
        /// pane, both set so they cannot be closed. The tree and toolbar event handlers are wired
        /// here.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlMetadataSearch));
            Infragistics.Win.UltraWinTree.Override MetadataSearchsTreeOverride = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            TreeSortComparer treeSortComparer1 = new TreeSortComparer();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Toolbar");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool(@"Action");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool2 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool(@"Action");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool4 = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.ExpandTree);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool5 = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.CollapseTree);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.ExpandTree);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool(MenuItem.CollapseTree);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("86897deb-63bd-4443-8135-ea477c0b22f7"));
            Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("b5ef4e6e-16c8-431a-98bf-4c0678e1c03e"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("86897deb-63bd-4443-8135-ea477c0b22f7"), -1);
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane3 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.Floating, new System.Guid("e4b99b32-cb96-44d3-b7d4-5b012ab461de"));
            Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("8dbba5f1-f685-48fe-b058-252a6e37fc33"));
            this.dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("605242a6-24ff-4d7c-90db-632227001aab"), new System.Guid("e4b99b32-cb96-44d3-b7d4-5b012ab461de"), -1, new System.Guid("8dbba5f1-f685-48fe-b058-252a6e37fc33"), -1);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.MetadataSearchTree = new MetadataSearchTree();
            this.pnlMetadataSearchInfo = new System.Windows.Forms.Panel();
            this.MetadataSearchInfo = new UserControlMetadataSearchInfo();
            this._FrameworkUserControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._FrameworkUserControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.DockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
            this._FrameworkUserControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
            this._FrameworkUserControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
            this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
            this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
            ((System.ComponentModel.ISupportInitialize)(this.MetadataSearchTree)).BeginInit();
            this.pnlMetadataSearchInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).BeginInit();
            this.windowDockingArea3.SuspendLayout();
            this.dockableWindow2.SuspendLayout();
            this.dockableWindow1.SuspendLayout();
            this.windowDockingArea1.SuspendLayout();
            this.SuspendLayout();
            // 
            // MetadataSearchsTree
            // 
            this.MetadataSearchTree.HideSelection = false;
            resources.ApplyResources(this.MetadataSearchTree, "MetadataSearchsTree");
            this.MetadataSearchTree.Name = "MetadataSearchsTree";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            MetadataSearchsTreeOverride.SelectedNodeAppearance = appearance1;
            MetadataSearchsTreeOverride.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            MetadataSearchsTreeOverride.SortComparer = treeSortComparer1;
            this.MetadataSearchTree.Override = MetadataSearchsTreeOverride;
            this.MetadataSearchTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToLastItem;
            this.MetadataSearchTree.ShowPopup += new System.EventHandler<TreeShowPopupEventArgs>(this.MetadataSearchsTree_ShowPopup);
            this.MetadataSearchTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.MetadataSearchsTree_AfterSelect);
            this.MetadataSearchTree.BeforeLabelEdit += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.MetadataSearchsTree_BeforeLabelEdit);
            this.MetadataSearchTree.BeforeSelect += new Infragistics.Win.UltraWinTree.BeforeNodeSelectEventHandler(this.MetadataSearchsTree_BeforeSelect);
            this.MetadataSearchTree.Enter += new System.EventHandler(this.MetadataSearchsTree_Enter);
            this.MetadataSearchTree.Leave += new System.EventHandler(this.MetadataSearchsTree_Leave);
            // 
            // pnlMetadataSearchInfo
            // 
            resources.ApplyResources(this.pnlMetadataSearchInfo, "pnlMetadataSearchInfo");
            this.pnlMetadataSearchInfo.Controls.Add(this.MetadataSearchInfo);
            this.pnlMetadataSearchInfo.Name = "pnlMetadataSearchInfo";
            // 
            // MetadataSearchInfo
            // 
            resources.ApplyResources(this.MetadataSearchInfo, "MetadataSearchInfo");
            this.MetadataSearchInfo.BackColor = System.Drawing.SystemColors.Control;
            this.MetadataSearchInfo.Name = "MetadataSearchInfo";
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Left
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Left, "_FrameworkUserControl_Toolbars_Dock_Area_Left");
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Left";
            this._FrameworkUserControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ToolbarsManager;
            // 
            // ToolbarsManager
            // 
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
            resources.ApplyResources(buttonTool4.SharedProps, "buttonTool4.SharedProps");
            buttonTool4.ForceApplyResources = "SharedProps";
            resources.ApplyResources(buttonTool5.SharedProps, "buttonTool5.SharedProps");
            buttonTool5.ForceApplyResources = "SharedProps";
            popupMenuTool2.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool4,
            buttonTool5});
            popupMenuTool2.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool12.SharedPropsInternal, "buttonTool12.SharedPropsInternal");
            buttonTool12.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(buttonTool13.SharedPropsInternal, "buttonTool13.SharedPropsInternal");
            buttonTool13.ForceApplyResources = "SharedPropsInternal";
            this.ToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool2,
            buttonTool12,
            buttonTool13});
            this.ToolbarsManager.BeforeShortcutKeyProcessed += new Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventHandler(this.ToolbarsManager_BeforeShortcutKeyProcessed);
            this.ToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ToolbarsManager_ToolClick);
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Right
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Right, "_FrameworkUserControl_Toolbars_Dock_Area_Right");
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Right";
            this._FrameworkUserControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ToolbarsManager;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Top
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Top, "_FrameworkUserControl_Toolbars_Dock_Area_Top");
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Top";
            this._FrameworkUserControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ToolbarsManager;
            // 
            // _FrameworkUserControl_Toolbars_Dock_Area_Bottom
            // 
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom, "_FrameworkUserControl_Toolbars_Dock_Area_Bottom");
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.Name = "_FrameworkUserControl_Toolbars_Dock_Area_Bottom";
            this._FrameworkUserControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ToolbarsManager;
            // 
            // DockManager
            // 
            dockAreaPane1.DockedBefore = new System.Guid("e4b99b32-cb96-44d3-b7d4-5b012ab461de");
            dockableControlPane1.Control = this.MetadataSearchTree;
            dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(296, 200, 121, 97);
            dockableControlPane1.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            dockableControlPane1.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
            dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
            dockAreaPane1.Size = new System.Drawing.Size(195, 536);
            dockAreaPane3.DockedBefore = new System.Guid("8dbba5f1-f685-48fe-b058-252a6e37fc33");
            dockAreaPane3.FloatingLocation = new System.Drawing.Point(298, 170);
            dockAreaPane3.Size = new System.Drawing.Size(100, 100);
            dockAreaPane2.FloatingLocation = new System.Drawing.Point(298, 170);
            this.dockableControlPane2.Control = this.pnlMetadataSearchInfo;
            this.dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(112, 136, 200, 100);
            this.dockableControlPane2.Settings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
            this.dockableControlPane2.Size = new System.Drawing.Size(100, 100);
            resources.ApplyResources(this.dockableControlPane2, "dockableControlPane2");
            dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            this.dockableControlPane2});
            dockAreaPane2.Size = new System.Drawing.Size(592, 536);
            dockAreaPane2.UnfilledSize = new System.Drawing.Size(105, 376);
            this.DockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane3,
            dockAreaPane2});
            this.DockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.TransparentFloatingWithAero;
            this.DockManager.HostControl = this;
            this.DockManager.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
            this.DockManager.ShowDisabledButtons = false;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            resources.ApplyResources(appearance2, "appearance2");
            appearance2.ForceApplyResources = "FontData|";
            this.DockManager.SplitterBarAppearance = appearance2;
            this.DockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.Office2007;
            // 
            // _FrameworkUserControlUnpinnedTabAreaLeft
            // 
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaLeft, "_FrameworkUserControlUnpinnedTabAreaLeft");
            this._FrameworkUserControlUnpinnedTabAreaLeft.Name = "_FrameworkUserControlUnpinnedTabAreaLeft";
            this._FrameworkUserControlUnpinnedTabAreaLeft.Owner = this.DockManager;
            // 
            // _FrameworkUserControlUnpinnedTabAreaRight
            // 
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaRight, "_FrameworkUserControlUnpinnedTabAreaRight");
            this._FrameworkUserControlUnpinnedTabAreaRight.Name = "_FrameworkUserControlUnpinnedTabAreaRight";
            this._FrameworkUserControlUnpinnedTabAreaRight.Owner = this.DockManager;
            // 
            // _FrameworkUserControlUnpinnedTabAreaTop
            // 
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaTop, "_FrameworkUserControlUnpinnedTabAreaTop");
            this._FrameworkUserControlUnpinnedTabAreaTop.Name = "_FrameworkUserControlUnpinnedTabAreaTop";
            this._FrameworkUserControlUnpinnedTabAreaTop.Owner = this.DockManager;
            // 
            // _FrameworkUserControlUnpinnedTabAreaBottom
            // 
            resources.ApplyResources(this._FrameworkUserControlUnpinnedTabAreaBottom, "_FrameworkUserControlUnpinnedTabAreaBottom");
            this._FrameworkUserControlUnpinnedTabAreaBottom.Name = "_FrameworkUserControlUnpinnedTabAreaBottom";
            this._FrameworkUserControlUnpinnedTabAreaBottom.Owner = this.DockManager;
            // 
            // _FrameworkUserControlAutoHideControl
            // 
            resources.ApplyResources(this._FrameworkUserControlAutoHideControl, "_FrameworkUserControlAutoHideControl");
            this._FrameworkUserControlAutoHideControl.Name = "_FrameworkUserControlAutoHideControl";
            this._FrameworkUserControlAutoHideControl.Owner = this.DockManager;
            // 
            // windowDockingArea3
            // 
            this.windowDockingArea3.Controls.Add(this.dockableWindow2);
            resources.ApplyResources(this.windowDockingArea3, "windowDockingArea3");
            this.windowDockingArea3.Name = "windowDockingArea3";
            this.windowDockingArea3.Owner = this.DockManager;
            // 
            // dockableWindow2
            // 
            this.dockableWindow2.Controls.Add(this.MetadataSearchTree);
            resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
            this.dockableWindow2.Name = "dockableWindow2";
            this.dockableWindow2.Owner = this.DockManager;
            // 
            // dockableWindow1
            // 
            this.dockableWindow1.Controls.Add(this.pnlMetadataSearchInfo);
            resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
            this.dockableWindow1.Name = "dockableWindow1";
            this.dockableWindow1.Owner = this.DockManager;
            // 
            // windowDockingArea2
            // 
            resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
            this.windowDockingArea2.Name = "windowDockingArea2";
            this.windowDockingArea2.Owner = this.DockManager;
            // 
            // windowDockingArea1
            // 
            this.windowDockingArea1.Controls.Add(this.dockableWindow1);
            resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
            this.windowDockingArea1.Name = "windowDockingArea1";
            this.windowDockingArea1.Owner = this.DockManager;
            // 
            // UserControlMetadataSearch
            // 
            this.Controls.Add(this._FrameworkUserControlAutoHideControl);
            this.Controls.Add(this.windowDockingArea1);
            this.Controls.Add(this.windowDockingArea3);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaTop);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaBottom);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaLeft);
            this.Controls.Add(this._FrameworkUserControlUnpinnedTabAreaRight);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FrameworkUserControl_Toolbars_Dock_Area_Bottom);
            this.Name = "UserControlMetadataSearch";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.MetadataSearchTree)).EndInit();
            this.pnlMetadataSearchInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DockManager)).EndInit();
            this.windowDockingArea3.ResumeLayout(false);
            this.dockableWindow2.ResumeLayout(false);
            this.dockableWindow1.ResumeLayout(false);
            this.windowDockingArea1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
