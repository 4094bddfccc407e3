/*
 * Shows the configuration report sections as a checkbox tree. Init fills the tree in a fixed
 * order. Built-in sections are tagged with a ReportType, and some appear only when a feature is
 * licensed. Plugin item nodes are inserted at their placement hints, and plugin groups go last.
 * Init then re-checks the sections saved in a settings XML file, matching them by node key. Init
 * stores the caller's synchronization context in a static field and Deinitialize clears it; both
 * Deinitialize and Dispose detach the toolbar handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using VideoOS.Management;
using VideoOS.Administration.Controls;

using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Client;

using VideoOS.Common.Controls;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinDock;

using ItemNode=VideoOS.Platform.Admin.ItemNode;

using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.Client;
using System.IO;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
	public partial class UserControlConfigReports : VideoOS.Administration.Client.FrameworkUserControl
	{
		public const string UnicodeCheckmark = "✓";
		public const string UnicodeCheckmarkBold = "✔";
		public const string UnicodeBallot = "☐";
		public const string UnicodeBallotCheck = "☑";

		/// <summary>
		/// UnicodeTrue and UnicodeFalse map a boolean onto the ballot box with a check and the
		/// empty ballot box.
		/// </summary>
		public const string UnicodeTrue = UnicodeBallotCheck;
		public const string UnicodeFalse = UnicodeBallot;

		/// <summary>
		/// Static, so it is shared by every instance: the most recent Init overwrites it and
		/// Deinitialize sets it to null for all of them.
		/// </summary>
		private static System.Threading.SynchronizationContext _syncContext;
		private System.ComponentModel.IContainer components;

		private const int TransitionSpeedFactor = 10000;

		/// <summary>
		/// Get the value unpinned tab area from the framework
		/// </summary>
		private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
		private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
		private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
		private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
		/// <summary>
		/// Get the value for auto hide control from the framework
		/// </summary>
		private AutoHideControl _FrameworkUserControlAutoHideControl;
		/// <summary>
		/// Get the area left toolbar from the framework
		/// </summary>
		private UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
		/// <summary>
		/// Get the area right toolbar from the framework
		/// </summary>
		private UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
		/// <summary>
		/// Get the area top toolbar from the framework
		/// </summary>
		private UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
		/// <summary>
		/// Get the area bottom toolbar from the framework
		/// </summary>
		private UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
		/// <summary>
		/// Get the dock manager from the framework
		/// </summary>
		private Infragistics.Win.UltraWinDock.UltraDockManager DockManager;                // Dock manager, initialized by the framework, must be exactly named DockManager.
		/// <summary>
		/// Get the toolbar manager from the framework
		/// </summary>
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ToolbarsManager; // Toolbar manager, initialized by the framework, must be exactly named ToolbarsManager.
		/// <summary>
		/// Holds only root-level nodes. Each Tag is a ReportType value, a plugin ItemNode, or a
		/// KeyValuePair of plugin group name and definitions, depending on where the node came
		/// from.
		/// </summary>
		private UltraTree reportTree;
		private Button btnExport;
		private Button btnClearAll;
		private Button btnSelectAll;
		private Label label1;
		private Button btnCustomData;
		private Button btnSettings;
		private Panel configReportsPanel;
		private WindowDockingArea windowDockingArea1;
		private DockableWindow dockableWindow1;
		private CheckBox cbPersonalData;
		#region Init / exit
		/// <summary>
		/// overriden initialization method of the base user control class.
		/// </summary>
		/// <param name="app">Source application root.</param>
		/// <param name="form">Main administration form.</param>
		/// <param name="imageList">ImageList for the client. Sorted by image name.</param>
		public override void Init(VideoOS.Administration.Client.App app, Form form, ImageList imageList)
		{
			// The base initialization runs before the tree is built. The context captured next is
			// whatever SynchronizationContext.Current is on the calling thread, which may be null.
			base.Init (app, form, imageList);
			_syncContext = SynchronizationContext.Current;

			// Every node gets a checkbox, which the settings restore below relies on when it sets
			// CheckedState.
			reportTree.Override.NodeStyle = NodeStyle.CheckBox;
			var rootNodes = reportTree.Nodes;
			// The node key is the enum name, for example "FrontPage". It must stay identical to
			// the key stored in SelectedReports, or a saved selection will no longer be restored.
			rootNodes.Add(new UltraTreeNode(ReportType.FrontPage.ToString(), ConfigReportResources.ReportNodeFrontPage) { Tag = ReportType.FrontPage });
			rootNodes.Add(new UltraTreeNode(ReportType.License.ToString(), ConfigReportResources.ReportNodeLicense) { Tag = ReportType.License });
			rootNodes.Add(new UltraTreeNode(ReportType.BasicInfo.ToString(), ConfigReportResources.ReportNodeBasicInfo) { Tag = ReportType.BasicInfo });
			// Unlicensed sections are never added, so a key saved while the feature was licensed
			// is simply ignored during restore.
			if (StaticApp.App.FeatureManager.IsFeatureLicensed("FederatedSites"))
				rootNodes.Add(new UltraTreeNode(ReportType.Sites.ToString(), ConfigReportResources.ReportNodeSites) { Tag = ReportType.Sites});

			// Plugin item nodes with the ServerInfo hint follow the basic sections. Their key is
			// Name + "_" + ItemKind; a node named "X" of kind K gets key "X_K", and it displays
			// NameMultiple.
			foreach (ItemNode itemNode in PlatformAddIn.PlatformConfigReport.FindConfigReportItemNodes(PlacementHint.ServerInfo))
			{
				rootNodes.Add(new UltraTreeNode(itemNode.Name + "_" + itemNode.ItemKind.ToString(), itemNode.NameMultiple) { Tag = itemNode });
			}

			// Both licenses are required; if either one is missing, the Axis One Click section is
			// left out.
			if (StaticApp.App.FeatureManager.IsFeatureLicensed("RemoteConnectedServices") && StaticApp.App.FeatureManager.IsFeatureLicensed("AxisOneClick"))
				rootNodes.Add(new UltraTreeNode(ReportType.AxisOneClick.ToString(), ConfigReportResources.ReportNodeAxisOneClick) { Tag = ReportType.AxisOneClick});

			rootNodes.Add(new UltraTreeNode(ReportType.Recorders.ToString(), ConfigReportResources.ReportNodeRecordingServers) { Tag = ReportType.Recorders});
			rootNodes.Add(new UltraTreeNode(ReportType.Hardware.ToString(), ConfigReportResources.ReportNodeHardware) { Tag = ReportType.Hardware});
			rootNodes.Add(new UltraTreeNode(ReportType.Devices.ToString(), ConfigReportResources.ReportNodeDevices) { Tag = ReportType.Devices});
			if (StaticApp.App.FeatureManager.IsFeatureLicensed("RecordingServerFailover"))
				rootNodes.Add(new UltraTreeNode(ReportType.Failover.ToString(), ConfigReportResources.ReportNodeFailoverServers) { Tag = ReportType.Failover });
			// The same key and text scheme repeats for each placement hint. Each group of plugin
			// nodes is inserted after the built-in sections it belongs with, so the tree order
			// follows these blocks.
			foreach (ItemNode itemNode in PlatformAddIn.PlatformConfigReport.FindConfigReportItemNodes(PlacementHint.Servers))
			{
				rootNodes.Add(new UltraTreeNode(itemNode.Name + "_" + itemNode.ItemKind.ToString(), itemNode.NameMultiple) { Tag = itemNode });
			}

			rootNodes.Add(new UltraTreeNode(ReportType.CamGrp.ToString(), ConfigReportResources.ReportNodeCamerasGroups) { Tag = ReportType.CamGrp});
			rootNodes.Add(new UltraTreeNode(ReportType.MicGrp.ToString(), ConfigReportResources.ReportNodeMicrophonesGroups) { Tag = ReportType.MicGrp});
			rootNodes.Add(new UltraTreeNode(ReportType.SpkGrp.ToString(), ConfigReportResources.ReportNodeSpeakersGroups) { Tag = ReportType.SpkGrp});
			rootNodes.Add(new UltraTreeNode(ReportType.MetaGrp.ToString(), ConfigReportResources.ReportNodeMetadataGroups) { Tag = ReportType.MetaGrp});
			rootNodes.Add(new UltraTreeNode(ReportType.InpGrp.ToString(), ConfigReportResources.ReportNodeInputGroups) { Tag = ReportType.InpGrp});
			rootNodes.Add(new UltraTreeNode(ReportType.OutGrp.ToString(), ConfigReportResources.ReportNodeOutputGroups) { Tag = ReportType.OutGrp});
			foreach (ItemNode itemNode in PlatformAddIn.PlatformConfigReport.FindConfigReportItemNodes(PlacementHint.Devices))
			{
				rootNodes.Add(new UltraTreeNode(itemNode.Name + "_" + itemNode.ItemKind.ToString(), itemNode.NameMultiple) { Tag = itemNode });
			}
			// The display text puts the OEM short video wall name into the resource format string.
			if (StaticApp.App.FeatureManager.IsFeatureLicensed("SmartWall"))
				rootNodes.Add(new UltraTreeNode(ReportType.SmartWall.ToString(), string.Format(CultureInfo.InvariantCulture, ConfigReportResources.ReportNodeSmartWall, OemResources.Instance.VideoWall.ApplicationNameShort)) { Tag = ReportType.SmartWall});
			rootNodes.Add(new UltraTreeNode(ReportType.ViewGrp.ToString(), ConfigReportResources.ReportNodeViewGroups) { Tag = ReportType.ViewGrp});
			// Smart Client and Management Client profile nodes fill the OEM client or application
			// name into the resource text. Each node depends on its own license.
			if (StaticApp.App.FeatureManager.IsFeatureLicensed("SmartClientProfiles"))
				rootNodes.Add(new UltraTreeNode(ReportType.SCProfiles.ToString(), string.Format(CultureInfo.CurrentCulture, ConfigReportResources.ReportNodeSmartClientProfiles, OemResources.Instance.SmartClient.ClientName)) { Tag = ReportType.SCProfiles});
			if (StaticApp.App.FeatureManager.IsFeatureLicensed("ManagementClientProfiles"))
				rootNodes.Add(new UltraTreeNode(ReportType.MCProfiles.ToString(), string.Format(CultureInfo.CurrentCulture, ConfigReportResources.ReportNodeUIProfiles, OemResources.Instance.Manager.ApplicationNameShort)) { Tag = ReportType.MCProfiles});
			// The Matrix node is added unconditionally, and its label uses the OEM matrix
			// application name.
			rootNodes.Add(new UltraTreeNode(ReportType.Matrix.ToString(), string.Format(CultureInfo.CurrentCulture, ConfigReportResources.Matrix, OemResources.Instance.Manager.MatrixApplicationName)) { Tag = ReportType.Matrix});

			foreach (ItemNode itemNode in PlatformAddIn.PlatformConfigReport.FindConfigReportItemNodes(PlacementHint.Views))
			{
				rootNodes.Add(new UltraTreeNode(itemNode.Name + "_" + itemNode.ItemKind.ToString(), itemNode.NameMultiple) { Tag = itemNode });
			}

			rootNodes.Add(new UltraTreeNode(ReportType.Rules.ToString(), ConfigReportResources.ReportNodeRules) { Tag = ReportType.Rules});
			rootNodes.Add(new UltraTreeNode(ReportType.TimeProfiles.ToString(), ConfigReportResources.ReportNodeTimeProfiles) { Tag = ReportType.TimeProfiles});
			rootNodes.Add(new UltraTreeNode(ReportType.Notifications.ToString(), ConfigReportResources.ReportNodeNotificationProfiles) { Tag = ReportType.Notifications});

			rootNodes.Add(new UltraTreeNode(ReportType.CustomEvents.ToString(), ConfigReportResources.ReportNodeUserDefinedEvents) { Tag = ReportType.CustomEvents});
			foreach (ItemNode itemNode in PlatformAddIn.PlatformConfigReport.FindConfigReportItemNodes(PlacementHint.Rules))
			{
				rootNodes.Add(new UltraTreeNode(itemNode.Name + "_" + itemNode.ItemKind.ToString(), itemNode.NameMultiple) { Tag = itemNode });
			}

			rootNodes.Add(new UltraTreeNode(ReportType.Roles.ToString(), ConfigReportResources.ReportNodeRoles) { Tag = ReportType.Roles});
			foreach (ItemNode itemNode in PlatformAddIn.PlatformConfigReport.FindConfigReportItemNodes(PlacementHint.Roles))
			{
				rootNodes.Add(new UltraTreeNode(itemNode.Name + "_" + itemNode.ItemKind.ToString(), itemNode.NameMultiple) { Tag = itemNode });
			}
			foreach (ItemNode itemNode in PlatformAddIn.PlatformConfigReport.FindConfigReportItemNodes(PlacementHint.Users))
			{
				rootNodes.Add(new UltraTreeNode(itemNode.Name + "_" + itemNode.ItemKind.ToString(), itemNode.NameMultiple) { Tag = itemNode });
			}

			// Both System Monitor nodes depend on the single SystemMonitor license.
			if (StaticApp.App.FeatureManager.IsFeatureLicensed("SystemMonitor"))
			{
				rootNodes.Add(new UltraTreeNode(ReportType.SystemMonitor.ToString(), ConfigReportResources.ReportNodeSystemMonitor) { Tag = ReportType.SystemMonitor});
				rootNodes.Add(new UltraTreeNode(ReportType.SystemMonitorThresholds.ToString(), ConfigReportResources.ReportNodeSystemMonitorThresholds) { Tag = ReportType.SystemMonitorThresholds });
			}
			foreach (ItemNode itemNode in PlatformAddIn.PlatformConfigReport.FindConfigReportItemNodes(PlacementHint.Statistics))
			{
				rootNodes.Add(new UltraTreeNode(itemNode.Name + "_" + itemNode.ItemKind.ToString(), itemNode.NameMultiple) { Tag = itemNode });
			}

			rootNodes.Add(new UltraTreeNode(ReportType.BasicUser.ToString(), ConfigReportResources.ReportNodeBasicUser) { Tag = ReportType.BasicUser});
			rootNodes.Add(new UltraTreeNode(ReportType.Options.ToString(), ConfigReportResources.ReportNodeOptions) { Tag = ReportType.Options});
			rootNodes.Add(new UltraTreeNode(ReportType.RegSevices.ToString(), ConfigReportResources.ReportNodeRegisteredServices) { Tag = ReportType.RegSevices});

			foreach (ItemNode itemNode in PlatformAddIn.PlatformConfigReport.FindConfigReportItemNodes(PlacementHint.ItemCollections))
			{
				rootNodes.Add(new UltraTreeNode(itemNode.Name + "_" + itemNode.ItemKind.ToString(), itemNode.NameMultiple) { Tag = itemNode });
			}

			// A group with an empty definition collection gets no node. The key uses the first
			// definition's SharedNodeId, falling back to its Id when that is Guid.Empty. For
			// example, group "G" whose first definition has an empty SharedNodeId and Id g gets
			// key "G_g". The whole KeyValuePair becomes the Tag.
			foreach (KeyValuePair<string, System.Collections.ObjectModel.Collection<PluginDefinition>> nameKey in PlatformAddIn.PlatformConfigReport.FindPluginGroups())
			{
				if (nameKey.Value.Count > 0)
				{
					Guid sharedGuid = nameKey.Value[0].SharedNodeId;
					if(sharedGuid==Guid.Empty)
					{
						sharedGuid = nameKey.Value[0].Id;
					}
					rootNodes.Add(new UltraTreeNode(nameKey.Key + "_" + sharedGuid.ToString(), nameKey.Key) { Tag = nameKey });
				}
			}

			// Runs only after all nodes exist, because restore walks the finished root collection.
			// A null or empty SelectedReports list leaves every node unchecked. Otherwise, each
			// root node whose key is in the list is checked, and saved keys with no node are
			// skipped.
			var configReportSettings = ConfigurationReportSettings.Load(ReportSettingsFilePath);
			if (configReportSettings.SelectedReports != null && configReportSettings.SelectedReports.Count > 0)
			{
				foreach (var reportItemNode in rootNodes)
				{
					if (configReportSettings.SelectedReports.Contains(reportItemNode.Key))
						reportItemNode.CheckedState = CheckState.Checked;
				}
			}
			// Expands all nodes after building and restoring the tree.
			reportTree.ExpandAll();
		}
		/// <summary>
		/// The settings file lives in the OEM common application data folder and is named
		/// ConfigReportSettings.xml. Init reads it from here.
		/// </summary>
		private static string ReportSettingsFilePath => Path.Combine(OemResources.Instance.Manager.CommonApplicationDataFolder, "ConfigReportSettings.xml");

		/// <summary>
		/// Constructor
		/// Call base class and InitializeComponent
		/// </summary>
		public UserControlConfigReports()
		{
			// InitializeComponent creates the tree, buttons and framework managers. Init cannot
			// run before this, because it uses reportTree.
			InitializeComponent();
		}

		/// <summary>overriden cleanup of resources method of the base user control class.</summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on the explicit disposing path.
			if (disposing && components != null)
				components.Dispose();

			// Runs on every Dispose call, whether or not disposing is true.
			RuleDefinitions.ClearInstance();

			// Removing a handler that is not attached has no effect on an event. Detaching here
			// and again in Deinitialize therefore does no harm whichever runs first.
			ToolbarsManager.BeforeShortcutKeyProcessed -= ToolbarsManager_BeforeShortcutKeyProcessed;
			ToolbarsManager.ToolClick -= ToolbarsManager_ToolClick;

			base.Dispose (disposing);
		}
        #endregion

        #region Properties
        /// <summary>
        /// Get the Toolbar manager for the management client
        /// </summary>
        public override object ToolbarManager
		{
			// Exposes the framework-initialized toolbar manager as an untyped object through the
			// base class contract.
			get { return ToolbarsManager; }
		}

		/// <summary>
		/// Get the dock manager for the management client
		/// </summary>
		public override object DockMan
		{
			// Exposes the framework-initialized dock manager as an untyped object in the same way.
			get { return DockManager; }
		}
        #endregion
        #region Public methods

        /// <summary>
        /// Deinitialize plugin, this is where resources must be released - both managed and unmanaged..
        /// </summary>
        public override void Deinitialize()
		{
			base.Deinitialize();

			// Clears the static context for every instance, not just this one.
			_syncContext = null;

			ToolbarsManager.BeforeShortcutKeyProcessed -= ToolbarsManager_BeforeShortcutKeyProcessed;
			ToolbarsManager.ToolClick -= ToolbarsManager_ToolClick;
		}

		/// <summary>
		/// This is called when the element is activated in the system, called before tab changes to match the item.
		/// </summary>
		/// <param name="item">Item to bind the tab context to.</param>
		public override void Activate(VideoOS.Administration.Client.NavigationItem item)
		{
			// Passes straight through; the tree is not rebuilt on activation.
			base.Activate (item);
		}

		/// <summary>
		/// First step in deactivation when switching to other main element. Use for cleanup - release any resources or large items allocated.
		/// </summary>
		public override void Deactivate()
		{
			base.Deactivate ();
		}

		/// <summary>
		/// Validate any changes and save to the data source.
		/// </summary>
		/// <returns>false if validation failed - then application will not switch panels.</returns>
		public override bool ValidateAndSave()
		{
			// Always returns true, so leaving this panel is never blocked. The checked sections
			// are not saved by this method.
			return true;
		}

		/// <summary>
		/// No local data to refresh.
		/// </summary>
		public override void RefreshData()
		{
			// There is nothing to reload here; the tree is built once, in Init.
			return;
		}

		#endregion Public methods
		/// <summary>
		/// Clicks on toolbar tools are received but ignore every tool.
		/// </summary>
		private void ToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
		{
		}

		/// <summary>
		/// Refreshes the action menu before showing the "Action" popup at the point carried by the
		/// event. UpdateActionMenu is empty here, so the popup shows its tools unchanged.
		/// </summary>
		private void treeRules_ShowPopup(object Sender, VideoOS.Administration.Controls.TreeShowPopupEventArgs e)
		{
			UpdateActionMenu();
			ToolbarsManager.ShowPopup("Action", e.Point);
		}

		private void ToolbarsManager_BeforeShortcutKeyProcessed(object sender, Infragistics.Win.UltraWinToolbars.BeforeShortcutKeyProcessedEventArgs e)
		{
			// While this control is hidden, every shortcut key routed through the shared toolbar
			// manager is cancelled before it is processed.
			if (!Visible)
			{
				e.Cancel = true;
			}
		}

		#region Actions menu
		/// <summary>
		/// Update the action menus
		/// </summary>
		public override void UpdateActionMenu()
		{
		}

		/// <summary>
		/// Set the help Topic menu
		/// </summary>
		public override string HelpTopic
		{
			get
			{
				// A fixed topic string; it does not depend on which report section is selected.
				return "Configuration_Reports";
			}
		}
		#endregion Actions menu
	}
}
