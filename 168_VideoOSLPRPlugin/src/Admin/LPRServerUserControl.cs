/*
 * Admin panel for one LPR server item: it shows the item's editable name and read-only host, a
 * license summary, and a live service status view that lives in a WPF control hosted through an
 * ElementHost. FillContent loads an item, pulls the current status once from the IStatusMonitor
 * and then subscribes to its change event. ClearContent and Close undo that subscription, and
 * Dispose calls Close. Edits to the name box raise ConfigurationChangedByUser, and UpdateItem
 * copies the edited name back onto the item.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VideoOS.LPR.Common.UI.LPRServiceStatus;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Background;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin
{
    public class LPRServerUserControl : UserControl
    {
        private IStatusMonitor _statusMonitor;
        /// <summary>
        /// Id of the server on display, used to filter status events; it is Guid.Empty while
        /// nothing is shown.
        /// </summary>
        private Guid _lprServerId;

        private IContainer components;
        private Label lblName;
        private TextBox tbName;
        private TextBox tbHostname;
        private Label lblUri;
        private GroupBox gbServerInfo;
        private ElementHost _statusElementHost;
        private ServiceStatusUserControl _serviceStatusUserControl;
        private GroupBox bgLicenseInfo;
        private Label lblCountryModuleLicense;
        private Label lblVideoSourceLicense;
        private Label lblTrialExpiration;

        internal event EventHandler ConfigurationChangedByUser;

        private delegate void UpdateStatusDelegate(GetStatusResp statusResponse);

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters")]
        public LPRServerUserControl(IStatusMonitor statusMonitor)
        {
            InitializeComponent();
            _statusMonitor = statusMonitor;
        }

        internal string DisplayName
        {
            get { return tbName.Text; }
            set { tbName.Text = value; }
        }

        /// <summary>
        /// Wired to tbName.TextChanged, so it also fires when FillContent or ClearContent set the
        /// text in code, not only on user typing.
        /// </summary>
        internal void OnUserChange(object sender, EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
                ConfigurationChangedByUser(this, new EventArgs());
        }

        internal void FillContent(Item item, LicenseHandler licenseHandler)
        {
            tbName.Text = item.Name;
            // The host name comes from the server URI's DnsSafeHost, upper-cased with invariant
            // rules.
            tbHostname.Text = item.FQID.ServerId.Uri.DnsSafeHost.ToUpperInvariant();
            _lprServerId = item.FQID.ObjectId;
            _statusElementHost.Visible = true;

            lblVideoSourceLicense.Text = string.Format(CultureInfo.CurrentCulture, Resources.Strings.LicenseVideoSourcesAvailable, licenseHandler.VideoSourceLicenseAvailable);

            string available = string.Format(CultureInfo.CurrentCulture, Resources.Strings.LisenceCountryModulesAvailable, licenseHandler.CountryModuleLicenseAvailable);
            // An empty UsedCountryModules list shows the "no modules" string; otherwise the names
            // are joined with ", ".
            string active = string.Format(CultureInfo.CurrentCulture, Resources.Strings.LicenseActiveCountryModules,
                licenseHandler.UsedCountryModules.Count > 0 ? string.Join(", ", licenseHandler.UsedCountryModules) : Resources.Strings.LicenseNoCountryModules);
            lblCountryModuleLicense.Text = string.Format(CultureInfo.CurrentCulture, "{0} {1}", available, active);

            if (licenseHandler.TrialMode)
            {
                if (licenseHandler.ExpirationDate > DateTime.UtcNow)
                {
                    // TimeSpan.Days truncates, so the +1 counts a partial day: 2 days 5 hours left
                    // shows 3, and 3 hours left shows 1.
                    int daysLeft = (licenseHandler.ExpirationDate - DateTime.UtcNow).Days + 1;
                    lblTrialExpiration.Text = string.Format(CultureInfo.CurrentCulture, Resources.Strings.LicenseTrialExpiration, daysLeft);
                }
                else
                {
                    lblTrialExpiration.Text = string.Format(CultureInfo.CurrentCulture, Resources.Strings.LicenseTrialExpired);
                }
            }
            else
            {
                lblTrialExpiration.Text = string.Empty;
            }

            // The status is read once before subscribing, so the view is filled without waiting
            // for a change; each call adds one subscription.
            UpdateStatus(_statusMonitor.GetStatus(_lprServerId));
            _statusMonitor.StatusChangeEvent += OnStatusChangeEvent;
            Enabled = true;
        }

        internal void UpdateItem(Item item)
        {
            item.Name = DisplayName;
        }

        internal void ClearContent()
        {
            tbName.Text = "";
            tbHostname.Text = "";
            _lprServerId = Guid.Empty;
            _statusElementHost.Visible = false;
            _statusMonitor.StatusChangeEvent -= OnStatusChangeEvent;
            Enabled = false;
        }

        /// <summary>
        /// Unlike ClearContent, this keeps the texts and the Enabled state, and only detaches from
        /// the monitor.
        /// </summary>
        internal void Close()
        {
            _lprServerId = Guid.Empty;
            _statusElementHost.Visible = false;
            _statusMonitor.StatusChangeEvent -= OnStatusChangeEvent;
        }

        private void OnStatusChangeEvent(object sender, StatusReceivedEventArgs e)
        {
            // Events for other servers are dropped. BeginInvoke queues UpdateStatus on the
            // control's UI thread without blocking the sender, and it needs a window handle, hence
            // the IsHandleCreated check.
            if (e.ServerId == _lprServerId && IsHandleCreated)
                BeginInvoke(new UpdateStatusDelegate(UpdateStatus), e.Status);
        }

        private void UpdateStatus(GetStatusResp statusResponse)
        {
            _serviceStatusUserControl.Status = statusResponse;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                // Detaching here stops the monitor from calling back into a disposed control.
                Close();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LPRServerUserControl));
            lblName = new Label();
            tbName = new TextBox();
            tbHostname = new TextBox();
            lblUri = new Label();
            gbServerInfo = new GroupBox();
            _statusElementHost = new ElementHost();
            _serviceStatusUserControl = new ServiceStatusUserControl();
            bgLicenseInfo = new GroupBox();
            lblTrialExpiration = new Label();
            lblCountryModuleLicense = new Label();
            lblVideoSourceLicense = new Label();
            gbServerInfo.SuspendLayout();
            bgLicenseInfo.SuspendLayout();
            SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(lblName, "lblName");
            lblName.Name = "lblName";
            // 
            // tbName
            // 
            resources.ApplyResources(tbName, "tbName");
            tbName.Name = "tbName";
            tbName.TextChanged += new EventHandler(OnUserChange);
            // 
            // tbHostname
            // 
            resources.ApplyResources(tbHostname, "tbHostname");
            tbHostname.Name = "tbHostname";
            tbHostname.ReadOnly = true;
            // 
            // lblUri
            // 
            resources.ApplyResources(lblUri, "lblUri");
            lblUri.Name = "lblUri";
            // 
            // gbServerInfo
            // 
            resources.ApplyResources(gbServerInfo, "gbServerInfo");
            gbServerInfo.Controls.Add(_statusElementHost);
            gbServerInfo.Controls.Add(lblUri);
            gbServerInfo.Controls.Add(lblName);
            gbServerInfo.Controls.Add(tbName);
            gbServerInfo.Controls.Add(tbHostname);
            gbServerInfo.Name = "gbServerInfo";
            gbServerInfo.TabStop = false;
            // 
            // _statusElementHost
            // 
            resources.ApplyResources(_statusElementHost, "_statusElementHost");
            _statusElementHost.Name = "_statusElementHost";
            _statusElementHost.Child = _serviceStatusUserControl;
            // 
            // bgLicenseInfo
            // 
            resources.ApplyResources(bgLicenseInfo, "bgLicenseInfo");
            bgLicenseInfo.Controls.Add(lblTrialExpiration);
            bgLicenseInfo.Controls.Add(lblCountryModuleLicense);
            bgLicenseInfo.Controls.Add(lblVideoSourceLicense);
            bgLicenseInfo.Name = "bgLicenseInfo";
            bgLicenseInfo.TabStop = false;
            // 
            // lblTrialExpiration
            // 
            resources.ApplyResources(lblTrialExpiration, "lblTrialExpiration");
            lblTrialExpiration.ForeColor = System.Drawing.Color.Red;
            lblTrialExpiration.Name = "lblTrialExpiration";
            // 
            // lblCountryModuleLicense
            // 
            resources.ApplyResources(lblCountryModuleLicense, "lblCountryModuleLicense");
            lblCountryModuleLicense.Name = "lblCountryModuleLicense";
            // 
            // lblVideoSourceLicense
            // 
            resources.ApplyResources(lblVideoSourceLicense, "lblVideoSourceLicense");
            lblVideoSourceLicense.Name = "lblVideoSourceLicense";
            // 
            // LPRServerUserControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.WhiteSmoke;
            Controls.Add(bgLicenseInfo);
            Controls.Add(gbServerInfo);
            Name = "LPRServerUserControl";
            gbServerInfo.ResumeLayout(false);
            gbServerInfo.PerformLayout();
            bgLicenseInfo.ResumeLayout(false);
            bgLicenseInfo.PerformLayout();
            ResumeLayout(false);
        }
    }
}
