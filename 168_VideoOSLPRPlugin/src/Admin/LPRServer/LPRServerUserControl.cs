/*
 * A WinForms panel that shows one LPR server item and its license and live status data.
 * FillContent copies the item's name and host into text boxes, writes license counts and trial
 * state into labels, shows the current status, and subscribes to the shared IStatusMonitor for
 * changes. ClearContent and Close both unsubscribe and hide the status host; Close is also called
 * from Dispose. Status events for the server currently shown are marshalled to the UI thread with
 * BeginInvoke before they reach the hosted WPF status control. Name edits raise
 * ConfigurationChangedByUser, and UpdateItem writes the name back to the item.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VideoOS.LPR.Common.UI.LPRServiceStatus;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Background;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.LPRServer
{
    public partial class LPRServerUserControl : UserControl
    {
        #region Member Variables

        /// <summary>
        /// Shared status source, injected once; this control subscribes to its StatusChangeEvent in
        /// FillContent and unsubscribes in ClearContent and Close.
        /// </summary>
        private IStatusMonitor _statusMonitor;
        /// <summary>
        /// Id of the server on display, used to filter status events; reset to Guid.Empty when the
        /// panel is cleared or closed so that events are then ignored.
        /// </summary>
        private Guid _lprServerId;

        #endregion

        #region Constructors

        public LPRServerUserControl(IStatusMonitor statusMonitor)
        {
            InitializeComponent();

            _statusMonitor = statusMonitor;
        }

        #endregion

        #region Accessors

        internal string DisplayName
        {
            get { return tbName.Text; }
            set { tbName.Text = value; }
        }

        #endregion

        #region Events

        internal event EventHandler ConfigurationChangedByUser;

        #endregion

        #region Methods

        /// <summary>
        /// Wired to tbName.TextChanged, so programmatic changes to the name (DisplayName setter,
        /// FillContent, ClearContent) raise ConfigurationChangedByUser as well as typing does,
        /// whenever the text actually changes.
        /// </summary>
        internal void OnUserChange(object sender, System.EventArgs e)
        {
            if (ConfigurationChangedByUser != null)
            {
                ConfigurationChangedByUser(this, new EventArgs());
            }
        }

        internal void FillContent(VideoOS.Platform.Item item, LicenseHandler licenseHandler)
        {
            tbName.Text = item.Name;
            // Only the host part of the server URI is shown, upper-cased without culture rules,
            // e.g. a host "lpr01" becomes "LPR01".
            tbHostname.Text = item.FQID.ServerId.Uri.DnsSafeHost.ToUpperInvariant();
            _lprServerId = item.FQID.ObjectId;

            _statusElementHost.Visible = true;

            lblVideoSourceLicense.Text = string.Format(CultureInfo.CurrentCulture, Resources.Strings.LicenseVideoSourcesAvailable, licenseHandler.VideoSourceLicenseAvailable);
            var coutryModuleLicensCount = string.Format(CultureInfo.CurrentCulture, Resources.Strings.LisenceCountryModulesAvailable, licenseHandler.CountryModuleLicenseAvailable);
            // Used modules are joined with ", ", e.g. two modules A and B give "A, B"; an empty
            // collection shows the LicenseNoCountryModules text instead.
            var countryModule = string.Format(CultureInfo.CurrentCulture, Resources.Strings.LicenseActiveCountryModules, licenseHandler.UsedCountryModules.Count > 0 ? string.Join(", ", licenseHandler.UsedCountryModules) : Resources.Strings.LicenseNoCountryModules);
            
                // The available-count sentence and the active-modules sentence share one label,
                // separated by a space.
                lblCountryModuleLicense.Text = string.Format(CultureInfo.CurrentCulture, "{0} {1}", coutryModuleLicensCount, countryModule);

            // Update TrialExpiration
            if (licenseHandler.TrialMode)
            {
                if (licenseHandler.ExpirationDate > DateTime.UtcNow)
                {
                    // TimeSpan.Days truncates, so the +1 counts a started day as a whole one: 2
                    // days 5 hours left shows 3, and 30 minutes left shows 1.
                    int trialDaysLeft = (licenseHandler.ExpirationDate - DateTime.UtcNow).Days + 1;
                    lblTrialExpiration.Text = string.Format(CultureInfo.CurrentCulture, Resources.Strings.LicenseTrialExpiration, trialDaysLeft);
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

            // The current status is read before subscribing, so the control shows a value at once
            // and then follows later changes.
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

        internal void Close()
        {
            _lprServerId = Guid.Empty;

            _statusElementHost.Visible = false;            
            _statusMonitor.StatusChangeEvent -= OnStatusChangeEvent;
        }

        private void OnStatusChangeEvent(object sender, Background.StatusReceivedEventArgs e)
        {
            // Events for other servers, or any event after clearing (id is Guid.Empty), are
            // dropped.
            if (e.ServerId == _lprServerId)
            {
                // BeginInvoke needs a window handle; events that arrive before the handle exists
                // or after it is destroyed are skipped.
                if (this.IsHandleCreated)
                {
                    BeginInvoke(new UpdateStatusDelegate(UpdateStatus), e.Status);
                }
            }
        }

        private delegate void UpdateStatusDelegate(GetStatusResp statusResponse);
        private void UpdateStatus(GetStatusResp statusResponse)
        {
            _serviceStatusUserControl.Status = statusResponse;
        }

        #endregion
    }
}
