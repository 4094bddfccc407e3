/*
 * Builds and tears down the main administration window around a server session. FormMain_Load
 * applies branding, restores the saved dock layout and wires tree and site events. Initialize logs
 * on if there is no token, connects the server manager and the VMO client to the home site, and
 * registers proxies for enabled recorders. StartupSpecialComponents then builds licensed features,
 * plugin loading, the navigation tree from server XML, and pane and menu visibility.
 * ShutdownSpecialComponents undoes this and disconnects the home site last. StaticApp.App,
 * _saveCtrl, _okToSetDirty and _ResetUI carry state between these steps.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Vmo;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using UltraWinDock = Infragistics.Win.UltraWinDock;
using ConnectionManager = VideoOS.Administration.Client.ConnectionManager;
using IVmoClientFactory = VideoOS.Common.Integration.Vmo.IVmoClientFactory;

namespace VideoOS.Administration
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Runs the logon path in a fixed order. The server manager is connected and its offline
        /// managers refreshed before the recorder loop reads OfflineConfigurationManager.
        /// HomeSiteConnectionInfo is assigned before ReconnectToVmoClientHomeSite, which builds the
        /// new client from it. The site control is initialised before ServerManager.Start receives
        /// the form.
        /// </summary>
        internal void Initialize(IConnectionInfo connectionInfo)
        {
            App.Logger.LogInfo("  Login successful");
            // A null Token makes the expression evaluate to true, so a missing token and a token
            // marked null both lead to LogOn with the supplied connection info.
            if (ConnectionManager.Instance.Token?.IsNull ?? true)
            {
                // If we didn't log in use in-code username and password.
                ConnectionManager.Instance.LogOn(connectionInfo);
            }

            StaticApp.App.ServerManager.Connect(connectionInfo);
            App.Logger.LogInfo("  ServerManager connect successful");

            // This refresh comes before the loop below, which enumerates recorders from the
            // offline configuration.
            StaticApp.App.ServerManager.RefreshOfflineManagers();

            // Another version created a hardware setup manager here; in this one the screens that set
            // hardware up create 080's HardwareSetupHelper themselves, and App holds no such manager.

            StaticApp.App.HomeSiteConnectionInfo = connectionInfo;

            App.Logger.LogInfo("  Successful authentication");

            // Only enabled recorders get an API proxy. StartupSpecialComponents repeats this loop
            // on its non-logon path because shutdown clears all proxies.
            foreach (Recorder rec in StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders.Values)
            {
                if (rec.Enabled)
                {
                    StaticApp.App.RecorderApiProxies.Register(rec);
                }
            }

            // The culture name is read here and later passed to CorporateHelp along with the
            // server name and IIS port.
            string tmpCSID = StaticApp.App.Settings.CurrentCultureSpecName;

            ReconnectToVmoClientHomeSite();

            // The user name comes from the live VMO connection, not from connectionInfo. The
            // identity is then looked up by account name with direct membership only.
            StaticApp.App.LogOnUserName = StaticApp.App.VmoClient.ServerConnection.LogOnName;
            StaticApp.App.LogOnUserIdentity = StaticApp.App.VmoClient.ManagementServer.SecuritySection.ReadIdentity(SearchFactor.AccountName, StaticApp.App.LogOnUserName, QueryMembership.Direct);

            CorporateHelp.Instance.Initialize(StaticApp.App.VmoClient.ServerConnection.ServerName, StaticApp.App.IisHttpPort, tmpCSID);

            // Recorder switch detection starts only for users holding STATUS_API.
            // ShutdownSpecialComponents stops it.
            if(StaticApp.App.HasApplicationPermission("STATUS_API"))
            {
                StaticApp.App.InitializeRecorderSwitchDetection();
            }

            _sitesFocus = false;

            // At logon the home server URL and the connected server URL are set to the same
            // address.
            StaticApp.App.HomeManagementServerUrl = connectionInfo.ServerAddress;
            StaticApp.App.ConnectedManagementServerUrl = connectionInfo.ServerAddress;

            // in case we are logging on to a remote recording server in the domain, in case domain 
            // users are configured and no admin server running even client type permissions
            // are transferred to the machine starting VideoOS.Recorder.Service running as Network Service.
            // This is needed to make sure the client type flag is transferred
            VideoOS.Common.Crypto.Keys.SiteSpecificPrivatePublicKey = StaticApp.App.VmoClient.ManagementServer.GetSystemSetting("LicenseRsaKey");

            // remember home site URL and logon credentials
            StaticApp.App.HomeSiteConnectionInfo = connectionInfo;

            // The home computer name is set before Init, which receives the shared image list and
            // site event handler.
            _siteUserControl.HomeComputerName = StaticApp.App.VmoClient.ManagementServer.ComputerName;
            _siteUserControl.Init(imageList, _siteEventHandler);

            CheckMarkedInconsistentSites();

            // The server manager is started only after the site control and its handlers are set
            // up, and it receives this form.
            StaticApp.App.ServerManager.Start(this);

            TreeNavigation.Focus();
        }

        /// <summary>
        /// Drops any existing home-site connection, then replaces StaticApp.App.VmoClient with a
        /// new client from the factory in _serviceContainer, built from HomeSiteConnectionInfo, and
        /// connects it. The client is replaced before Connect, so a failed Connect leaves the new,
        /// unconnected client in place. Returns true on success and false when HandleExpiredToken
        /// accepts the exception. Any other exception is rethrown with its stack intact.
        /// </summary>
        private bool ReconnectToVmoClientHomeSite()
        {
            if (HomeSiteConnected)
            {
                StaticApp.App.VmoClient.ServerConnection.Disconnect();
            }

            try
            {
                IVmoClientFactory vmoFactory = _serviceContainer.GetService<IVmoClientFactory>();
                StaticApp.App.VmoClient = vmoFactory.CreateClient(StaticApp.App.HomeSiteConnectionInfo);
                App.Logger.LogInfo("  got Management Server to server '{0}'", StaticApp.App.HomeSiteConnectionInfo.ServerAddress);

                StaticApp.App.VmoClient.ServerConnection.Connect();
                App.Logger.LogInfo("  ServerConnection.Connect successful");

            }
            catch (Exception ex)
            {
                // Every failure is logged at debug level before deciding whether it is an expired
                // token.
                App.Logger.LogDebug(ex.ToString());
                if (HandleExpiredToken(ex))
                {
                    return false;
                }
                throw;
            }

            return true;
        }

        /// <summary>
        /// Returns true only for a ProtocolError whose Response is an HttpWebResponse with the
        /// given code. For example, a 401 reply tested against Unauthorized gives true, while a
        /// timeout gives false without the response being looked at.
        /// </summary>
        private static bool IsHttpStatusCode(System.Net.WebException ex, System.Net.HttpStatusCode httpStatusCode)
        {
            if (ex.Status != System.Net.WebExceptionStatus.ProtocolError)
            {
                return false;
            }

            System.Net.HttpWebResponse response = ex.Response as System.Net.HttpWebResponse;
            return response != null && response.StatusCode == httpStatusCode;
        }

        /// <summary>
        /// Returns false only when the user cancels the save prompt. It returns true when App or
        /// ServerManager is null, when nothing is dirty, and after Yes or No. Choosing No clears
        /// _isDirty, so the form no longer counts as having unsaved changes.
        /// </summary>
        private bool SaveConfiguration()
        {
            // Save configuration:
            if (StaticApp.App != null && StaticApp.App.ServerManager != null)
            {
                // Either a dirty active save control or any dirty offline manager is enough to
                // show the prompt.
                if ((_saveCtrl != null && _saveCtrl.IsDirty) || StaticApp.App.ServerManager.IsOfflineManagersDirty())
                {
                    SaveChangesEventArgs saveChangesEventArgs = new SaveChangesEventArgs(true, true);

                    // OnSave records the user's choice in ButtonPressed, which the two checks
                    // below read.
                    OnSave(_saveCtrl, saveChangesEventArgs);

                    if (saveChangesEventArgs.ButtonPressed == DialogResult.Cancel)
                        return false;
                    if (saveChangesEventArgs.ButtonPressed == DialogResult.No)
                        _isDirty = false;
                }
            }

            return true;
        }

        private void ShutdownSpecialComponents()
        {
            // Cleared first and set to true again only at the end of a successful
            // StartupSpecialComponents, so the flag stays false through teardown and any failed
            // rebuild.
            _okToSetDirty = false;

            // The 2-second timer stops before controls are removed and is restarted near the end
            // of startup.
            timer2Sec.Stop();

            if (_saveCtrl != null)
            {
                // Deactivate is called only in the two initialised states. The control is hidden
                // and the reference dropped in every case.
                if (_saveCtrl.State == FrameworkUserControl.ControlState.InitializedAndActive || (_saveCtrl.State == FrameworkUserControl.ControlState.Initialized))
                    _saveCtrl.Deactivate();

                _saveCtrl.Visible = false;
                _saveCtrl = null;
            }

            //unregister the event
            AddIn.XPCODifferentiatedAdministrationRights differentiatedRights = VideoOS.Platform.Util.SecurityAccess.DifferentiatedAdministrationRights as AddIn.XPCODifferentiatedAdministrationRights;
            // An 'as' cast is used here, so a different rights implementation just skips the
            // unhook. Startup subscribes through a direct cast instead.
            if (differentiatedRights != null)
                differentiatedRights.ShowMissingPermissionDialogEvent -= ShowMissingPermissingDialog;
            

            // Matches DRARIVELInitialize in StartupSpecialComponents.
            AddIn.PlatformPluginLoad.DRARIVELDeinitialize();

            Hashtable addInsWithInstantiatedControls = Client.AddIn.GetAddInsWithInstantiatedControls;
            // Layout saving is skipped when _ResetUI is set. Startup sets it after resetting
            // corrupted settings, so the reset is not overwritten by the current layout.
            if (!_ResetUI)
            { 
                StaticApp.App.Settings.SaveUISettings(DockManager, "MainForm");
                foreach (Client.AddIn addIn in addInsWithInstantiatedControls.Values)
                {
                    if (addIn.Instance.DockMan != null)
                        StaticApp.App.Settings.SaveUISettings(addIn.Instance.DockMan as UltraWinDock.UltraDockManager, addIn.Instance.Name + "-" + addIn.InstanceId.ToString());
                }
            }

            // Every instantiated add-in is deinitialised unless it already is, and its instance is
            // deleted. The add-in registry is cleared only after the loop ends.
            foreach (Client.AddIn addIn in addInsWithInstantiatedControls.Values)
            {
                if (addIn.Instance.State != FrameworkUserControl.ControlState.Deinitialized)
                    addIn.Instance.Deinitialize();
                addIn.DeleteInstance();
            }
            Client.AddIn.Clear();

            MainPanel.Controls.Clear();

            StaticApp.App.RefreshLiveStream();

            //close all connections
            StaticApp.App.RecorderApiProxies.Clear();          

            // The nodes are handed to ClearNodes before the collection itself is emptied.
            TreeNavigation.ClearNodes(this.TreeNavigation.Nodes);
            TreeNavigation.Nodes.Clear();

            StaticApp.App.StopRecorderSwitchDetection();

            // ***************************************************************************************************
            //        IMPORTANT: This disconnect must be the last in this method.
            // ***************************************************************************************************
            if (HomeSiteConnected)
            {
                StaticApp.App.VmoClient.ServerConnection.Disconnect();
            }
            // ***************************************************************************************************
        }

        /// <summary>
        /// Rebuilds the session-dependent UI. When isLogin is false it first reconnects the VMO
        /// client and stops quietly if that returns false. It also re-registers recorder proxies,
        /// requests recorder status, and restarts switch detection and help, which Initialize does
        /// on the logon path. Plugin integrations and the licence request run only when isLogin is
        /// true. Unauthorized access and communication errors show a message and shut the program
        /// down. An expired token returns quietly, and other exceptions are rethrown.
        /// </summary>
        private void StartupSpecialComponents(bool isLogin)
        {
            try
            {
                if (!isLogin)
                {
                    if (!ReconnectToVmoClientHomeSite())
                        return;
                }

                // FeatureManager is loaded from the licence document before every
                // IsFeatureLicensed call below, including those in DisableMenuItems.
                ILicenseDocument licenseDocument = StaticApp.App.ServerManager.OfflineConfigurationManager.LicenseDocument;
                StaticApp.App.FeatureManager.Initialize(licenseDocument);
                // In demo mode a trial licence shows an information box and retitles the form. Any
                // other licence shows an error and closes the form, and the return skips the rest
                // of startup.
                if (OemResources.InDemoMode)
                {
                    if (licenseDocument.IsTrialLicense)
                    {                        
                        Utils.ShowMessageAsInformation(Properties.Main.DemoMode_DemoMode_Title, Properties.Main.DemoMode_DemoMode_Text, this);
                        Text = string.Format(CultureInfo.CurrentCulture, Properties.Main.DemoMode_DemoMode_MainForm_Title, OemResources.Instance.Manager.ApplicationName);
                    }
                    else
                    {
                        Utils.ShowMessageAsError(Properties.Main.DemoMode_DemoMode_Title, Properties.Main.DemoMode_InvalidOemSignature, this);
                        Close();
                        return;
                    }
                }

                // Index 36 is the same image SetTreeIcons assigns to
                // DeviceInfoTree.StartedOverlay.
                PlatformAddInTag.ActiveOverlay = GetBitmap(36);

                App.Logger.LogDebug("Initializing DRARIVEL");
                AddIn.PlatformPluginLoad.DRARIVELInitialize(StaticApp.App.FeatureManager.IsFeatureLicensed("DRARIVELUseInternally"));

                if (isLogin)
                {
                    // no support must be loaded, when backup and restore operation is done
                    AddIn.PlatformPluginIntegrations.Register();
                }

                //register the event
                ((AddIn.XPCODifferentiatedAdministrationRights)VideoOS.Platform.Util.SecurityAccess.DifferentiatedAdministrationRights).ShowMissingPermissionDialogEvent += ShowMissingPermissingDialog;

                DRARIVELLicenseSupplier.UpdateLicenseServerLicense(licenseDocument);
                App.Logger.LogDebug("UpdateLicenseServerLicense");

                // The DRARIVEL licence request is sent only on logon and only by users with write
                // permission; a server failure is logged and startup continues.
                if (isLogin && StaticApp.App.HasApplicationPermission("GENERIC_WRITE"))
                {
                    try
                    {
                        StaticApp.App.VmoClient.ManagementServer.UpdateQuadaRoLicenseRequestPart(
                            DRARIVELLicenseSupplier.DrarivelLicenseRequest);
                    }
                    catch (VmoException ex)
                    {
                        App.Logger.LogError("'UpdateQuadaRoLicenseRequestPart' failed. Exception = {0}, Message = {1}", ex.GetType(), ex.Message);
                    }
    }

                App.Logger.LogDebug("Initializing DRARIVEL complete");

            #region Parse navigation XML to get UI items as sent by Management Server
                // The FederatedSites licence is stored on the site control and read again below to
                // decide whether the sites pane may be shown.
                _siteUserControl.HasHomeSiteFederatedLicense = StaticApp.App.FeatureManager.IsFeatureLicensed("FederatedSites");

                string navigationXml = StaticApp.App.ServerManager.GetNavigationXmlDoc();

                System.Xml.XmlDocument navigationDocument = new System.Xml.XmlDocument();
                // With no resolver, loading the server's navigation XML does not fetch external
                // DTDs or entities.
                navigationDocument.XmlResolver = null;
                navigationDocument.Load(new StringReader(navigationXml));   // get the XML from the server

                // A fresh item collection is created on each startup. TreeNavigation.Init fills it
                // from the XML, and RenderTree then draws the tree.
                StaticApp.App.NavigationUIItems = new NavigationUIItemCollection();
                TreeNavigation.Init(navigationDocument, _App.Settings.AddInFolder, StaticApp.App.NavigationUIItems);
            #endregion

                TreeNavigation.RenderTree();

                DockManager.ImageList = imageList;

                // On the non-logon path, proxies cleared by shutdown are registered again and a
                // recorder status command is sent.
                if (!isLogin)
                {
                    foreach (Recorder rec in StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders.Values)
                    {
                        if (rec.Enabled)
                        {
                            StaticApp.App.RecorderApiProxies.Register(rec);
                        }
                    }

                    StaticApp.App.ServerCommandResponse.SendCommand(new RecorderStatusCommand());
                }

                timer2Sec.Start();

                if (!isLogin)
                {
                    string tmpCSID = StaticApp.App.Settings.CurrentCultureSpecName;

                    if(StaticApp.App.HasApplicationPermission("STATUS_API"))
                    {
                        StaticApp.App.InitializeRecorderSwitchDetection();
                    }

                    CorporateHelp.Instance.Initialize(StaticApp.App.VmoClient.ServerConnection.ServerName, StaticApp.App.IisHttpPort, tmpCSID);
                }
                #region Figure out if toolbar and dockable control panes should be shown/hidden
                // The sites tree is shown only when the home site has the federated licence and
                // the active client profile makes "FederatedSites" visible.
                bool sitesTreeVisible = _siteUserControl.HasHomeSiteFederatedLicense;
                Infragistics.Win.UltraWinToolbars.StateButtonTool sitesTreeTool = ToolbarsManager.Tools["ViewFederatedSiteHierarchy"] as Infragistics.Win.UltraWinToolbars.StateButtonTool;
                bool oldSitesTreeVisible = false;

                bool navigationVisible = false;
                Infragistics.Win.UltraWinToolbars.StateButtonTool navigationTool = ToolbarsManager.Tools["ViewSiteNavigation"] as Infragistics.Win.UltraWinToolbars.StateButtonTool;

                UltraWinDock.DockableControlPane navigationControlPane = null;
                UltraWinDock.DockableControlPane sitesTreeControlPane = null;

                // Finds both panes by key. The sites pane is first forced to the
                // _isSitesTreeControlPaneClosed state, so oldSitesTreeVisible reflects that forced
                // state.
                foreach (UltraWinDock.DockableControlPane c in DockManager.ControlPanes)
                {
                    if (c.Key == TreeNavigationKey)
                    {
                        navigationVisible = !c.Closed;
                        navigationControlPane = c;
                    }
                    else if (c.Key == SitesTreeKey)
                    {
                        if (_isSitesTreeControlPaneClosed != c.Closed)
                        {
                            c.Closed = _isSitesTreeControlPaneClosed;
                        }
                        oldSitesTreeVisible = !c.Closed;
                        sitesTreeControlPane = c;
                    }
                }

                // The || short-circuits, so the client profile is queried only when the licence is
                // present.
                if (!sitesTreeVisible || !StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible("FederatedSites"))
                {
                    // There is no licence or the federated sites client profile disables serarch for federated sites, so hide it
                    navigationControlPane.Activate();
                    ToolbarsManager.Tools["ViewFederatedSiteHierarchy"].SharedProps.Visible = false;
                    sitesTreeControlPane.Close();
                }
                else
                {
                    // A missing sites pane in the show branch leads to a settings reset and a
                    // closed form. _ResetUI stops shutdown from saving the current layout over the
                    // reset.
                    if (sitesTreeControlPane == null)
                    {
                        // This should not happen!
                        StaticApp.App.Settings.ResetUISettings();
                        _ResetUI = true;
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.Main.CorruptedAppSettings, this);

                        Close();
                        return;
                    }
                    ToolbarsManager.Tools["ViewFederatedSiteHierarchy"].SharedProps.Visible = true;
                    sitesTreeControlPane.Show();
                    // The navigation pane takes priority for activation. The sites pane is
                    // activated only when navigation is closed and the sites pane was open.
                    if (navigationVisible && navigationControlPane != null)
                    {
                        navigationControlPane.Activate();
                    }
                    else if (oldSitesTreeVisible && sitesTreeControlPane != null)
                    {
                        sitesTreeControlPane.Activate();
                    }
                    // Detaching the handler around the assignment keeps ToolbarsManager_ToolClick
                    // from reacting to this programmatic change of Checked.
                    if (oldSitesTreeVisible != sitesTreeTool.Checked)
                    {
                        ToolbarsManager.ToolClick -= ToolbarsManager_ToolClick;
                        sitesTreeTool.Checked = oldSitesTreeVisible;
                        ToolbarsManager.ToolClick += ToolbarsManager_ToolClick;
                    }
                }
                // Runs after FeatureManager.Initialize, because it hides items by licence and
                // client profile.
                DisableMenuItems();
                if (navigationVisible != navigationTool.Checked)
                {
                    ToolbarsManager.ToolClick -= ToolbarsManager_ToolClick;
                    navigationTool.Checked = navigationVisible;
                    ToolbarsManager.ToolClick += ToolbarsManager_ToolClick;
                }
            #endregion

                // Set node and tab label with sites version
                string nodeName = string.Format(CultureInfo.InvariantCulture, Properties.Main.RootNodeName, StaticApp.App.VmoClient.ManagementServer.Name, ServerVersion.GetDisplayVersion(StaticApp.App.VmoClient.ManagementServer.Version));
                // The root label is built from the RootNodeName format with the server name and
                // its display version.
                TreeNavigation.SetRootNodeName(nodeName);

                UpdateTreeNavigationRootNodeIcon();

                // Reached only when every step above succeeds. Every early return and every caught
                // exception leaves dirty tracking off.
                _okToSetDirty = true;
            }
            catch (VmoUnauthorizedAccessException uaEx)
            {
                // This exception type gets its own not-authorised message and a shutdown.
                App.Logger.LogError("StartupSpecialComponents: " + uaEx.ToString());
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.Main.MsgBoxUserNotAuthorized, this);
                Program.Shutdown(true);
            }
            catch (Exception ex)
            {
                // An expired token is handled by HandleExpiredToken and startup stops without a
                // message.
                if (HandleExpiredToken(ex))
                {
                    return;
                }
                
                // Timeouts, server communication errors and VMO errors are treated as fatal: they
                // are logged, shown to the user, and followed by shutdown. Any other exception is
                // rethrown.
                if (ex is TimeoutException ||
                    ex is ServerCommunicationException ||
                    ex is VmoException)
                {
                    App.Logger.LogError("StartupSpecialComponents: " + ex.ToString());
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.Main.MsgServerConnectionBrokenFatal, this);
                    Program.Shutdown(true);
                    return;
                }
                
                throw;
            }
        }

        /// <summary>
        /// Sets the tool's visibility to the client profile's answer in both branches, so it can
        /// also show a tool that was hidden earlier.
        /// </summary>
        private void HandleMenuItemVisible(string menuKey, string uiElementId)
        {
            if (!StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible(uiElementId))
            {
                ToolbarsManager.Tools[menuKey].SharedProps.Visible = false;
            }
            else
            {
                ToolbarsManager.Tools[menuKey].SharedProps.Visible = true;
            }
        }
        /// <summary>
        /// The four Tools entries follow the client profile. The two Operations entries are hidden
        /// when their licence is missing, and the Operations menu is hidden when neither licence is
        /// present. These licence branches only ever hide; nothing here makes an Operations tool
        /// visible again.
        /// </summary>
        private void DisableMenuItems()
        {
            HandleMenuItemVisible("Tools", "ToolsMenu");
            HandleMenuItemVisible("ToolsOptions", "ToolsMenuOptions");
            HandleMenuItemVisible("ToolsRegisteredServers", "ToolsMenuRegisteredServices");
            HandleMenuItemVisible("ToolsRoleSecurity", "ToolsMenuEffectiveRoles");

            bool enbaleDevicesMenu = false;
            if (!StaticApp.App.FeatureManager.IsFeatureLicensed("FirmwareUpdate"))
            {
                ToolbarsManager.Tools["OperationsUpdateHardwareFirmware"].SharedProps.Visible = false;
            }
            else
                enbaleDevicesMenu = true;
            if (!StaticApp.App.FeatureManager.IsFeatureLicensed("DevicePasswordManagement"))
            {
                ToolbarsManager.Tools["OperationsChangeHardwarePasswords"].SharedProps.Visible = false;
            }
            else
                enbaleDevicesMenu = true;

            if (!enbaleDevicesMenu)
                ToolbarsManager.Tools["Operations"].SharedProps.Visible = false;
        }


        /// <summary>
        /// Applies OEM branding, replacing image slots 114 and 75 with OEM images. It restores the
        /// main dock layout and subscribes the navigation tree and site control events.
        /// StartupSpecialComponents later decides whether the sites pane is shown.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            Icon = OemResources.Instance.Manager.ApplicationIcon;
            Text = OemResources.Instance.Manager.ApplicationName;
            imageList.Images[114] = OemResources.Instance.Manager.ApplicationImageSmall;
            imageList.Images[75] = OemResources.Instance.Manager.ViewerClientApplicationImageSmall;

            bool loadSucess = StaticApp.App.Settings.LoadUISettings(DockManager, "MainForm");
            // When the saved layout cannot be loaded, the form is hidden and set to maximised.
            if (!loadSucess)
            {
                Hide();
                WindowState = FormWindowState.Maximized;
            }
            SetTreeIcons();

            TreeNavigation.ShowAdminUserControl += ShowAdminUserControlEventHandler;
            TreeNavigation.ShowPopup += TreeNavigation_ShowPopup;
            TreeNavigation.NameChanged += TreeNavigation_NameChanged;

            _siteUserControl.OnFocus += Sites_OnFocus;
            _siteUserControl.OnDoUpdate += Sites_OnDoUpdate;
            _siteUserControl.OnAuthorizeMasterSite += Sites_OnAuthorizeSite;
            _siteUserControl.OnConnectToSite += Sites_OnConnectToSite;
            _siteUserControl.OnRemoveSite += Sites_OnRemoveSite;
            _siteUserControl.OnAddSlaveSite += Sites_OnAddSlaveSite;
            _siteUserControl.OnSiteProperties += Sites_OnSiteProperties;
            _siteUserControl.OnHomeSiteUpdate += Sites_OnHomeSiteUpdate;
            _siteUserControl.TreeSites.ShowPopup += TreeSites_ShowPopup;
            _siteUserControl.TreeSites.NameChanged += TreeSites_NameChanged;

            // The sites pane is closed on load. Startup sets it to _isSitesTreeControlPaneClosed
            // and shows it only when the licence and the client profile allow.
            foreach (UltraWinDock.DockableControlPane c in DockManager.ControlPanes)
            {
                if (c.Key == SitesTreeKey)
                {
                    c.Close();
                }
            }
        }

        /// <summary>
        /// Assigns image-list bitmaps by index to static icon properties of the tree info classes,
        /// so the indexes must match the image list's order. Index 65 serves both the recorder
        /// failover icon and the failover server icon. RepairDbOverlay is set twice to the same
        /// index.
        /// </summary>
        private void SetTreeIcons()
        {
            IconInfo.DisabledOverlay = GetBitmap(33);   // Overlay - disabled.bmp
            IconInfo.ErrorOverlay = GetBitmap(31);      // Overlay - error.bmp
            DeviceInfoTree.RecordingOverlay = GetBitmap(35);    // Overlay - recording.bmp
            DeviceInfoTree.StartedOverlay = GetBitmap(36);	// Overlay - started.bmp
            DeviceInfoTree.StoppedOverlay = GetBitmap(37);	// Overlay - stopped.bmp
            IconInfo.RepairDbOverlay = GetBitmap(38);  //Overlay - repair DB.bmp
            HardwareInfoTree.PrimaryIcon = GetBitmap(29);  // Domain root small.bmp
            HardwareInfoTree.InterconnectedIcon = GetBitmap(140);  // Resources-Hardware-Red-16x16.svg.png 
            RecorderInfoTree.PrimaryIcon = GetBitmap(5); //Recording server.bmp
            RecorderInfoTree.FailoverIcon = GetBitmap(65); //Hierarchy-Failover-16.png
            IconInfo.RepairDbOverlay = GetBitmap(38);  //Overlay - repair DB.bmp
            RecorderInfoTree.ActivateOverlay = GetBitmap(30);  // Overlay - activate.bmp
            FailoverServerInfoTree.PrimaryIcon = GetBitmap(65);  //Hierarchy-Failover-16.png
            FailoverServerInfoTree.FailoverStatusOk = GetBitmap(142); //Failover.png
            FailoverServerInfoTree.FailoverStatusAttention = GetBitmap(143); //Failover attention.png
            RecorderCurrentTaskInfoTree.PrimaryIcon = GetBitmap(108);  // TaskInformationIcon.png
            RecordingStorageInfoTree.PrimaryIcon = GetBitmap(107);  // Recordings.png
            ArchiveStorageInfoTree.PrimaryIcon = GetBitmap(109);  // Archive.png
            RecordersInfoTree.PrimaryIcon = GetBitmap(4);  // Recording servers.bmp
        }
    }
}
