/*
 * Edits which cameras a monitor preset's view holds and saves the result back to the preset. Init
 * stores the preset and loads its DefinitionXml into the view editor ucView; Init must run before
 * any button is used, because every button handler reads _monitorPreset. On load, three source
 * trees are filled: device groups, recorders, and federated sites when that feature is licensed
 * and the sites tree loads. Each tree starts drags that carry its selected nodes. A layout picked
 * through DialogLayout, or Clear, applies new setup XML to ucView. OK serializes ucView into the
 * preset and calls Update, and failure or cancel undoes pending preset changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;


using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Dialog to edit members in a monitor preset.
    /// </summary>
    public class DialogViewEditMembers : HelpForm
    {
        /// <summary>
        /// The preset being edited. It is null until Init runs, and it is the target of the save
        /// and Undo calls.
        /// </summary>
        private MonitorPreset _monitorPreset;
        private System.ComponentModel.IContainer components;
        private Panel pnlRight;
        private UltraButton cmdOK;
        private UltraButton cmdCancel;
        private UltraLabel lblSelected;
        private VideoOS.Administration.Controls.DevicesTree treeDevices;
        private SplitContainer splitContainer1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabCtlTrees;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabDeviceGroups;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabRecorders;
        private UserControlView ucView;
        private UltraButton cmdLayout;
        private UltraButton btnClear;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabSites;
        private Controls.SitesDeviceTree treeSites;
        private VideoOS.Administration.Controls.RecorderTreeAndFilter recorderTreeAndFilter;

        /// <summary>
        /// Device selection context.
        /// </summary>
        public enum Context
        {
            DeviceGroupEditMembers,
            DeviceAndGroupSelection
        }

        public DialogViewEditMembers()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The inner tree of recorderTreeAndFilter exists only after InitializeComponent
            // creates that control, so its drag handlers are attached here instead of in the
            // designer code, where the other two trees are wired.
            this.recorderTreeAndFilter.Tree.DragEnter += new DragEventHandler(this.treeCommon_DragEnter);
            this.recorderTreeAndFilter.Tree.SelectionDragStart += new System.EventHandler(this.treeCommon_SelectionDragStart);
        }

        /// <summary>
        /// Initializes for a specific monitor preset
        /// </summary>
        /// <param name="preset">The definition in use</param>
        public void Init(MonitorPreset preset)
        {
            if (preset == null)
                throw new ArgumentNullException("preset");

            _monitorPreset = preset;

            string viewSetup = preset.DefinitionXml;

            // A null or empty DefinitionXml skips ApplySetupXml, so ucView keeps its
            // designer-created state.
            if (!string.IsNullOrEmpty(viewSetup))
            {
                // XmlSource.View marks this as the preset's own saved view. Layout picks and Clear
                // pass XmlSource.Layout to the same method.
                ucView.ApplySetupXml(viewSetup, XmlSource.View, preset.VideoWallPreset.Name);
            }
       }

        private void DialogViewEditMembers_Load(object sender, EventArgs e)
        {
            helpTopic = "DialogViewEditMembers";

            this.treeDevices.ImageList = StaticApp.App.ImageList;
            // Both this tree and the recorder tree are built from the offline configuration
            // manager and limited to enabled devices of type Camera.
            treeDevices.Load(StaticApp.App.ServerManager.OfflineConfigurationManager, "Camera", VideoOS.Administration.Controls.DeviceFilters.Enabled, false, false, false, false, true);

            //--- Set images on all trees ---
            this.recorderTreeAndFilter.Tree.ImageList = StaticApp.App.ImageList;
            this.recorderTreeAndFilter.Tree.Load(StaticApp.App.ServerManager.OfflineConfigurationManager, VideoOS.Administration.Controls.RecorderTree.LoadHierarchy.RecordersDevices, "Camera", VideoOS.Administration.Controls.DeviceFilters.Enabled, VideoOS.Administration.Controls.HardwareFilters.Enabled, false, false, VideoOS.Administration.Controls.RecorderTree.CheckedNodeBehavior.Default);

            // The sites tab is hidden when federated sites are not licensed. treeSites.Load still
            // runs afterwards, and a false result also hides the tab, so the tab shows only when
            // both checks pass.
            if (!StaticApp.App.FeatureManager.IsFeatureLicensed("FederatedSites"))
            {
                this.tabCtlTrees.Tabs[(string)"TabSites"].Visible = false;
            }

            if (!treeSites.Load(StaticApp.App.VmoClient, StaticApp.App.ImageList, StaticApp.App.HomeSiteConnectionInfo))
            {
                this.tabCtlTrees.Tabs[(string)"TabSites"].Visible = false;
            }
        }

        private void cmdLayout_Click(object sender, EventArgs e)
        {
            using (DialogLayout select = new DialogLayout())
            {
                // Only an OK result changes the view; cancelling the picker leaves ucView as it
                // was.
                if (DialogResult.OK == select.ShowDialog(this))
                {
                    string configString = select.SelectedLayout.DefinitionXml;
                    ucView.ApplySetupXml(configString, XmlSource.Layout, _monitorPreset.VideoWallPreset.Name);
                }
            }
        }

        #region Buttons

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor is scoped to the serialize-and-save work, and the using block
                // disposes it even when an exception leaves the block.
                using (new WaitCursor())
                {
                    string viewXml = ucView.CreateViewXml();
                    // The XML is assigned before Update, so a failed Update can leave pending
                    // changes on the preset. The IsDirty check below reverts them.
                    _monitorPreset.DefinitionXml = viewXml;
                    _monitorPreset.Update();
                }

                this.DialogResult = DialogResult.OK;
                // Returning skips the undo-and-cancel path below, which runs only after a caught
                // exception.
                return;
            }
            catch (MonitorPresetUpdateException mpue)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, mpue.Message, this);
            }
            catch (VmoException ex)
            {
                // When ShowExceptionCheck4Rethrow returns true, the exception propagates and the
                // undo below is skipped. Otherwise control falls through, as it does after an
                // update failure.
                if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
                {
                    throw;
                }
            }

            // A failed save closes the dialog as cancelled with the preset's changes reverted; the
            // dialog does not stay open for another try.
            if (_monitorPreset.IsDirty)
                _monitorPreset.Undo();

            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The designer already gives this button DialogResult.Cancel, which closes the form. This
        /// handler only reverts changes held in the preset object.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            if (_monitorPreset.IsDirty)
                _monitorPreset.Undo();
        }


        #endregion

        #region Tree Device Groups
        /// <summary>
        /// Shared by all three source trees. It starts a drag carrying the tree's SelectedNodes
        /// collection, which is the payload type treeCommon_DragEnter accepts.
        /// </summary>
        private void treeCommon_SelectionDragStart(object sender, System.EventArgs e)
        {
            UltraTree treeSource = sender as UltraTree;

            if (treeSource != null)
            {
                treeSource.DoDragDrop(treeSource.SelectedNodes, DragDropEffects.Copy);
            }
        }

        private void treeCommon_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Only a SelectedNodesCollection payload is accepted over these trees; any other
            // dragged data gets DragDropEffects.None.
            if (e.Data.GetDataPresent(typeof(SelectedNodesCollection)))
            {
                e.Effect = DragDropEffects.Move;
                return;
            }
            e.Effect = DragDropEffects.None;
        }

        #endregion

        private void btnClear_Click(object sender, EventArgs e)
        {
            // Nothing reaches the preset here; the cleared view is saved only if OK later writes
            // ucView's XML back.
            ucView.ApplySetupXml(string.Empty, XmlSource.Layout, _monitorPreset.VideoWallPreset.Name);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Camera point")]
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogViewEditMembers));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab(true);
            Infragistics.Win.UltraWinTabControl.UltraTab TabRecorders = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab TabSites = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTree.Override override1 = new Infragistics.Win.UltraWinTree.Override();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.UltraWinTree.Override override2 = new Infragistics.Win.UltraWinTree.Override();
            VideoOS.Administration.Controls.TreeSortComparer treeSortComparer2 = new VideoOS.Administration.Controls.TreeSortComparer();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabCtlTrees = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.tabDeviceGroups = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.treeDevices = new VideoOS.Administration.Controls.DevicesTree();
            this.tabRecorders = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.recorderTreeAndFilter = new Administration.Controls.RecorderTreeAndFilter();
            this.tabSites = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.treeSites = new VideoOS.Administration.Controls.SitesDeviceTree();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.btnClear = new Infragistics.Win.Misc.UltraButton();
            this.cmdLayout = new Infragistics.Win.Misc.UltraButton();
            this.ucView = new VideoOS.Administration.AddIn.UserControlView();
            this.lblSelected = new Infragistics.Win.Misc.UltraLabel();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabCtlTrees)).BeginInit();
            this.tabCtlTrees.SuspendLayout();
            this.tabDeviceGroups.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeDevices)).BeginInit();
            this.tabRecorders.SuspendLayout();
            this.tabSites.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeSites)).BeginInit();
            this.pnlRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabCtlTrees);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pnlRight);
            // 
            // tabCtlTrees
            // 
            this.tabCtlTrees.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabCtlTrees.Controls.Add(this.tabDeviceGroups);
            this.tabCtlTrees.Controls.Add(this.tabRecorders);
            this.tabCtlTrees.Controls.Add(this.tabSites);
            resources.ApplyResources(this.tabCtlTrees, "tabCtlTrees");
            this.tabCtlTrees.Name = "tabCtlTrees";
            this.tabCtlTrees.SharedControlsPage = this.ultraTabSharedControlsPage1;
            ultraTab1.Key = "TabDeviceGroups";
            ultraTab1.TabPage = this.tabDeviceGroups;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            TabRecorders.Key = "TabRecorders";
            TabRecorders.TabPage = this.tabRecorders;
            resources.ApplyResources(TabRecorders, "ultraTab2");
            TabRecorders.ForceApplyResources = "";
            TabSites.Key = "TabSites";
            TabSites.TabPage = this.tabSites;
            resources.ApplyResources(TabSites, "ultraTab3");
            TabSites.ForceApplyResources = "";
            this.tabCtlTrees.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            TabRecorders,
            TabSites});
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // tabDeviceGroups
            // 
            this.tabDeviceGroups.Controls.Add(this.treeDevices);
            resources.ApplyResources(this.tabDeviceGroups, "tabDeviceGroups");
            this.tabDeviceGroups.Name = "tabDeviceGroups";
            // 
            // treeDevices
            // 
            this.treeDevices.AllowDrop = true;
            resources.ApplyResources(this.treeDevices, "treeDevices");
            this.treeDevices.HideSelection = false;
            this.treeDevices.Name = "treeDevices";
            appearance1.BackColor = System.Drawing.SystemColors.InactiveBorder;
            appearance1.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            override1.SelectedNodeAppearance = appearance1;
            override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.SingleAutoDrag;
            override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            override1.SortComparer = treeSortComparer1;
            this.treeDevices.Override = override1;
            this.treeDevices.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeDevices.SelectionDragStart += new System.EventHandler(this.treeCommon_SelectionDragStart);
            this.treeDevices.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeCommon_DragEnter);
            // 
            // tabRecorders
            // 
            this.tabRecorders.Controls.Add(this.recorderTreeAndFilter);
            resources.ApplyResources(this.tabRecorders, "tabRecorders");
            this.tabRecorders.Name = "tabRecorders";
            // 
            // recorderTreeAndFilter
            // 
            resources.ApplyResources(this.recorderTreeAndFilter, "recorderTreeAndFilter");
            this.recorderTreeAndFilter.Name = "recorderTreeAndFilter";
            this.recorderTreeAndFilter.SelectType = Infragistics.Win.UltraWinTree.SelectType.None;
            // 
            // tabSites
            // 
            this.tabSites.Controls.Add(this.treeSites);
            resources.ApplyResources(this.tabSites, "tabSites");
            this.tabSites.Name = "tabSites";
            // 
            // treeSites
            // 
            resources.ApplyResources(this.treeSites, "treeSites");
            this.treeSites.FullRowSelect = true;
            this.treeSites.HideSelection = false;
            this.treeSites.Name = "treeSites";
            override2.Sort = Infragistics.Win.UltraWinTree.SortType.Descending;
            override2.SortComparer = treeSortComparer2;
            this.treeSites.Override = override2;
            this.treeSites.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.treeSites.SelectionDragStart += new System.EventHandler(this.treeCommon_SelectionDragStart);
            this.treeSites.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeCommon_DragEnter);
            // 
            // pnlRight
            // 
            this.pnlRight.BackColor = System.Drawing.SystemColors.Control;
            this.pnlRight.Controls.Add(this.btnClear);
            this.pnlRight.Controls.Add(this.cmdLayout);
            this.pnlRight.Controls.Add(this.ucView);
            this.pnlRight.Controls.Add(this.lblSelected);
            resources.ApplyResources(this.pnlRight, "pnlRight");
            this.pnlRight.Name = "pnlRight";
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // cmdLayout
            // 
            appearance6.Image = ((object)(resources.GetObject("appearance3.Image")));
            appearance6.ImageHAlign = Infragistics.Win.HAlign.Center;
            resources.ApplyResources(appearance6.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance6, "appearance3");
            appearance6.ForceApplyResources = "FontData|";
            this.cmdLayout.Appearance = appearance6;
            this.cmdLayout.ImageSize = new System.Drawing.Size(32, 32);
            resources.ApplyResources(this.cmdLayout, "cmdLayout");
            this.cmdLayout.Name = "cmdLayout";
            this.cmdLayout.Click += new System.EventHandler(this.cmdLayout_Click);
            // 
            // ucView
            // 
            this.ucView.AllowDrop = true;
            resources.ApplyResources(this.ucView, "ucView");
            this.ucView.AspectRatio = VideoOS.Management.VmoClient.AspectRatio.Aspect4x3;
            this.ucView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ucView.Name = "ucView";
            // 
            // lblSelected
            // 
            resources.ApplyResources(this.lblSelected, "lblSelected");
            this.lblSelected.Name = "lblSelected";
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // DialogViewEditMembers
            // 
            this.AcceptButton = this.cmdOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cmdCancel;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogViewEditMembers";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DialogViewEditMembers_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabCtlTrees)).EndInit();
            this.tabCtlTrees.ResumeLayout(false);
            this.tabDeviceGroups.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeDevices)).EndInit();
            this.tabRecorders.ResumeLayout(false);
            this.tabSites.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeSites)).EndInit();
            this.pnlRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
