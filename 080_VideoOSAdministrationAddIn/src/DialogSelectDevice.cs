/*
 * Lets the user pick one device from either a device-group tree or a recorder tree, each on its
 * own tab. Callers fill AllowedDeviceTypes and set PtzDevicesOnly and EdgeStorageDevicesOnly
 * before showing the dialog. The Load handler turns these into filters and loads both trees from
 * the shared configuration manager and image list. Tab switches and node selections re-evaluate
 * whether OK is enabled. The OK click copies the selected node's device into Device, which stays
 * null when no single device node is selected.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Dialog Form to select a device.
	/// </summary>
	public class DialogSelectDevice : VideoOS.Common.Controls.HelpForm
	{
		/// <summary>
		/// Source both trees are loaded from in the Load handler.
		/// </summary>
		private VideoOS.Common.Integration.Configuration.ConfigurationManager configurationManager;
		/// <summary>
		/// One image list shared by both trees for their node icons.
		/// </summary>
		private System.Windows.Forms.ImageList imageList;
		/// <summary>
		/// State management for Dialog form
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraButton cmdCancel;
		private Infragistics.Win.Misc.UltraButton cmdOK;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl tabCtlTrees;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabDeviceGroups;
		private VideoOS.Administration.Controls.DevicesTree treeDevices;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabRecorders;
		private VideoOS.Administration.Controls.RecorderTreeAndFilter recorderTreeAndFilter;

		/// <summary>
		/// Get the selected Device
		/// </summary>
		public VideoOS.Common.Integration.Configuration.Device Device { get; private set; }

		/// <summary>
		/// List of the Allowed types of Devices
		/// </summary>
		public Collection<string> AllowedDeviceTypes { get; private set; }

		/// <summary>
		/// Only show PTZ devices
		/// </summary>
		public bool PtzDevicesOnly { get; set; }

		/// <summary>
		/// Only show devices with edge storage
		/// </summary>
		public bool EdgeStorageDevicesOnly { get; set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="configurationManager"></param>
		/// <param name="imageList"></param>
		public DialogSelectDevice(VideoOS.Common.Integration.Configuration.ConfigurationManager configurationManager, System.Windows.Forms.ImageList imageList)
		{
			this.configurationManager = configurationManager;
			this.imageList = imageList;
			// Controls must exist before the recorder tree's event can be wired below.
			InitializeComponent();
			// Created empty; callers add type names after construction but before Load reads them.
			AllowedDeviceTypes = new Collection<string>();
			
			// InitializeComponent wires only treeDevices, so the recorder control's inner tree is
			// hooked up here to the same handler.
			this.recorderTreeAndFilter.Tree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeCommon_AfterSelect);
		}

		private void DialogSelectDevice_Load(object sender, System.EventArgs e)
		{
			// Flags start at zero and each option ORs in its bit; both options true gives Ptz |
			// EdgeStorage, and neither gives no filtering.
			VideoOS.Administration.Controls.DeviceFilters filters = 0;
			if (PtzDevicesOnly)
				filters |= VideoOS.Administration.Controls.DeviceFilters.Ptz;
			if (EdgeStorageDevicesOnly)
				filters |= VideoOS.Administration.Controls.DeviceFilters.EdgeStorage;
			this.treeDevices.ImageList = imageList;
			// The filters and allowed types are read only here at Load, so changing them after the
			// dialog is shown has no effect.
			this.treeDevices.Load(configurationManager, AllowedDeviceTypes.ToArray(), filters, false, false, false, false);

			this.recorderTreeAndFilter.Tree.ImageList = imageList;
			this.recorderTreeAndFilter.Tree.Load(configurationManager, VideoOS.Administration.Controls.RecorderTree.LoadHierarchy.RecordersDevices, 
				AllowedDeviceTypes.ToArray(), filters, VideoOS.Administration.Controls.HardwareFilters.None, false, false, VideoOS.Administration.Controls.RecorderTree.CheckedNodeBehavior.Default);
		}

		private void tabCtlTrees_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
		{
			UpdateButtons();
		}
		private void treeCommon_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
		{
			UpdateButtons();
		}
		private void UpdateButtons()
		{
            var ok = false;
            // Guards against no selected tab or page, which would otherwise leave OK enabled from
            // a previous state.
            if (this.tabCtlTrees.SelectedTab != null && this.tabCtlTrees.SelectedTab.TabPage != null)
            {
                Infragistics.Win.UltraWinTree.UltraTree tree = null;
                // The tree is chosen by comparing the tab page; any other page leaves tree null
                // and OK disabled.
                if (this.tabCtlTrees.SelectedTab.TabPage == this.tabDeviceGroups)
                    tree = this.treeDevices;
                else if (this.tabCtlTrees.SelectedTab.TabPage == this.tabRecorders)
                    tree = this.recorderTreeAndFilter.Tree;
                if (tree != null)
                    ok = tree.SelectedNodes.Count > 0 && tree.SelectedNodes[0].Tag is VideoOS.Administration.Controls.DeviceInfoTree;
            }

            this.cmdOK.Enabled = ok;
		}

		private void cmdOk_Click(object sender, System.EventArgs e)
		{
			// Cleared first so a device from an earlier OK click cannot survive an invalid
			// selection.
			Device = null;

			Infragistics.Win.UltraWinTree.UltraTree tree = null;
			if (this.tabCtlTrees.SelectedTab.TabPage == this.tabDeviceGroups)
				tree = this.treeDevices;
			else if (this.tabCtlTrees.SelectedTab.TabPage == this.tabRecorders)
				tree = this.recorderTreeAndFilter.Tree;
			// Requires exactly one selected node; with none, or with several, Device stays null.
			if (tree != null && tree.SelectedNodes.Count == 1)
			{
				var info = tree.SelectedNodes[0].Tag as VideoOS.Administration.Controls.DeviceInfoTree;
				// A node tagged with something other than DeviceInfoTree also leaves Device null.
				if( info != null)
					Device = info.Device;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so the null check is what prevents an
			// exception.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Builds two tabs keyed TabDeviceGroups and TabRecorders; the first UltraTab is created
        /// with true and is the one shown first. Both trees use single selection, and the device
        /// tree sorts ascending through TreeSortComparer.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogSelectDevice));
			Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
			Infragistics.Win.Appearance _appearance21 = new Infragistics.Win.Appearance();
			VideoOS.Administration.Controls.TreeSortComparer treeSortComparer1 = new VideoOS.Administration.Controls.TreeSortComparer();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab(true);
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.tabDeviceGroups = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.treeDevices = new VideoOS.Administration.Controls.DevicesTree();
			this.tabRecorders = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
			this.cmdOK = new Infragistics.Win.Misc.UltraButton();
			this.tabCtlTrees = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.recorderTreeAndFilter = new VideoOS.Administration.Controls.RecorderTreeAndFilter();
			this.tabDeviceGroups.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.treeDevices)).BeginInit();
			this.tabRecorders.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabCtlTrees)).BeginInit();
			this.tabCtlTrees.SuspendLayout();
			this.SuspendLayout();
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
			_appearance21.BackColor = System.Drawing.SystemColors.InactiveBorder;
			_appearance21.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(_appearance21.FontData, "appearance1.FontData");
			resources.ApplyResources(_appearance21, "appearance1");
			_appearance21.ForceApplyResources = "FontData|";
			_override1.SelectedNodeAppearance = _appearance21;
			_override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
			_override1.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
			_override1.SortComparer = treeSortComparer1;
			this.recorderTreeAndFilter.SelectType = Infragistics.Win.UltraWinTree.SelectType.Single;
			this.treeDevices.Override = _override1;
			this.treeDevices.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.None;
			this.treeDevices.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeCommon_AfterSelect);
			// 
			// tabRecorders
			// 
			this.tabRecorders.Controls.Add(this.recorderTreeAndFilter);
			resources.ApplyResources(this.tabRecorders, "tabRecorders");
			this.tabRecorders.Name = "tabRecorders";
			// 
			// cmdCancel
			// 
			resources.ApplyResources(this.cmdCancel, "cmdCancel");
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Name = "cmdCancel";
			// 
			// cmdOK
			// 
			resources.ApplyResources(this.cmdOK, "cmdOK");
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOk_Click);
			// 
			// tabCtlTrees
			// 
			resources.ApplyResources(this.tabCtlTrees, "tabCtlTrees");
			this.tabCtlTrees.Controls.Add(this.ultraTabSharedControlsPage1);
			this.tabCtlTrees.Controls.Add(this.tabDeviceGroups);
			this.tabCtlTrees.Controls.Add(this.tabRecorders);
			this.tabCtlTrees.Name = "tabCtlTrees";
			this.tabCtlTrees.SharedControlsPage = this.ultraTabSharedControlsPage1;
			ultraTab1.Key = "TabDeviceGroups";
			ultraTab1.TabPage = this.tabDeviceGroups;
			resources.ApplyResources(ultraTab1, "ultraTab1");
			ultraTab1.ForceApplyResources = "";
			ultraTab2.Key = "TabRecorders";
			ultraTab2.TabPage = this.tabRecorders;
			resources.ApplyResources(ultraTab2, "ultraTab2");
			ultraTab2.ForceApplyResources = "";
			this.tabCtlTrees.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
			this.tabCtlTrees.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.tabCtlTrees_SelectedTabChanged);
			// 
			// ultraTabSharedControlsPage1
			// 
			resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			// 
			// recorderTreeAndFilter
			// 
			resources.ApplyResources(this.recorderTreeAndFilter, "recorderTreeAndFilter");
			this.recorderTreeAndFilter.Name = "recorderTreeAndFilter";
			// 
			// DialogSelectDevice
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.cmdCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tabCtlTrees);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DialogSelectDevice";
			this.ShowIcon = false;
			this.Load += new System.EventHandler(this.DialogSelectDevice_Load);
			this.tabDeviceGroups.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.treeDevices)).EndInit();
			this.tabRecorders.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tabCtlTrees)).EndInit();
			this.tabCtlTrees.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	} // class DialogSelectDevice
} // namespace VideoOS.Administration.AddIn
