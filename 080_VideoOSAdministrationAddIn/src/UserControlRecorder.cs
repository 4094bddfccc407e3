using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;

using VideoOS.Administration.Controls;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Live;


using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinDock;
using System.Data.SqlTypes;
using VideoOS.Administration.AddIn.RecorderAddIn;

using VideoOS.Management.VmoClient;
using VideoOS.Platform.Client;
using idp = VideoOS.Administration.AddIn.Properties.AddInResources;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// User control to hold UI functionality for Recorder Configuration
	/// </summary>
	public partial class UserControlRecorder : FrameworkUserControl
	{
		#region Private fields
		const string httpsEnabledSettingName = "HTTPSEnabled";
		const string httpsPortSettingName = "HTTPSPort";

		bool _codeMenuUpdate = false;

		/// <summary>
		/// This is the tab whose control gets ValidateAndSave, RefreshData, ClearDirty and
		/// Deactivate. When it is null, none of them reaches a tab.
		/// </summary>
		UltraTab lastActivatedTab = null;

		private LiveStream _liveStream;
		private VideoOS.Common.Integration.Configuration.ConfigurationManager _configurationManager;

		private VideoOS.Common.Integration.Configuration.Device[] savedPreviewDevices;
		private bool previewInitialStateFound;
		private bool previewRunning;
		#endregion
		#region Static Saved fields
		/// <summary>
		/// Static, so the last recorder, hardware and device IDs are shared by every instance and
		/// survive Deactivate and Activate. RefreshPlugin reselects from them. Guid.Empty at any
		/// level stops navigation at the level above it.
		/// </summary>
		private static Guid _selectedRecorderID = Guid.Empty;
		private static Guid _selectedHardwareID = Guid.Empty;
		private static Guid _selectedDeviceID = Guid.Empty;
		#endregion
		#region Designer fields
		private IContainer components;
		private UltraToolbarsManager ToolbarsManager;
		private UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
		private WindowDockingArea windowDockingArea6;
		private WindowDockingArea windowDockingArea1;
		private PreviewPanel pnlPreview;
		private UltraTabPageControl ultraTabPageControl3;
		private UserControlDeviceInfo userControlDeviceInfo1;
		private UltraTabPageControl ultraTabPageControl4;
		private UserControlHardwareInfo userControlHardwareInfo1;
		private UltraTabPageControl ultraTabPageControl5;
		private UserControlRecord userControlRecord;
		private UserControlFailoverGroup userControlFailoverGroup1;
		private UltraTabPageControl ultraTabPageControl7;
		private UserControlPatrolling userControlPatrolling1;
		private UltraTabPageControl ultraTabPageControl8;
		private UserControlRecorderInfo userControlRecorderInfo1;
		private UltraTabPageControl ultraTabPageControl9;
		private UltraDockManager DockManager;
		private DockableWindow dockableWindow2;
		private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
		private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
		private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
		private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
		private AutoHideControl _FrameworkUserControlAutoHideControl;
		private DockableWindow dockableWindow4;
		private UltraTabControl TabControl;
		private UltraTabSharedControlsPage SharedTabPage;
		private UltraTabPageControl ultraTabPageControl1;
		private UltraTabPageControl ultraTabPageControl2;
		private UserControlPropertyGrid userControlPropertyGrid;
		private UserControlPresets userControlPresets;
		private UltraTabPageControl ultraTabPageControl10;
		private UserControlVideoServerPtz userControlVideoServerPtz1;
		private UserControlRecorderStorage userControlRecorderStorage1;
		private UltraTabPageControl ultraTabPageControl12;
		private VideoOS.Administration.AddIn.RecorderAddIn.UserControlDriverEvents userControlDriverEvents1;
		private UltraTabPageControl ultraTabPageControl14;
		private UltraTabPageControl ultraTabPageControl15;
		private UltraTabPageControl ultraTabPageControl16;
		private UserControlDeviceStreams userControlDeviceStreams1;
		private UltraTabPageControl ultraTabPageControl17;
		private UserControlClient userControlClient1;
		private UltraTabPageControl ultraTabPageControl18;
		private UserControlNetwork userControlNetwork1;
		private Panel pnlPreviewParent;
		private DockableWindow dockableWindow1;
		private WindowDockingArea windowDockingArea2;
		private UserControlRecorderMulticast userControlRecorderMulticast1;
		private UltraTabPageControl ultraTabPageControl19;
		private UserControlDevicePrivacyMask userControlDevicePrivacyMask1;
		private UltraTabPageControl ultraTabPageControl11;
		private UserControl360Lens userControl360Lens1;
		private UltraTabPageControl ultraTabPageEdgeStorageSettings;
		private UserControlRemoteRetrieval userControlRemoteRetrieval;
		private UltraTabPageControl ultraTabPageControl36;
		private UserControlMotionDetection userControlMotionDetection1;
		private UltraTabPageControl ultraTabPageControl6;
		private UserControlExternalRecorder userControlExternalRecorder;
		private RecorderTreeAndFilter recorderTreeAndFilter;
		#endregion
		#region Constructor
		/// <summary>
		/// Default Constructor
		/// </summary>
		public UserControlRecorder()
		{
			InitializeComponent();

			// The selection stays highlighted when focus moves to a tab or the toolbar.
			recorderTreeAndFilter.Tree.HideSelection = false;
			recorderTreeAndFilter.Tree.ShowOverlayIcons = true;
			recorderTreeAndFilter.Tree.NameChanged += new EventHandler<NameChangedEventArgs>(treeRecorder_NameChanged);
			recorderTreeAndFilter.Tree.ShowPopup += new EventHandler<TreeShowPopupEventArgs>(treeRecorder_ShowPopup);
			recorderTreeAndFilter.Tree.AfterCollapse += new AfterNodeChangedEventHandler(treeRecorder_AfterCollapse);
			recorderTreeAndFilter.Tree.AfterExpand += new AfterNodeChangedEventHandler(treeRecorder_AfterExpand);
			recorderTreeAndFilter.Tree.AfterSelect += new AfterNodeSelectEventHandler(treeRecorder_AfterSelect);
			recorderTreeAndFilter.Tree.BeforeSelect += new BeforeNodeSelectEventHandler(treeRecorder_BeforeSelect);
			recorderTreeAndFilter.Tree.Enter += new EventHandler(treeRecorder_Enter);
			recorderTreeAndFilter.Tree.Leave += new EventHandler(treeRecorder_Leave);
			recorderTreeAndFilter.Tree.FilterUpdated += new EventHandler<EventArgs>(treeRecorder_FilterUpdated);

			TabControl.Tabs["Client"].Appearance.Image = OemResources.Instance.Manager.ViewerClientApplicationImageSmall;

			ToolbarsManager.Tools["ActionExpandTree"].SharedProps.Caption = idp.ExpandNode.ToString();
			ToolbarsManager.Tools["ActionColapseTree"].SharedProps.Caption = idp.CollapseNode.ToString();

			//Initial status is that we only show the first tab
			for (int i = 0; i < this.TabControl.Tabs.Count; i++)
			{
				// Only the first tab is visible until a selection decides which tabs apply. This
				// needs at least one designer tab, because Tabs[0] is used below.
				this.TabControl.Tabs[i].Visible = (i == 0);
			}
			TabControl.Tabs[0].Active = true;
		}

		#endregion
		#region IToolbarCapableUserControlAddIn overrides

		/// <summary>
		/// Return the used ToolbarManager instance so the main application can merge into the prarent one.
		/// </summary>
		public override Object ToolbarManager { get { return ToolbarsManager; } }

		/// <summary>
		/// Return the used DockManager instance so the main application can merge into the prarent one.
		/// </summary>
		public override Object DockMan { get { return DockManager; } }
		#endregion
		#region IPluginUserControl/FrameworkUserControl overrides

		/// <summary>
		/// Initialize (called by main application)
		/// </summary>
		/// <param name="app"></param>
		/// <param name="form"></param>
		/// <param name="imagelist"></param>
		public override void Init(App app, Form form, ImageList imageList)
		{
			base.Init(app, form, imageList);

			// This is stored before the tab controls and the preview panel are initialized,
			// because both receive it.
			_configurationManager = App.ServerManager.OfflineConfigurationManager;

			// Apply imagelist to treeview
			recorderTreeAndFilter.Tree.ImageList = imageList;

			// Add tab plugins, based on profile
			if (StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible("DRARIVELTabPlugin"))
			{
				// Plugin tabs are added before the init loop below, so they are initialized and
				// wired to the same events as the built-in tabs.
				foreach (TabPlugin tabPlugin in ((XPCOEnvironmentManager)EnvironmentManager.Instance).TabPlugins())
				{
					ConstructPluginTab(tabPlugin);
				}
			}

			// Initialize all IFrameworkUserControl Tab user controls
			for (int i = 0; i < TabControl.Tabs.Count; i++)
			{
				// Each tab page must hold its user control as its first child. Pages whose first
				// control is not an ITabPluginUserControl are left uninitialized and unwired.
				ITabPluginUserControl tabUserControl = TabControl.Tabs[i].TabPage.Controls[0] as ITabPluginUserControl;
				if (tabUserControl != null)
				{
					tabUserControl.Init(App, _configurationManager, imageList);
					tabUserControl.TabPluginEvent += new TabPluginEventHandler(tabPlugin_TabPluginEvent);
					tabUserControl.DirtyEvent += new DirtyEventHandler(OnDirty);
					tabUserControl.SaveChangesEvent += new SaveChangesEventHandler(OnSave);
					tabUserControl.UndoChangesEvent += new UndoChangesEventHandler(OnUndo);
				}
			}

			_liveStream = App.LiveStream;
			_liveStream.StatusReceivedUI += LiveStream_StatusReceivedUI;
			_liveStream.RecorderStatusReceivedUI += LiveStream_RecorderStatusReceivedUI;
			pnlPreview.Init(_configurationManager, _liveStream, Name);
			pnlPreview.PreviewClicked += new EventHandler(pnlPreview_PreviewClicked);
		}
		/// <summary>
		/// Construct plugin tab. Contains both the plugin tab consctruction try/catch and the building of the tab structure since they both happen outside of the .UC code.
		/// </summary>
		/// <param name="plugin">The plugin instance</param>
		private void ConstructPluginTab(TabPlugin plugin)
		{
			VideoOS.Administration.Client.TabPluginUserControl tabPluginUserControl = null;
			UltraTab pluginultraTab = null;
			UltraTabPageControl pluginTabpage = null;

			try
			{
				// Constructing the plugin control can throw for a faulty plugin. That case is
				// handled by the catch below.
				tabPluginUserControl = new UserControlDRARIVELTab(plugin);

				pluginultraTab = new UltraTab();
				pluginultraTab.Text = plugin.Name;
				pluginultraTab.ToolTipText = tabPluginUserControl.ToolTipText;
				Icon tabIcon = tabPluginUserControl.TabIcon;
				if (tabIcon != null)
				{
					pluginultraTab.Appearance.Image = tabIcon.ToBitmap();
				}
				// Plugin tabs start hidden, like every built-in tab except the first.
				pluginultraTab.Visible = false;
				pluginTabpage = new UltraTabPageControl();
				pluginTabpage.Controls.Add(tabPluginUserControl);
				pluginultraTab.TabPage = pluginTabpage;
				// The tab and its page must both be registered: the tab with the Tabs collection
				// and the page with the control's Controls.
				TabControl.Tabs.Add(pluginultraTab);
				TabControl.Controls.Add(pluginTabpage);
			}
			catch (Exception e)
			{
				// A plugin that fails to build is logged and skipped, so one faulty plugin does
				// not stop the screen from loading. The parts created so far are disposed below.
				EnvironmentManager.Instance.Log(true,
					"UserControlRecorder",
					"DRARIVELTabPlugin not loaded: " + e.Message);
				if (pluginTabpage != null)
				{
					pluginTabpage.Dispose();
				}
				if (pluginultraTab != null)
				{
					pluginultraTab.Dispose();
				}
				if (tabPluginUserControl != null)
				{
					tabPluginUserControl.Dispose();
				}
			}
		}

		/// <summary>
		/// Called by main application when user changes/view for example log on.
		/// </summary>
		public override void Deinitialize()
		{
			// Deinitialize all IFrameworkUserControl Tab user controls
			for (int i = 0; i < TabControl.Tabs.Count; i++)
			{
				// EVENT - make sure to unregister all events on the tab user controls!
				ITabPluginUserControl tabUserControl = TabControl.Tabs[i].TabPage.Controls[0] as ITabPluginUserControl;
				if (tabUserControl != null)
				{
					// Removing a freshly created delegate works because delegates compare equal
					// when target and method match. These must mirror the subscriptions made in
					// Init.
					tabUserControl.TabPluginEvent -= new TabPluginEventHandler(tabPlugin_TabPluginEvent);
					tabUserControl.DirtyEvent -= new DirtyEventHandler(OnDirty);
					tabUserControl.SaveChangesEvent -= new SaveChangesEventHandler(OnSave);
					tabUserControl.UndoChangesEvent -= new UndoChangesEventHandler(OnUndo);
					tabUserControl.Deinitialize();
				}
			}

			// This guard allows Deinitialize to run even when Init never assigned the live stream.
			if (_liveStream != null)
			{
				_liveStream.StatusReceivedUI -= LiveStream_StatusReceivedUI;
				_liveStream.RecorderStatusReceivedUI -= LiveStream_RecorderStatusReceivedUI;
			}
			pnlPreview.PreviewClicked -= new EventHandler(pnlPreview_PreviewClicked);
			pnlPreview.Deinitialize();

			// Clearing the nodes forces a full reload on the next RefreshPlugin, since an empty
			// tree is one of the reload conditions.
			recorderTreeAndFilter.Tree.Nodes.Clear();
			ToolbarsManager.BeforeShortcutKeyProcessed -= new BeforeShortcutKeyProcessedEventHandler(ToolbarsManager_BeforeShortcutKeyProcessed);
			ToolbarsManager.ToolClick -= new ToolClickEventHandler(ToolbarsManager_ToolClick);

			// Deinitialize in base class
			base.Deinitialize();
		}

		// isInstanceOfUserControlRecorder - is needed due to a plugin being able to spawn other instances of user controls where
		// only one should process the events and the others are being taken as well and may cause problems
		protected override void ServerManager_DataChangedEventHandler(object sender, DataRowChangeEventArgs e)
		{
			// The flag is true between Activate and Deactivate. While this instance is active, the
			// base data-change handling is skipped.
			if (!isInstanceOfUserControlRecorder)
			{
				base.ServerManager_DataChangedEventHandler(sender, e);
			}
		}

		/// <summary>
		/// The tables the FrameworkUserControl is interested is watching. Recieves event when these tables updates.
		/// </summary>
		/// <returns>Array of Type start with is the table the FrameworkUserControl is interested is watching.</returns>
		public override Type[] GetTablesOfInterest()
		{
			// Depency to Recorder selection so these needed.
			return new Type[] {
				VideoOS.Common.Integration.Configuration.ConfigurationManager.DevicesDataTable,
				VideoOS.Common.Integration.Configuration.ConfigurationManager.DeviceLinksDataTable,
				VideoOS.Common.Integration.Configuration.ConfigurationManager.HardwareDataTable,
				VideoOS.Common.Integration.Configuration.ConfigurationManager.RecordersDataTable
			};

		}

		/// <summary>
		/// Called by main system to activate the user control.
		/// </summary>
		public override void Activate(NavigationItem item)
		{
			base.Activate(item); // Recieves the RefreshEnvironmentState.

			// The flag is set after base.Activate, so any data-change events raised during base
			// activation still reach the base handler.
			isInstanceOfUserControlRecorder = true;

			// The reset stops a tab from a previous activation from receiving save, refresh or
			// deactivate calls.
			lastActivatedTab = null;

			RefreshPlugin(false, SavedNavigateId);
		}

		/// <summary>
		/// Called by main system to Deactivate the user control.
		/// </summary>
		public override void Deactivate()
		{
			base.Deactivate(); // We unregister for events

			// EVENT/AUTO-REFRESH
			RegisterDevicesForStatus(false);
			ClearPreviewDevices();

			// Deactivate the tab user control
			if (lastActivatedTab != null)
			{
				(lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControl).Deactivate();
			}
			lastActivatedTab = null;

			isInstanceOfUserControlRecorder = false;
		}

		/// <summary>
		/// Called to validate and save all data entered by user.
		/// </summary>
		/// <returns>False if validation failed and it is not possible to save</returns>
		public override bool ValidateAndSave()
		{
			// With no activated tab there is nothing to save, and false is reported. Otherwise the
			// tab's first control must also implement IPersistable.
			if (lastActivatedTab == null)
				return false;
			return ((lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControl) as IPersistable).ValidateAndSave();
		}

		/// <summary>
		/// Called by main system to refesh all data for the user control from server configuration database.
		/// </summary>
		public override void RefreshData()
		{
			if (lastActivatedTab != null)
			{
				((lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControl) as IPersistable).RefreshData();
			}
		}

		/// <summary>
		/// Called by main system to clear dirty (since all changes are saved).
		/// </summary>
		public override void ClearDirty()
		{
			if (lastActivatedTab != null)
			{
				((lastActivatedTab.TabPage.Controls[0] as ITabPluginUserControl) as IPersistable).ClearDirty();
			}
			// The tab is cleared before the base state, so both end up clean.
			base.ClearDirty();
		}

		/// <summary>
		/// Event that user has made a change that need to be saved.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnDirty(object sender, EventArgs e)
		{
			SetDirty(sender, e);
		}
		/// <summary>
		/// Called when user click Save Changes toolstrip
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnSave(object sender, SaveChangesEventArgs e)
		{
			SaveChanges(sender, e);
		}

		/// <summary>
		/// Called when user click Undo All Changes toolstrip
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnUndo(object sender, UndoChangesEventArgs e)
		{
			UndoChanges(sender, e);
		}
		#endregion

		#region Update tree elements

		/// <summary>
		/// Refresh the whole plugin
		/// </summary>
		/// <param name="forceUpdate">true to force update</param>
		/// <param name="selectRecorderId">Recorder to select after the refresh</param>
		private void RefreshPlugin(bool forceUpdate, Guid selectRecorderId)
		{
			// Reading the flags also resets them. A second call sees no pending environment change
			// until a new one arrives.
			RefreshStates havedata = RefreshStateGetAndReset();

			// The tree is reloaded on an environment change, on request, or when it is empty. An
			// empty tree means first activation or a tree cleared by Deinitialize. In every other
			// case the current tree is kept.
			if ((havedata & RefreshStates.Full) == RefreshStates.Full || forceUpdate || recorderTreeAndFilter.Tree.Nodes.Count == 0)
			{
				recorderTreeAndFilter.Tree.Load(
					_configurationManager,
					RecorderTree.LoadHierarchy.RecordersHardwareDevices,
					// We need everything. We allow hiding of non wanted devices with the filter checkbox and with the TreeBase.NodeVisible property.
					VideoOS.Common.Integration.Configuration.RegisteredDeviceType.BuiltInTypes.GetAllKnownTypes(),
					DeviceFilters.None,
					HardwareFilters.None,
					true,
					true,
					RecorderTree.CheckedNodeBehavior.Default);

				// Expanding the selected recorder makes its hardware visible. The Goto below runs
				// afterwards, so a non-empty saved recorder ID overrides this selection.
				if (selectRecorderId != Guid.Empty)
				{
					// If we have a guid to select, then do this
					recorderTreeAndFilter.Tree.SelectNode(selectRecorderId);
					if (recorderTreeAndFilter.Tree.SelectedNodes.Count > 0)
					{
						recorderTreeAndFilter.Tree.SelectedNodes[0].Expanded = true;
					}
				}

				// Select last used item
				if (recorderTreeAndFilter.Tree.Nodes.Count > 0)
				{
					// Invariant culture with Guid.ToString gives the default hyphenated format
					// that new Guid in Goto parses back. With all three IDs empty, Goto selects
					// nothing.
					string selectedItem = String.Format(CultureInfo.InvariantCulture,
					                                    "<navigate><recorderid>{0}</recorderid><hardwareid>{1}</hardwareid><deviceid>{2}</deviceid></navigate>",
														_selectedRecorderID.ToString(), 
														_selectedHardwareID.ToString(), 
														_selectedDeviceID.ToString());
					Goto(selectedItem);
				}
			}
			else
			{
				// The existing tree is kept and only the current selection is applied again.
				recorderTreeAndFilter.Tree.ReselectCurrentSelection();
			}

			// Status registration is renewed on every refresh. Deactivate undoes it.
			this.RegisterDevicesForStatus(true);

			// SavedNavigateId is used for one refresh only.
			SavedNavigateId = Guid.Empty;
		}
		#endregion
		#region Navigation

		/// <summary>
		/// Navigates this usercontrol to the given subitem.
		/// See NavigateFrameworkUserControlEventArgs for more information about the navigate xml string.
		/// This method is called by framework when user selects something visiual that 
		/// indicates a link to a subitem. (Typical items that can initiate a Goto call are
		/// - a link in a sentense in a message box
		/// - a sub element in a tree
		/// - somethig that looks like a button
		/// An Goto init are also a result of eventargs.TargetFrameworkUserControlNavigate != null returned 
		/// from an plubin FrameworkUserControlNavigateEventHandler method.
		/// </summary>
		/// <param name="navigateXml">The navigate xml string</param>
		public override void Goto(string navigateXml)
		{
			if (navigateXml == null)
				throw new ArgumentNullException("navigateXml");
			// Strings without a navigate element are silently ignored. A string that does contain
			// one must be well-formed XML with all three ID elements holding GUID text, or
			// LoadXml, the indexers or new Guid throw.
			if (navigateXml.IndexOf("<navigate>", StringComparison.Ordinal) != -1)
			{
				XmlDocument xdocNavigate = new XmlDocument();
				xdocNavigate.LoadXml(navigateXml);
				Guid recorderguid = new Guid(xdocNavigate["navigate"]["recorderid"].InnerText);
				Guid hardwareguid = new Guid(xdocNavigate["navigate"]["hardwareid"].InnerText);
				Guid deviceguid = new Guid(xdocNavigate["navigate"]["deviceid"].InnerText);

				// Select current item
				if (recorderguid != Guid.Empty)
				{
					try
					{
						UltraTreeNode recorderNode = recorderTreeAndFilter.Tree.GetNodeByKey(recorderguid);
						// Each level is looked up only after its parent is expanded. A missing
						// node shows an error and stops at that level.
						if (recorderNode == null)
						{
							Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, idp.MsgBoxRecorderTreeNavigateRecorderNotFound,
																							   this);
							return;
						}
						recorderNode.Expanded = true;

						if (hardwareguid != Guid.Empty)
						{
							UltraTreeNode hardwareNode = recorderTreeAndFilter.Tree.GetNodeByKey(hardwareguid);
							if (hardwareNode == null)
							{
								Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, idp.MsgBoxRecorderTreeNavigateHardwareNotFound,
																								   this);
								return;
							}
							hardwareNode.Expanded = true;
							if (deviceguid != Guid.Empty)
							{
								UltraTreeNode deviceNode = recorderTreeAndFilter.Tree.GetNodeByKey(deviceguid);
								if (deviceNode == null)
								{
									Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, idp.MsgBoxRecorderTreeNavigateHardwareNotFound,
																									   this);
									return;
								}
								SelectNodeAndClearFilterIfNeeded(deviceNode);
								return;
							}
							SelectNodeAndClearFilterIfNeeded(hardwareNode);
							return;
						}
						SelectNodeAndClearFilterIfNeeded(recorderNode);
						return;
					}
					finally
					{
                        // The tree gets focus on every exit from the selection block, including
                        // after an error message.
                        recorderTreeAndFilter.Tree.Focus();
					}
				}
			}
			// WARNING:: No exception thrown.
		}

		private void SelectNodeAndClearFilterIfNeeded(UltraTreeNode node)
		{
			// A node hidden by the current filter could not be shown as selected, so the filter is
			// cleared first.
			if (!node.Visible)
			{
				recorderTreeAndFilter.ClearFilter();
			}
			recorderTreeAndFilter.Tree.SelectNode(node.Key);
		}

		#endregion
		#region Toolbar/toolstrip code

	    /// <summary>
		/// Handle all toolstrip actions
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
		{
			// While this flag is set, tool clicks are ignored, so the handler does not act on
			// clicks that arrive during a code-driven menu update.
			if (_codeMenuUpdate)
				return;

			// The automatic toolbar refresh will cause lots of exceptions to be thrown.
			// Catch and treat as if the item is "deselected".
			bool removeSelection = false;
			// Actions that report their own removeSelection clear this flag after they return. If
			// such an action throws first, the flag stays true and the must-refresh warning is
			// still shown.
			bool showWarning = true;

			try
			{
				// This runs before any action. If it throws, the switch is skipped.
				StaticApp.App.CheckServerGenericReadPermission((Control)this);

				switch (e.Tool.Key)
				{
					case "ActionHardwareDetection":
						HandleActionHardwareDetection();
						break;
					case "ActionEditHardware":
						HandleActionEditHardware();
						break;
					case "ActionChangeHardwarePassword":
					case "ActionChangeHardwarePasswordRecorder":
						removeSelection = HandleActionChangeHardwarePassword();
						showWarning = false;
						break;
					case "ActionUpdateFirmware":
						HandleActionUpdateFirmware();
						// Firmware update never asks for a refresh by itself. Only a caught
						// exception can set removeSelection here.
						removeSelection = false;
						showWarning = false;
						break;
					case "ActionRemoveHardware":
						HandleActionRemoveHardware();
						break;
					case "ActionReplaceHardware":
						removeSelection = HandleActionReplaceHardware();
						showWarning = false;
						break;
					case "ActionUpdateHardware":
						removeSelection = HandleActionUpdateHardware();
						showWarning = false;
						break;
					case "ActionRemoveAll":
						HandleActionRemoveAll();
						break;
					case "ActionMoveHardwareHardware":
					case "ActionMoveHardwareRecorder":
						removeSelection = HandleActionMoveHardware();
						showWarning = false;
						break;
					case "ActionEnabled":
						HandleActionEnable();
						break;
					case "ActionRemoveRecorder":
						HandleActionRemoveRecorder();
						break;
					case "PreviewWindow":
						PreviewMenuClicked();
						break;
					case "ShowRecStreams":
						ShowRecStreamsClicked();
						break;
					case "ActionRenameRecorder":
					case "ActionRenameHardware":
					case "ActionRenameDevice":
						recorderTreeAndFilter.Tree.SelectedNodes[0].BeginEdit();
						break;
					case "ActionExpandTree":
						recorderTreeAndFilter.Tree.SelectedNodes[0].Expanded = true;
						break;
					case "ActionColapseTree":
						recorderTreeAndFilter.Tree.SelectedNodes[0].Expanded = false;
						break;
				}
			}
			catch (VideoOS.Common.Integration.Configuration.ConfigurationItemNotFoundException)
			{
				// Item does not exist in database.
				removeSelection = true;
			}
			catch (DeletedRowInaccessibleException)
			{
				// Item has been deleted. Since we have no changes made for this item, it can be removed from UI.
				removeSelection = true;
			}
			catch (RowNotInTableException)
			{
				// Same as above. Item is not in UI.
				removeSelection = true;
			}
			catch (VmoException)
			{
				// Same as above. Internal representation of items are not in sync anymore.
				removeSelection = true;
			}
			catch (UnauthorizedAccessException uae)
			{
				// The message is shown and a full data refresh still follows, because
				// removeSelection is set.
				Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, uae.Message, this);
				removeSelection = true;
			}
			// Every caught exception means the UI no longer matches the configuration, so all data
			// is reloaded rather than the single item. Any other exception propagates to the
			// caller.
			if (removeSelection)
			{
				if (showWarning)
				{
					Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, idp.MsgBoxMustRefresh,
					                           this);
				}
				OnNavigate(this,
				           new NavigateFrameworkUserControlEventArgs(
					           NavigateFrameworkUserControlEventArgs.NavigationAction.RefreshApplication, ""));
			}
		}

		#endregion
	}
}
