/*
 * Hosts the per-server configuration tabs. The constructor builds one child editor per tab,
 * removes tabs whose feature is off, and keeps the editors in one list that every bulk operation
 * walks in turn. FillContent loads: it resets connection state when the server changes, fills each
 * child from the item, then restarts a shared ServerStateManager and hands it to panel-based
 * children. UpdateItem saves by letting each child write into the item. Child edits surface as
 * ConfigurationChangedByUser except during loading, and switching tabs validates the page being
 * left and deactivates/activates child editors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Admin.Mobile.Common;
using VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls;
using VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification;
using VideoOS.Mobile.Administrator.Admin.Mobile.UserTypesFeature;
using VideoOS.Mobile.Administrator.Admin.Mobile.VideoPush;
using VideoOS.Mobile.Administrator.Common;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Oem;
using VideoOS.Mobile.Portable.Utilities;
using static VideoOS.Platform.Configuration;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    /// <summary>
    /// Composite editor that forwards each IMainUserControl call to its child editors held in
    /// _controls.
    /// </summary>
    public class ServerUserControl : UserControl, IMainUserControl
    {
        public event EventHandler ConfigurationChangedByUser;

        /// <summary>
        /// Shared by every child and the state manager; its ServerId is read live from the info
        /// editor through a delegate, so it always reflects what that editor currently reports.
        /// </summary>
        private readonly IServerParams _serverParams;
        /// <summary>
        /// Every bulk operation walks this list in insertion order. The order does not match tab
        /// order, because Branding is added last here but sits before Notifications in the
        /// designer's tab list.
        /// </summary>
        private readonly List<IUserControl> _controls = new List<IUserControl>();
        private readonly MobileUserControl _controlInfo;
        private readonly Mode _mode;
        /// <summary>
        /// Replaced on each load; the previous instance is stopped before a new one starts.
        /// </summary>
        private ServerStateManager _serverStateManager;
        /// <summary>
        /// Starts at -1 so the first selection change finds nothing to deactivate.
        /// </summary>
        private int _currentSelectedIndex = -1;
        /// <summary>
        /// True only inside FillContent, to keep programmatic filling from being reported as a user
        /// change.
        /// </summary>
        private bool _bInitializing;
        /// <summary>
        /// Set when a child reports a ConfigurationChangedEventArgs; consumed by
        /// ProcessConfigurationMigration.
        /// </summary>
        private bool _configurationMigration;        
        
        public ServerUserControl(Mode mode, List<ServiceURIInfo> mobiles)
        {
            InitializeComponent();            

            // Runs before the Branding check further down, which reads the manager's state to
            // decide whether that tab stays.
            InitializeBrandingManager();

            _mode = mode;
            _controlInfo = new MobileUserControl(mode, mobiles);
            // Each child is wired to OnUserChange and told its parent before it is placed on its
            // panel.
            InitUserControl(_controlInfo);
            InitPanel(panelInfo, _controlInfo);            
            _controls.Add(_controlInfo);
            
            // Access control
            AccessUserControl accessUserControl = new AccessUserControl();
            InitUserControl(accessUserControl);
            InitPanel(panelAccess, accessUserControl);
            _controls.Add(accessUserControl);

            // Status control
            IUserControl statusUserControl = new StatusUserControl();
            InitUserControl(statusUserControl);
            InitPanel(panelStatus, statusUserControl);
            _controls.Add(statusUserControl);

            // Performance control
            IUserControl performanceControl = new PerformanceControl();
            InitUserControl(performanceControl);
            InitPanel(panelPerformance, performanceControl);
            _controls.Add(performanceControl);

            // Investigations control
            IUserControl investigationsControl = new InvestigationsHostUserControl(mode);
            InitUserControl(investigationsControl);
            InitPanel(panelInvestigations, investigationsControl);
            _controls.Add(investigationsControl);

            // Upstream (GateWay)
            IUserControl upstreamControl = new UpstreamUserControl(mode);
            InitUserControl(upstreamControl);
            InitPanel(panelUpstream, upstreamControl);
            _controls.Add(upstreamControl);

            // Notifications (Online Push)
            if (NotificationsUserControl.IsOnlinePushOemEnabled())
            {
                IUserControl notificationsControl = new NotificationsUserControl(mode);
                InitUserControl(notificationsControl);
                InitPanel(panelNotifications, notificationsControl);
                _controls.Add(notificationsControl);
            }
            else
            {
                tabControlServer.TabPages.Remove(tabPageNotifications);
            }

            // TwoStepsVerification
            if (ServerFeaturesFlags.TwoStepVerificationIsAllowed(true))
            {
                IUserControl twoStepsVerificationControl = new TwoStepsVerificationUserControl(mode);
                InitUserControl(twoStepsVerificationControl);
                InitPanel(panelTwoStepsVerification, twoStepsVerificationControl);
                _controls.Add(twoStepsVerificationControl);
            }
            else if (tabControlServer.TabPages.Contains(tabPageTwoStepsVerification))
            {
                tabControlServer.TabPages.Remove(tabPageTwoStepsVerification);
            }

            // UserTypesFeature
            if (OemResources.Instance.EnableUserTypesFeature)
            {
                IUserControl userTypesUserControl = new UserTypesUserControl(mode);
                InitUserControl(userTypesUserControl);
                InitPanel(panelUserTypes, userTypesUserControl);
                _controls.Add(userTypesUserControl);

                // The user-types page is not in the designer's tab list; adding it here appends it
                // as the last tab.
                tabControlServer.Controls.Add(tabPageUserTypes);
            }

            // Branding
            if (CoBrandingManager.Instance.CheckAtLeastOneFieldsIsSet())
            {
                IUserControl brandingControl = new BrandingUserControl();
                InitUserControl(brandingControl);
                InitPanel(panelBranding, brandingControl);
                _controls.Add(brandingControl);
            }
            else
            {
                tabControlServer.TabPages.Remove(tabPageBranding);
            }

            // Created only after every child is in _controls, so InitServerParams can hand the
            // same instance to all of them.
            _serverParams = new ServerParams(() => { return _controlInfo.ServerId(); });
            InitServerParams();
        }

        private void InitServerParams()
        {
            _controls.ForEachCatched(userControl =>
            {
                userControl.ServerParams = _serverParams;
            });
            
        }

        /// <summary>
        /// Any exception is swallowed so a branding setup failure never stops construction; the
        /// Branding tab then depends on whatever state the manager is left in.
        /// </summary>
        private void InitializeBrandingManager()
        {
            try
            {
                CoBrandingManager.Instance.InitFromEnvironmentSdk();
            }
            catch (Exception)
            {
            }
        }

        private void InitUserControl(IUserControl userControl)
        {
            userControl.ConfigurationChangedByUser += OnUserChange;
            userControl.ParentUserControl = this;
        }

        /// <summary>
        /// Children that are not WinForms UserControls stay in _controls but are not placed on any
        /// panel. AutoScrollMinSize is set to the child's design size, so scroll bars appear once
        /// the panel shrinks below it.
        /// </summary>
        private void InitPanel(Panel panel, IUserControl userControl)
        {
            if (userControl != null && userControl is UserControl)
            {
                UserControl uc = userControl as UserControl;
                uc.AutoScroll = true;
                uc.AutoScrollMinSize = uc.Size;
                panel.Controls.Add(uc);
                uc.Dock = DockStyle.Fill;
            }
        }
        
        public String DisplayName 
        { 
            get { return _controlInfo.DisplayName; }
            set { _controlInfo.DisplayName = value; }
        }

        /// <summary>
        /// Bubbles a child's change to subscribers unless loading is in progress. Subscriber
        /// exceptions are logged rather than propagated into the child. A migration-type change is
        /// also flagged even during loading, so it can be re-raised later.
        /// </summary>
        internal void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null && !_bInitializing)
            {
                try
                {
                    ConfigurationChangedByUser(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    MobileDefinition.Log.Exception(ex);
                }
            }

            if (e is ConfigurationChangedEventArgs)
                _configurationMigration = true;   
        }

        #region IMainUserControl Members

        public void ApplyData(VideoOS.Platform.Item item)
        {
            _controls.ForEachCatched(userControl =>
            {
                userControl.FillContent(item);
            });
        }

        /// <summary>
        /// Order matters: UpdateStatus runs before the children are refilled, so it compares the
        /// item's ServerId with the id the info editor held before. The state manager is restarted
        /// only after the children hold the new data.
        /// </summary>
        public void FillContent(VideoOS.Platform.Item item)
        {
            try
            {
                _bInitializing = true;
                UpdateStatus(item);
                ApplyData(item);
                IntiServerStateManager();

                // Called directly with null args because SelectedIndexChanged does not fire when
                // the selected index stays the same; this activates the current tab's editor after
                // a load.
                TabControlServerSelectedIndexChanged(this, null);
            }
            catch (Exception ex)
            {
                MobileDefinition.Log.Exception(ex);
            }
            finally
            {
                _bInitializing = false;
            }
        }

        /// <summary>
        /// Stops any earlier manager first, so at most one manager from this control is running.
        /// The new one is then given to the panel children.
        /// </summary>
        private void IntiServerStateManager()
        {
            _serverStateManager?.Stop();
            _serverStateManager = new ServerStateManager();
            _serverStateManager.InitServerParams(_serverParams);
            _serverStateManager.Start();
            InitServerStatus(_serverStateManager);
        }

        /// <summary>
        /// A missing or unparsable-to-empty ServerId, or one differing from the current id, resets
        /// the shared connection state to NotConnected/FindServer. For example, loading server B
        /// while A was shown triggers the reset, but reloading A does not.
        /// </summary>
        private void UpdateStatus(VideoOS.Platform.Item item)
        {
            Guid newServerId = Guid.Empty;
            new PropertyChecker(item.Properties).Check("ServerId", value =>
            {
                newServerId = new Guid(value);
            },
            null);

            if (newServerId == Guid.Empty || !newServerId.Equals(_serverParams.ServerId))
            {
                ServerConnector.ServerConnectionState.ChangeState(ServerConnectionStatus.NotConnected);
                ServerConnector.ServerConnectionType.ChangeState(VideoOS.Mobile.Portable.MetaChannel.ChannelTypes.FindServer);
            }
        }

        /// <summary>
        /// Only children deriving from BasePanelControl receive the manager; passing null detaches
        /// them.
        /// </summary>
        private void InitServerStatus(ServerStateManager serverStateManager)
        {
            _controls.ForEach(c =>
            {
                if (c is BasePanelControl)
                {
                    (c as BasePanelControl).InitServerStatus(serverStateManager);
                }
            });
        }

        public void CollectData(VideoOS.Platform.Item item)
        {
            _controls.ForEachCatched(userControl =>
            {
                userControl.UpdateItem(item);
            });
        }

        public void UpdateItem(VideoOS.Platform.Item item)
        {
            try
            {
                CollectData(item);
            }
            catch (Exception ex)
            {
                MobileDefinition.Log.Exception(ex);
            }
        }

        /// <summary>
        /// Children are deinitialized first, then the manager is stopped and null is pushed to
        /// panel children so they drop their reference.
        /// </summary>
        public void Deinit()
        {
            _controls.ForEachCatched(userControl =>
            {
                ((IBaseUserControl)userControl).Deinit();
            });
            if (_serverStateManager != null)
            {
                _serverStateManager.Stop();
                InitServerStatus(null);
            }
        }

        public void ClearContent()
        {
            _controls.ForEachCatched(userControl =>
             {
                 ((IBaseUserControl)userControl).ClearContent();
             });
        }

        #endregion

        #region IDefaultValues Members

        /// <summary>
        /// In Simple mode the state manager is torn down and restarted so the status tabs follow
        /// the freshly defaulted values.
        /// </summary>
        public void InitDefaultValues()
        {
            _controls.ForEachCatched(userControl =>
            {
                userControl.InitDefaultValues();
            });
            if (_mode == Mode.Simple)
            {
                Deinit();
                IntiServerStateManager();
            }
        }

        #endregion

        /// <summary>
        /// Resolves the editor for a tab by walking page → first control (must be a Panel) → its
        /// first control (must be an IUserControl in _controls). It does not rely on index
        /// alignment between tabs and _controls. The old tab's editor is deactivated before the new
        /// one is activated.
        /// </summary>
        private void TabControlServerSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_currentSelectedIndex >= 0 && _currentSelectedIndex < _controls.Count &&
                tabControlServer.TabCount - 1 >= _currentSelectedIndex && tabControlServer.GetControl(_currentSelectedIndex).Controls.Count > 0
                && tabControlServer.GetControl(_currentSelectedIndex).Controls[0] != null && tabControlServer.GetControl(_currentSelectedIndex).Controls[0] is Panel &&
                tabControlServer.GetControl(_currentSelectedIndex).Controls[0].Controls.Count > 0
                && tabControlServer.GetControl(_currentSelectedIndex).Controls[0].Controls[0] != null && tabControlServer.GetControl(_currentSelectedIndex).Controls[0].Controls[0] is IUserControl &&
                _controls.Contains(tabControlServer.GetControl(_currentSelectedIndex).Controls[0].Controls[0] as IUserControl))
            {
                (tabControlServer.GetControl(_currentSelectedIndex).Controls[0].Controls[0] as IUserControl).OnDeactivated();
            }

            var tab = tabControlServer.SelectedIndex;
            if (tab >= 0 && tab < _controls.Count &&
                tabControlServer.TabCount - 1 >= tab && tabControlServer.GetControl(tab).Controls.Count > 0
                    && tabControlServer.GetControl(tab).Controls[0] != null && tabControlServer.GetControl(tab).Controls[0] is Panel &&
                tabControlServer.GetControl(tab).Controls[0].Controls.Count > 0 
                    && tabControlServer.GetControl(tab).Controls[0].Controls[0] != null && tabControlServer.GetControl(tab).Controls[0].Controls[0] is IUserControl &&
                    _controls.Contains(tabControlServer.GetControl(tab).Controls[0].Controls[0] as IUserControl))
            {
                (tabControlServer.GetControl(tab).Controls[0].Controls[0] as IUserControl).OnActivated();
            }

            _currentSelectedIndex = tab;
        }

        /// <summary>
        /// All stops at the first child that fails validation; with no children it returns true.
        /// </summary>
        public override bool ValidateChildren()
        {
            return _controls.All(c => c.ValidateData());
        }

        /// <summary>
        /// Only Simple mode hooks the parent form's close to Deinit. Any pending migration change
        /// is raised once the control is loaded.
        /// </summary>
        private void ServerUserControlLoad(object sender, EventArgs e)
        {
            if (_mode == Mode.Simple)
                InitUpdate();

            ProcessConfigurationMigration();
        }

        private void InitUpdate()
        {
            Form parentForm = FindParentForm(this);
            if (parentForm != null)
                parentForm.Closed += OnClosed;
        }

        /// <summary>
        /// Walks up the Parent chain recursively; returns null if the control is not yet inside a
        /// Form.
        /// </summary>
        private Form FindParentForm(Control parent)
        {
            Form parentForm = null;
            if (parent.Parent != null)
            {
                if (parent.Parent is Form)
                {
                    parentForm = parent.Parent as Form;
                }
                else
                {
                    parentForm = FindParentForm(parent.Parent);
                }
            }

            return parentForm;
        }

        /// <summary>
        /// Unsubscribes itself so a form that is reused or closed again does not trigger a second
        /// Deinit through this handler.
        /// </summary>
        private void OnClosed(object sender, EventArgs eventArgs)
        {
            Deinit();
            Form form = sender as Form;
            if (form != null)
                form.Closed -= OnClosed;
        }

        private void ServerUserControlEnter(object sender, EventArgs e)
        {
            ProcessConfigurationMigration();
        }

        /// <summary>
        /// Raises the remembered change at most once; the flag is cleared whether or not it was
        /// set.
        /// </summary>
        private void ProcessConfigurationMigration()
        {
            if (_configurationMigration)
                OnUserChange(this, new EventArgs());

            _configurationMigration = false;
        }

        /// <summary>
        /// Wired to the Deselecting event, so SelectedIndex is still the page being left. Its
        /// hosted UserControl is validated, and a failure cancels the switch, keeping the user on
        /// that page.
        /// </summary>
        private void tabControlServer_Selecting(object sender, TabControlCancelEventArgs e)
        {
            var tab = tabControlServer.SelectedIndex;
            if (tab >= 0 && tab < _controls.Count)
            {
                Control page = tabControlServer.TabPages[tab];
                UserControl uc = page.Controls.Count > 0 && page.Controls[0].Controls.Count > 0
                    ? page.Controls[0].Controls[0] as UserControl : null;
                if (uc != null)
                    e.Cancel = !uc.ValidateChildren();
            }
        }

        public Guid ServerId
        {
            // Returns Guid.Empty only if read before the constructor has created _serverParams.
            get => _serverParams == null ? Guid.Empty : _serverParams.ServerId;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServerUserControl));
            this.imageListTabsIcons = new System.Windows.Forms.ImageList(this.components);
            this.tabControlServer = new System.Windows.Forms.TabControl();
            this.tabPageInfo = new System.Windows.Forms.TabPage();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.tabPageAccess = new System.Windows.Forms.TabPage();
            this.panelAccess = new System.Windows.Forms.Panel();
            this.tabPageStatus = new System.Windows.Forms.TabPage();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.tabPagePerformance = new System.Windows.Forms.TabPage();
            this.panelPerformance = new System.Windows.Forms.Panel();
            this.tabPageInvestigations = new System.Windows.Forms.TabPage();
            this.panelInvestigations = new System.Windows.Forms.Panel();
            this.tabPageUpstream = new System.Windows.Forms.TabPage();
            this.panelUpstream = new System.Windows.Forms.Panel();
            this.tabPageBranding = new System.Windows.Forms.TabPage();
            this.panelBranding = new System.Windows.Forms.Panel();
            this.tabPageNotifications = new System.Windows.Forms.TabPage();
            this.panelNotifications = new System.Windows.Forms.Panel();
            this.tabPageTwoStepsVerification = new System.Windows.Forms.TabPage();
            this.panelTwoStepsVerification = new System.Windows.Forms.Panel();
            this.tabPageExports = new System.Windows.Forms.TabPage();
            this.panelExport = new System.Windows.Forms.Panel();
            this.tabPageUserTypes = new System.Windows.Forms.TabPage();
            this.panelUserTypes = new System.Windows.Forms.Panel();
            this.tabControlServer.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageAccess.SuspendLayout();
            this.tabPageStatus.SuspendLayout();
            this.tabPagePerformance.SuspendLayout();
            this.tabPageInvestigations.SuspendLayout();
            this.tabPageUpstream.SuspendLayout();
            this.tabPageBranding.SuspendLayout();
            this.tabPageNotifications.SuspendLayout();
            this.tabPageTwoStepsVerification.SuspendLayout();
            this.tabPageExports.SuspendLayout();
            this.tabPageUserTypes.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListTabsIcons
            // 
            this.imageListTabsIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTabsIcons.ImageStream")));
            this.imageListTabsIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTabsIcons.Images.SetKeyName(0, "gateway_server_dialog_16x16.png");
            this.imageListTabsIcons.Images.SetKeyName(1, "Status");
            this.imageListTabsIcons.Images.SetKeyName(2, "video_push_16x16.png");
            this.imageListTabsIcons.Images.SetKeyName(3, "export_video_16x16.png");
            this.imageListTabsIcons.Images.SetKeyName(4, "Script 16 n i8.ico");
            this.imageListTabsIcons.Images.SetKeyName(5, "Branding.png");
            this.imageListTabsIcons.Images.SetKeyName(6, "Performance.png");
            this.imageListTabsIcons.Images.SetKeyName(7, "bell_icon.png");
            this.imageListTabsIcons.Images.SetKeyName(8, "globe_icon.png");
            this.imageListTabsIcons.Images.SetKeyName(9, "two_step_authentication_icon.png");
            this.imageListTabsIcons.Images.SetKeyName(10, "user_types_icon_16x16.png");
            // 
            // tabControlServer
            // 
            resources.ApplyResources(this.tabControlServer, "tabControlServer");
            this.tabControlServer.Controls.Add(this.tabPageInfo);
            this.tabControlServer.Controls.Add(this.tabPageAccess);
            this.tabControlServer.Controls.Add(this.tabPageStatus);
            this.tabControlServer.Controls.Add(this.tabPagePerformance);
            this.tabControlServer.Controls.Add(this.tabPageInvestigations);
            this.tabControlServer.Controls.Add(this.tabPageUpstream);
            this.tabControlServer.Controls.Add(this.tabPageBranding);
            this.tabControlServer.Controls.Add(this.tabPageNotifications);
            this.tabControlServer.Controls.Add(this.tabPageTwoStepsVerification);
            this.tabControlServer.ImageList = this.imageListTabsIcons;
            this.tabControlServer.Name = "tabControlServer";
            this.tabControlServer.SelectedIndex = 0;
            this.tabControlServer.SelectedIndexChanged += new System.EventHandler(this.TabControlServerSelectedIndexChanged);
            this.tabControlServer.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControlServer_Selecting);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageInfo.Controls.Add(this.panelInfo);
            resources.ApplyResources(this.tabPageInfo, "tabPageInfo");
            this.tabPageInfo.Name = "tabPageInfo";
            // 
            // panelInfo
            // 
            resources.ApplyResources(this.panelInfo, "panelInfo");
            this.panelInfo.Name = "panelInfo";
            // 
            // tabPageAccess
            // 
            this.tabPageAccess.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageAccess.Controls.Add(this.panelAccess);
            resources.ApplyResources(this.tabPageAccess, "tabPageAccess");
            this.tabPageAccess.Name = "tabPageAccess";
            // 
            // panelAccess
            // 
            resources.ApplyResources(this.panelAccess, "panelAccess");
            this.panelAccess.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelAccess.Name = "panelAccess";
            // 
            // tabPageStatus
            // 
            this.tabPageStatus.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageStatus.Controls.Add(this.panelStatus);
            resources.ApplyResources(this.tabPageStatus, "tabPageStatus");
            this.tabPageStatus.Name = "tabPageStatus";
            // 
            // panelStatus
            // 
            resources.ApplyResources(this.panelStatus, "panelStatus");
            this.panelStatus.Name = "panelStatus";
            // 
            // tabPagePerformance
            // 
            this.tabPagePerformance.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPagePerformance.Controls.Add(this.panelPerformance);
            resources.ApplyResources(this.tabPagePerformance, "tabPagePerformance");
            this.tabPagePerformance.Name = "tabPagePerformance";
            // 
            // panelPerformance
            // 
            resources.ApplyResources(this.panelPerformance, "panelPerformance");
            this.panelPerformance.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelPerformance.Name = "panelPerformance";
            // 
            // tabPageInvestigations
            // 
            this.tabPageInvestigations.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageInvestigations.Controls.Add(this.panelInvestigations);
            resources.ApplyResources(this.tabPageInvestigations, "tabPageInvestigations");
            this.tabPageInvestigations.Name = "tabPageInvestigations";
            // 
            // panelInvestigations
            // 
            resources.ApplyResources(this.panelInvestigations, "panelInvestigations");
            this.panelInvestigations.Name = "panelInvestigations";
            // 
            // tabPageUpstream
            // 
            this.tabPageUpstream.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageUpstream.Controls.Add(this.panelUpstream);
            resources.ApplyResources(this.tabPageUpstream, "tabPageUpstream");
            this.tabPageUpstream.Name = "tabPageUpstream";
            // 
            // panelUpstream
            // 
            resources.ApplyResources(this.panelUpstream, "panelUpstream");
            this.panelUpstream.Name = "panelUpstream";
            // 
            // tabPageBranding
            // 
            this.tabPageBranding.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageBranding.Controls.Add(this.panelBranding);
            resources.ApplyResources(this.tabPageBranding, "tabPageBranding");
            this.tabPageBranding.Name = "tabPageBranding";
            // 
            // panelBranding
            // 
            resources.ApplyResources(this.panelBranding, "panelBranding");
            this.panelBranding.Name = "panelBranding";
            // 
            // tabPageNotifications
            // 
            this.tabPageNotifications.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageNotifications.Controls.Add(this.panelNotifications);
            resources.ApplyResources(this.tabPageNotifications, "tabPageNotifications");
            this.tabPageNotifications.Name = "tabPageNotifications";
            // 
            // panelNotifications
            // 
            resources.ApplyResources(this.panelNotifications, "panelNotifications");
            this.panelNotifications.Name = "panelNotifications";
            // 
            // tabPageTwoStepsVerification
            // 
            this.tabPageTwoStepsVerification.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageTwoStepsVerification.Controls.Add(this.panelTwoStepsVerification);
            resources.ApplyResources(this.tabPageTwoStepsVerification, "tabPageTwoStepsVerification");
            this.tabPageTwoStepsVerification.Name = "tabPageTwoStepsVerification";
            // 
            // panelTwoStepsVerification
            // 
            resources.ApplyResources(this.panelTwoStepsVerification, "panelTwoStepsVerification");
            this.panelTwoStepsVerification.Name = "panelTwoStepsVerification";
            // 
            // tabPageExports
            // 
            this.tabPageExports.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageExports.Controls.Add(this.panelExport);
            resources.ApplyResources(this.tabPageExports, "tabPageExports");
            this.tabPageExports.Name = "tabPageExports";
            // 
            // panelExport
            // 
            resources.ApplyResources(this.panelExport, "panelExport");
            this.panelExport.Name = "panelExport";
            // 
            // tabPageUserTypes
            // 
            this.tabPageUserTypes.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageUserTypes.Controls.Add(this.panelUserTypes);
            resources.ApplyResources(this.tabPageUserTypes, "tabPageUserTypes");
            this.tabPageUserTypes.Name = "tabPageUserTypes";
            // 
            // panelUserTypes
            // 
            resources.ApplyResources(this.panelUserTypes, "panelUserTypes");
            this.panelUserTypes.Name = "panelUserTypes";
            // 
            // ServerUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.tabControlServer);
            this.Name = "ServerUserControl";
            this.Load += new System.EventHandler(this.ServerUserControlLoad);
            this.Enter += new System.EventHandler(this.ServerUserControlEnter);
            this.tabControlServer.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageAccess.ResumeLayout(false);
            this.tabPageStatus.ResumeLayout(false);
            this.tabPagePerformance.ResumeLayout(false);
            this.tabPageInvestigations.ResumeLayout(false);
            this.tabPageUpstream.ResumeLayout(false);
            this.tabPageBranding.ResumeLayout(false);
            this.tabPageNotifications.ResumeLayout(false);
            this.tabPageTwoStepsVerification.ResumeLayout(false);
            this.tabPageExports.ResumeLayout(false);
            this.tabPageUserTypes.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.ComponentModel.IContainer components;
        private ImageList imageListTabsIcons;
        /// <summary>
        /// Tab pages host a Panel whose first child is the editor; the tab-switch handlers depend
        /// on this nesting.
        /// </summary>
        private TabControl tabControlServer;
        private TabPage tabPageInfo;
        private Panel panelInfo;
        private TabPage tabPageAccess;
        private Panel panelAccess;
        private TabPage tabPageStatus;
        private Panel panelStatus;
        private TabPage tabPagePerformance;
        private Panel panelPerformance;
        private TabPage tabPageExports;
        private Panel panelExport;
        private TabPage tabPageUpstream;
        private Panel panelUpstream;
        private TabPage tabPageBranding;
        private Panel panelBranding;
        private TabPage tabPageNotifications;
        private Panel panelNotifications;
        private TabPage tabPageTwoStepsVerification;
        private Panel panelTwoStepsVerification;
        /// <summary>
        /// Not added to tabControlServer by the designer; the constructor adds it only when the
        /// user-types feature is enabled.
        /// </summary>
        private TabPage tabPageUserTypes;
        private Panel panelUserTypes;
        internal TabPage tabPageInvestigations;
        private Panel panelInvestigations;
    }
}
