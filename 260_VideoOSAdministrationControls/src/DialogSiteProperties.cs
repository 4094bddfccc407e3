/*
 * Shows and edits the properties of a site in a federated tree in a two-tab dialog, and builds the
 * edited name, description and address list for the caller to read after it closes. The caller
 * creates the form, calls Init with the site data, then calls ShowDialog. Init fills private name,
 * account, version and status fields and the controls, and sets _initializing so the change
 * handlers skip their work meanwhile. The General tab can be edited unless Init is told the
 * properties are read only. The MasterSite tab is read-only and shown only when a master site item
 * is passed. On OK the address grid is checked row by row into a new collection, and any rejected
 * row keeps the dialog open, while clicking a failed synchronization status turns its stored code
 * into a detailed message.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Security.Principal;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Dialog for editing site properties.
    /// </summary>
	public class DialogSiteProperties : HelpForm
	{
        /// <summary>
        /// Container created in InitializeComponent and disposed in Dispose; both address data
        /// sources are constructed with it.
        /// </summary>
        private IContainer components;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private UltraTabPageControl ultraTabPageControl5;
		private UltraTabControl TabControl;
		private UltraTabPageControl ultraTabPageControl2;
		private UltraTabPageControl ultraTabPageControl1;
        /// <summary>
        /// True only while Init runs; the name-change and row-deletion handlers return early when
        /// it is set, and Init calls SetButtonState itself at the end instead.
        /// </summary>
        private bool _initializing = false;
        /// <summary>
        /// Stays null until OnOK gets through every grid row without a rejection, and then holds
        /// the newly built collection.
        /// </summary>
        private VideoOS.Management.VmoClient.AddressCollection _siteServerAddresses = null;
        private UltraTextEditor txtMasterSiteName;
        private UltraLabel lblMasterSiteName;
        private UltraTextEditor txtMasterSiteDescription;
        private UltraLabel lblMasterSiteDescription;
        private UltraTextEditor txtGeneralName;
        private UltraLabel lblGeneralName;
        private UltraTextEditor txtGeneralDescription;
        private UltraLabel lblGeneralDescription;
        private UltraDataSource dsGeneralAddresses;
        private UltraGroupBox gbGeneralURLs;
        private UltraGrid gridGeneralAddress;
        private UltraButton btnGeneralAdd;
        private UltraButton btnGeneralRemove;
        private UltraDataSource dsMasterSiteAddresses;
        private UltraLabel lblGeneralIntServerAddr;
        private UltraTextEditor txtGeneralIntServerAddr;
        private UltraGroupBox gbMasterSiteURLs;
        private UltraTextEditor txtMasterIntServerAddr;
        private UltraLabel lblMasterIntServerAddr;
        private UltraGrid gridMasterSiteAddress;
        private UltraLabel lblGeneralLastHandshakeValue;
        private UltraLabel lblGeneralServiceAccountValue;
        private UltraLabel lblGeneralVersionValue;
        private UltraLabel lblGeneralSynchronizationStatus;
        private UltraLabel lblGeneralLastHandshake;
        private UltraLabel lblGeneralServiceAccount;
        private UltraLabel lblGeneralVersion;
        private UltraLabel lblMasterSynchronizationStatus;
        private UltraLabel lblMasterLastHandshakeValue;
        private UltraLabel lblMasterLastHandshake;
        private UltraLabel lblMasterServiceAccountValue;
        private UltraLabel lblMasterServiceAccount;
        private UltraLabel lblMasterVersionValue;
        private UltraLabel lblMasterVersion;
        private Panel pnlMasterSynchronizationStatusValue;
        private Label lblMasterSynchronizationStatusValue;
        private Panel pnlGeneralSynchronizationStatusValue;
        private Label lblGeneralSynchronizationStatusValue;
        private LinkLabel linkGeneralSynchronizationStatusValue;
        private LinkLabel linkMasterSynchronizationStatusValue;
        /// <summary>
        /// Raw status codes kept by Init so the link click handlers can pass them to
        /// GetSyncErrorDetails after Init has returned.
        /// </summary>
        private int _siteSynchronizationStatus;
        private int _masterSiteSynchronizationStatus;
        private Panel panel1;
        private UltraButton btnCancel;
        private UltraButton cmdHelp;
        private UltraButton btnOK;

        /// <summary>
        /// Gets the addresses for the site.
        /// </summary>
        public VideoOS.Management.VmoClient.AddressCollection SiteServerAddresses
        {
            get { return _siteServerAddresses; }
        }

        /// <summary>
        /// Display texts filled by Init and later substituted into the GetSyncErrorDetails
        /// messages; they start empty so a message still formats when Init never set a value.
        /// </summary>
        private string _siteName = "";
		private string _siteServiceAccount = "";
        private string _siteVersionStr = "";
		private string _masterSiteName = "";
		private string _masterSiteServiceAccount = "";
        private string _masterSiteVersionStr = "";

		/// <summary>
        /// Gets the new value for the site name.
        /// Contents is valid after dialog has returned true in the ShowDialog().
		/// </summary>
        public string SiteName { get; private set; }

		/// <summary>
        /// Gets the new value for the site description.
        /// Contents is valid after dialog has returned true in the ShowDialog().
		/// </summary>
        public string SiteDescription { get; private set; }

        /// <summary>
        /// Create new DialogSiteProperties. Initialize it with Init() before calling ShowDialog().
        /// </summary>
		public DialogSiteProperties()
        {
			InitializeComponent();
		}

		/// <summary>
		/// Do initialization of instance with input needed to show correct values in dialog.
        /// Client must call this before calling ShowDialog().
		/// </summary>
        /// <param name="siteInfo">Site root mode for 'this' site in federated tree.</param>
        /// <param name="masterSiteInfo">Master site root mode for master site in federated tree.</param>
		/// <param name="masterSite">Master site item when connected to a different site.</param>
		/// <param name="propertiesReadOnly">True if access to properties are read only.</param>
        public void Init(SiteInfo siteInfo, SiteInfoBase masterSiteInfo, VideoOS.Management.VmoClient.MasterSite masterSite, bool propertiesReadOnly)
		{
			// Only siteInfo is required; masterSiteInfo and masterSite may both be null, and then
			// the master name, account and version fields keep their initial values.
			if (siteInfo == null)
				throw new ArgumentNullException("siteInfo");

			try
			{
				// Set before any text is assigned, so the ValueChanged handler on txtGeneralName
				// does not run SetButtonState partway through; the finally resets it even if a
				// later step throws.
				_initializing = true;

				_siteName = siteInfo.Name;
				// The service account may be a SID string or already a readable name. An
				// ArgumentException from the SecurityIdentifier constructor means it is not a SID,
				// so the raw text is shown instead. An IdentityNotMappedException from Translate
				// also shows the raw text.
				try
				{
					// try convert service account
					var sid = new SecurityIdentifier(siteInfo.ServiceAccount);
					_siteServiceAccount = sid.Translate(typeof(NTAccount)).Value;
				}
				catch(ArgumentException)
				{
					_siteServiceAccount = siteInfo.ServiceAccount;
				}
				catch(IdentityNotMappedException)
				{
					_siteServiceAccount = siteInfo.ServiceAccount;
				}
                try
                {
                    // A version the helper rejects with ArgumentException leaves _siteVersionStr
                    // at its initial value, so the version label and the version messages get that
                    // value instead.
                    _siteVersionStr = DialogUtils.ConvertManagementServerVersionToString(siteInfo.ServerVersion.Version);
                }
                catch (ArgumentException)
                {
                }
                _siteSynchronizationStatus = siteInfo.SynchronizationStatus;

                // masterSiteInfo takes precedence over masterSite for these fields; masterSite is
                // read here only when masterSiteInfo is null, yet the MasterSite tab below is
                // filled from masterSite alone.
                if (masterSiteInfo != null)
				{
                    _masterSiteName = masterSiteInfo.Name;
					try
					{
						// try convert service account
                        var sid = new SecurityIdentifier(masterSiteInfo.ServiceAccount);
						_masterSiteServiceAccount = sid.Translate(typeof(NTAccount)).Value;
					}
					catch (ArgumentException)
					{
                        _masterSiteServiceAccount = masterSiteInfo.ServiceAccount;
					}
					catch (IdentityNotMappedException)
					{
                        _masterSiteServiceAccount = masterSiteInfo.ServiceAccount;
					}
                    try
                    {
                        _masterSiteVersionStr = DialogUtils.ConvertManagementServerVersionToString(masterSiteInfo.ServerVersion.Version);
                    }
                    catch (ArgumentException)
                    {
                    }
                    _masterSiteSynchronizationStatus = masterSiteInfo.SynchronizationStatus;
                }
                else if (masterSite != null)
                {
                    _masterSiteName = masterSite.Name;
                    try
                    {
                        // try convert service account
                        var sid = new SecurityIdentifier(masterSite.ServiceAccount);
                        _masterSiteServiceAccount = sid.Translate(typeof(NTAccount)).Value;
                    }
                    catch (ArgumentException)
                    {
                        _masterSiteServiceAccount = masterSite.ServiceAccount;
                    }
                    catch (IdentityNotMappedException)
                    {
                        _masterSiteServiceAccount = masterSite.ServiceAccount;
                    }
                    try
                    {
                        _masterSiteVersionStr = DialogUtils.ConvertManagementServerVersionToString(masterSite.Version);
                    }
                    catch (ArgumentException)
                    {
                    }
                    _masterSiteSynchronizationStatus = masterSite.SynchronizationStatus;	
                }

				// Name, description and the whole URL group box, with its grid and Add and Remove
				// buttons, are disabled together for read-only access.
				txtGeneralName.Enabled = !propertiesReadOnly;
				txtGeneralName.Text = siteInfo.Name;
				txtGeneralDescription.Enabled = !propertiesReadOnly;
				txtGeneralDescription.Text = siteInfo.Description;
                gbGeneralURLs.Enabled = !propertiesReadOnly;

                // Every Internal address overwrites this box and is skipped for the grid, so the
                // last Internal one in the collection is what is shown; every other address
                // becomes a grid row.
                txtGeneralIntServerAddr.Text = "";
                foreach (Address address in siteInfo.ServerAddresses)
                {
                    var uriBuilder = new UriBuilder(address.ServerUrl.Scheme, address.ServerUrl.DnsSafeHost, address.ServerUrl.Port);
                    var uriString = uriBuilder.Uri.OriginalString;

                    if (address.AddressType == AddressType.Internal)
                    {
                        txtGeneralIntServerAddr.Text = uriString;
                        continue;
                    }

                    // Each row is {address text, external flag} in the same column order as the
                    // data source; any non-External type ends up as an unchecked row.
                    var isExternal = (address.AddressType == AddressType.External);
                    dsGeneralAddresses.Rows.Add(new object[] { uriString, isExternal });
                }

                lblGeneralVersionValue.Text = _siteVersionStr;
				lblGeneralServiceAccountValue.Text = _siteServiceAccount;
				// The stored handshake time is converted to local time and formatted with the
				// current culture.
				lblGeneralLastHandshakeValue.Text = siteInfo.LastConfirmedHandshake.ToLocalTime().ToString(CultureInfo.CurrentCulture);

				// Status 0 shows the plain label with the success text; any other value shows the
				// link label, whose click opens the detailed message. Both sit in the same panel,
				// and BringToFront puts the chosen one on top.
				if (siteInfo.SynchronizationStatus == 0)
				{
					lblGeneralSynchronizationStatusValue.Visible = true;
					lblGeneralSynchronizationStatusValue.Enabled = true;
					lblGeneralSynchronizationStatusValue.BringToFront();
					lblGeneralSynchronizationStatusValue.Text = Properties.Forms.DialogSitePropertiesSuccessful;
				}
				else
				{
					linkGeneralSynchronizationStatusValue.Visible = true;
					linkGeneralSynchronizationStatusValue.Enabled = true;
					linkGeneralSynchronizationStatusValue.BringToFront();
					linkGeneralSynchronizationStatusValue.Text = Properties.Forms.DialogSitePropertiesFailed;
				}
                
				// The designer hides this tab, so it appears only when a master site item is
				// passed.
				TabControl.Tabs["MasterSite"].Visible = (masterSite != null);

                if (masterSite != null)
				{
					txtMasterSiteName.Text = masterSite.Name;
					txtMasterSiteDescription.Text = masterSite.Description;

                    txtMasterIntServerAddr.Text = "";
                    // The cast to Site reaches the Addresses collection; internal and other
                    // addresses are split the same way as for this site above.
                    foreach (ReadOnlyAddress address in ((Site)masterSite).Addresses)
                    {
                        var uriBuilder = new UriBuilder(address.ServerUrl.Scheme, address.ServerUrl.DnsSafeHost, address.ServerUrl.Port);
                        var uriString = uriBuilder.Uri.OriginalString;

                        if (address.AddressType == AddressType.Internal)
                        {
                            txtMasterIntServerAddr.Text = uriString;
                            continue;
                        }

                        bool isExternal = (address.AddressType == AddressType.External);
                        dsMasterSiteAddresses.Rows.Add(new object[] { uriString, isExternal });
                    }

					lblMasterVersionValue.Text = _masterSiteVersionStr;
					lblMasterServiceAccountValue.Text = _masterSiteServiceAccount;
					lblMasterLastHandshakeValue.Text = masterSite.LastConfirmedHandshake.ToLocalTime().ToString(CultureInfo.CurrentCulture);

                    if (masterSite.SynchronizationStatus == 0)
					{
						lblMasterSynchronizationStatusValue.Visible = true;
						lblMasterSynchronizationStatusValue.Enabled = true;
						lblMasterSynchronizationStatusValue.BringToFront();
						lblMasterSynchronizationStatusValue.Text = Properties.Forms.DialogSitePropertiesSuccessful;
                    }
                    else
                    {
                        linkMasterSynchronizationStatusValue.Visible = true;
                        linkMasterSynchronizationStatusValue.Enabled = true;
                        linkMasterSynchronizationStatusValue.BringToFront();
                        linkMasterSynchronizationStatusValue.Text = Properties.Forms.DialogSitePropertiesFailed;
                    }
				}

				// The dialog always opens on General; a caller can call SelectTab after Init to
				// start on another tab.
				SelectTab(SitePropertyTab.General);
				// Applies the OK rule to the name just loaded, since the change handler was
				// suppressed during Init.
				SetButtonState();
			}
			finally
			{
				_initializing = false;
			}
        }

		/// <summary>
		/// OK is enabled only while the site name box holds at least one character; a name of only
		/// spaces still counts.
		/// </summary>
		private void SetButtonState()
		{
            btnGeneralAdd.Enabled = true;
            // remove
            if (dsGeneralAddresses.Rows.Count > 0)
                btnGeneralRemove.Enabled = true;

            btnOK.Enabled = !string.IsNullOrEmpty(txtGeneralName.Text);
        }

        /// <summary>
        /// btnOK carries DialogResult.OK, so the form closes after this handler unless a step sets
        /// DialogResult to None. Every rejection path does that and returns before
        /// SiteServerAddresses, SiteName or SiteDescription are updated.
        /// </summary>
        private void OnOK(object sender, EventArgs e)
		{
            try
			{
                // Focus moves to the button before the grid and text values are read.
                btnOK.Focus();
                Cursor = Cursors.WaitCursor;

                // The internal address from the read-only box is added first, so a grid row with
                // the same scheme, host and port is reported as a duplicate.
                var addressCollection = new VideoOS.Management.VmoClient.AddressCollection();

                // Internal url is mandatory. Creating it is not mandatory as it is server generated.
                if (!string.IsNullOrEmpty(txtGeneralIntServerAddr.Text))
                {
                    // If this text is not a valid absolute URI the constructor throws, and the
                    // catch below keeps the dialog open with an error.
                    var url = new Uri(txtGeneralIntServerAddr.Text);
                    var urlBuilder = new UriBuilder(url.Scheme, url.DnsSafeHost, url.Port);
                    var intAddress = new VideoOS.Management.VmoClient.Address(urlBuilder.Uri, AddressType.Internal);
                    addressCollection.Add(intAddress);
                }

                int hostAddressCount = 0;
                int externalAddressCount = 0;
                VideoOS.Management.VmoClient.AddressType addressType;
                // External and host addresses.
                foreach (UltraDataRow row in dsGeneralAddresses.Rows)
                {
                    // A row added with the Add button and left blank holds DBNull in its address
                    // cell.
                    if (row.GetCellValue(0) is DBNull)
                    {
                        Common.Controls.Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Properties.Forms.DialogAddNewRegisteredServerInvalidURLs, this);
                        DialogResult = DialogResult.None;
                        gridGeneralAddress.ActiveRow = gridGeneralAddress.Rows[row.Index];
                        return;
                    }

                    var address = (string)row.GetCellValue(0);
                    // On a false result the row is made active and the dialog stays open; this
                    // method adds no message of its own.
                    if (!DialogUtils.ValidateUri(address, true, this, true))
                    {
                        DialogResult = DialogResult.None;
                        gridGeneralAddress.ActiveRow = gridGeneralAddress.Rows[row.Index];
                        return;
                    }

                    // The External column defaults to false in the data source, so this cast works
                    // for new rows; an unchecked row is stored as AddressType.Internal, the same
                    // type as the internal address.
                    if ((bool)row.GetCellValue(1))
                    {
                        addressType = VideoOS.Management.VmoClient.AddressType.External;
                        ++externalAddressCount;
                    }
                    else
                    {
                        addressType = VideoOS.Management.VmoClient.AddressType.Internal;
                        ++hostAddressCount;
                    }
                    var url = new Uri(address);
                    var urlBuilder = new UriBuilder(url.Scheme, url.DnsSafeHost, url.Port);
                    var intAddress = new VideoOS.Management.VmoClient.Address(urlBuilder.Uri, addressType);

                    bool duplicate = false;
                    foreach (VideoOS.Management.VmoClient.Address addr in addressCollection)
                    {
                        if (addr.ServerUrl.Equals(intAddress.ServerUrl))
                        {
                            duplicate = true;
                            break;
                        }
                    }
                    if (duplicate)
                    {
                        Common.Controls.Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, string.Format(Properties.Forms.DialogDuplicateURL, intAddress.ServerUrl.OriginalString), this);
                        DialogResult = DialogResult.None;
                        gridGeneralAddress.ActiveRow = gridGeneralAddress.Rows[row.Index];
                        return;
                    }

                    addressCollection.Add(intAddress);
                }
                // Stored only after every row has passed, so the caller never sees a partial list.
                _siteServerAddresses = addressCollection;

                SiteName = txtGeneralName.Text;
                SiteDescription = txtGeneralDescription.Text;
			}
			catch (Exception ex)
			{
                // Any exception, such as a UriFormatException from the internal address text,
                // restores the cursor, keeps the dialog open and shows the exception as an error.
                Cursor = Cursors.Default;
                DialogResult = DialogResult.None;
				Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
        }

		/// <summary>
        /// Select what tab should be shown.
		/// </summary>
        /// <param name="tab">Tab to select.</param>
		public void SelectTab(SitePropertyTab tab)
		{
			// Values other than General and MasterSite leave the selected tab unchanged.
			switch (tab)
			{
				case SitePropertyTab.General:
					TabControl.SelectedTab = TabControl.Tabs["General"];
					break;
				case SitePropertyTab.MasterSite:
					TabControl.SelectedTab = TabControl.Tabs["MasterSite"];
					break;
			}
		}

        /// <summary>
        /// Code 0 gives the success text. Each listed code picks one resource format string and
        /// fills its placeholders, in the order shown, with the site and master names, service
        /// accounts or version strings kept by Init. Any other code formats the unknown-error text
        /// with the raw number, so 999 appears as 999. The argument order must match the
        /// placeholders in the resource strings. Both link handlers call this with the same name
        /// fields, whichever tab the code came from.
        /// </summary>
        private string GetSyncErrorDetails(int synchronizationStatus)
		{
			if (synchronizationStatus == 0) return Properties.Forms.DialogSitePropertiesSuccessful;

			var error = "";
			switch (synchronizationStatus)
			{
                case 101:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteHomeSyncErrorConnection, _siteName);
					break;
                case 102:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteHomeSyncErrorVersion, _siteName);
					break;
                case 103:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteHomeSyncErrorServerInformation, _siteName);
					break;
                case 201:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteSlaveSyncErrorSlaveConnection, _siteName, _masterSiteName, _siteName);
					break;
                case 202:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteSlaveSyncErrorHomeConnection, _masterSiteName, _masterSiteName);
					break;
                case 203:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteSlaveSyncErrorHomeVersion, _masterSiteName, _masterSiteName);
					break;
                case 204:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteSlaveSyncErrorSlaveVersion, _siteName, _masterSiteName);
					break;
                case 205:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteSlaveSyncErrorVersionMismatch, _siteName, _masterSiteName, _siteName, _siteVersionStr, _masterSiteName, _masterSiteVersionStr);
					break;
                case 206:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteSlaveSyncErrorHomeServerInformation, _masterSiteName, _masterSiteName);
					break;
                case 207:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteSlaveSyncErrorSlaveServerInformation, _siteName, _masterSiteName);
					break;
                case 208:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteSlaveSyncErrorSlaveAccountOnHome, _siteServiceAccount, _siteName, _masterSiteName);
					break;
                case 209:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteSlaveSyncErrorHomeAccountOnSlave, _masterSiteServiceAccount, _masterSiteName, _siteName);
					break;
                case 210:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteSlaveSyncErrorNoMaster, _siteName, _masterSiteName, _siteName);
					break;
                case 301:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteMasterSyncErrorMasterConnection, _masterSiteName, _siteName, _masterSiteName);
					break;
                case 302:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteMasterSyncErrorHomeConnection, _siteName, _siteName);
					break;
                case 303:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteMasterSyncErrorHomeVersion, _siteName, _siteName);
					break;
                case 304:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteMasterSyncErrorMasterVersion, _masterSiteName, _siteName );
					break;
                case 305:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteMasterSyncErrorVersionMismatch, _masterSiteName, _siteName, _masterSiteName, _masterSiteVersionStr, _siteName, _siteVersionStr);
					break;
                case 306:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteMasterSyncErrorHomeServerInformation, _siteName, _siteName);
					break;
                case 307:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteMasterSyncErrorMasterServerInformation, _masterSiteName, _siteName);
					break;
                case 308:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteMasterSyncErrorMasterAccountOnHome, _masterSiteServiceAccount, _masterSiteName, _siteName);
					break;
                case 309:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteMasterSyncErrorHomeAccountOnMaster, _siteServiceAccount, _siteName, _masterSiteName);
					break;
				default:
					error = string.Format(CultureInfo.CurrentCulture, Properties.Forms.SiteUnknownSyncError, synchronizationStatus);
					break;
			}
			return error;
        }

		/// <summary>
        /// Returning correct topic for current selected tab.
		/// </summary>
		/// <returns>Topic key for 'help' button.</returns>
		protected override string GetHelpTopic()
		{
			// The topic key is built from the active tab key, giving "SiteProperties_General" or
			// "SiteProperties_MasterSite".
			return "SiteProperties_" + TabControl.ActiveTab.Key;
        }
		
		private void cmdHelp_Click(object sender, EventArgs e)
		{
			ShowHelp();
        }

        /// <summary>
        /// The new row has a DBNull address and an External cell of false. Moving to the last row,
        /// activating its first cell and entering edit mode lets the user type the URL straight
        /// away.
        /// </summary>
        private void btnGeneralAdd_Click(object sender, EventArgs e)
        {
            // add an empty row
            dsGeneralAddresses.Rows.Add();
            gridGeneralAddress.PerformAction(UltraGridAction.LastRowInGrid);
            gridGeneralAddress.PerformAction(UltraGridAction.NextCellByTab);
            if (gridGeneralAddress.ActiveRow != null && gridGeneralAddress.ActiveRow.Cells.Count > 0)
                gridGeneralAddress.ActiveRow.Cells[0].Activated = true;
            gridGeneralAddress.PerformAction(UltraGridAction.EnterEditMode);

            SetButtonState();
        }

        private void btnGeneralRemove_Click(object sender, EventArgs e)
        {
            if (gridGeneralAddress.ActiveRow != null)
            {
                // Removes from the data source by the active grid row's index, which relies on
                // grid rows and data source rows being in the same order.
                dsGeneralAddresses.Rows.RemoveAt(gridGeneralAddress.ActiveRow.Index);
                gridGeneralAddress.PerformAction(UltraGridAction.ExitEditMode);
            }

            SetButtonState();
        }

        private void gridGeneralAddress_AfterRowsDeleted(object sender, EventArgs e)
        {
            // Rows deleted from the grid itself also refresh the button state, except while Init
            // runs.
            if (_initializing)
                return;

            SetButtonState();
        }

        private void txtGeneralName_ValueChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;

            SetButtonState();
        }

        private void gridGeneralAddress_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Column 0 is the address and column 1 the external flag, matching the order in which
            // rows are added in Init and read in OnOK.
            e.Layout.Bands[0].Columns[0].Header.Caption = Properties.Forms.DialogSitePropertiesGenerelAddressHeaderCaption;
            e.Layout.Bands[0].Columns[1].Header.Caption = Properties.Forms.DialogSitePropertiesGenerelExternalHeaderCaption;
        }

        private void gridMasterSiteAddress_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Same column layout as the General grid, with captions from the parent resource
            // strings.
            e.Layout.Bands[0].Columns[0].Header.Caption = Properties.Forms.DialogSitePropertiesParentAddressHeaderCaption;
            e.Layout.Bands[0].Columns[1].Header.Caption = Properties.Forms.DialogSitePropertiesParentExternalHeaderCaption;
        }

        private void linkGeneralSynchronizationStatusValue_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Shows the detail text for this site's stored code; the link is shown only for a
            // nonzero code.
            Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, GetSyncErrorDetails(_siteSynchronizationStatus), this);
        }

        private void linkMasterSynchronizationStatusValue_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Passes the master site's stored code, which Init fills only when a master site is
            // given.
            Common.Controls.Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, GetSyncErrorDetails(_masterSiteSynchronizationStatus), this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tabs are keyed "General" and "MasterSite", the keys that SelectTab, Init and
        /// GetHelpTopic look up, and MasterSite starts hidden. panel1, holding OK, Cancel and Help,
        /// is a shared control shown on both tabs. Both data sources have an Address column and a
        /// boolean External column that defaults to false. The master site name, description and
        /// internal address boxes are read-only.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DialogSiteProperties));
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            UltraGridBand ultraGridBand1 = new UltraGridBand("Band 0", -1);
            UltraGridColumn ultraGridColumn1 = new UltraGridColumn("Address");
            UltraGridColumn ultraGridColumn2 = new UltraGridColumn("External");
            UltraDataColumn ultraDataColumn1 = new UltraDataColumn("Address");
            UltraDataColumn ultraDataColumn2 = new UltraDataColumn("External");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            UltraGridBand ultraGridBand2 = new UltraGridBand("Band 0", -1);
            UltraGridColumn ultraGridColumn3 = new UltraGridColumn("Address");
            UltraGridColumn ultraGridColumn4 = new UltraGridColumn("External");
            UltraDataColumn ultraDataColumn3 = new UltraDataColumn("Address");
            UltraDataColumn ultraDataColumn4 = new UltraDataColumn("External");
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            UltraTab ultraTab1 = new UltraTab();
            UltraTab ultraTab2 = new UltraTab();
            ultraTabPageControl5 = new UltraTabPageControl();
            pnlGeneralSynchronizationStatusValue = new Panel();
            linkGeneralSynchronizationStatusValue = new LinkLabel();
            lblGeneralSynchronizationStatusValue = new Label();
            lblGeneralLastHandshakeValue = new UltraLabel();
            lblGeneralServiceAccountValue = new UltraLabel();
            lblGeneralVersionValue = new UltraLabel();
            lblGeneralSynchronizationStatus = new UltraLabel();
            lblGeneralLastHandshake = new UltraLabel();
            lblGeneralServiceAccount = new UltraLabel();
            lblGeneralVersion = new UltraLabel();
            gbGeneralURLs = new UltraGroupBox();
            lblGeneralIntServerAddr = new UltraLabel();
            txtGeneralIntServerAddr = new UltraTextEditor();
            gridGeneralAddress = new UltraGrid();
            dsGeneralAddresses = new UltraDataSource(components);
            btnGeneralAdd = new UltraButton();
            btnGeneralRemove = new UltraButton();
            txtGeneralName = new UltraTextEditor();
            lblGeneralName = new UltraLabel();
            txtGeneralDescription = new UltraTextEditor();
            lblGeneralDescription = new UltraLabel();
            panel1 = new Panel();
            btnCancel = new UltraButton();
            cmdHelp = new UltraButton();
            btnOK = new UltraButton();
            ultraTabPageControl1 = new UltraTabPageControl();
            pnlMasterSynchronizationStatusValue = new Panel();
            linkMasterSynchronizationStatusValue = new LinkLabel();
            lblMasterSynchronizationStatusValue = new Label();
            lblMasterSynchronizationStatus = new UltraLabel();
            lblMasterLastHandshakeValue = new UltraLabel();
            lblMasterLastHandshake = new UltraLabel();
            lblMasterServiceAccountValue = new UltraLabel();
            lblMasterServiceAccount = new UltraLabel();
            lblMasterVersionValue = new UltraLabel();
            lblMasterVersion = new UltraLabel();
            gbMasterSiteURLs = new UltraGroupBox();
            txtMasterIntServerAddr = new UltraTextEditor();
            lblMasterIntServerAddr = new UltraLabel();
            gridMasterSiteAddress = new UltraGrid();
            dsMasterSiteAddresses = new UltraDataSource(components);
            txtMasterSiteName = new UltraTextEditor();
            lblMasterSiteName = new UltraLabel();
            txtMasterSiteDescription = new UltraTextEditor();
            lblMasterSiteDescription = new UltraLabel();
            ultraTabPageControl2 = new UltraTabPageControl();
            ultraTabSharedControlsPage1 = new UltraTabSharedControlsPage();
            TabControl = new UltraTabControl();
            ultraTabPageControl5.SuspendLayout();
            pnlGeneralSynchronizationStatusValue.SuspendLayout();
            ((ISupportInitialize)gbGeneralURLs).BeginInit();
            gbGeneralURLs.SuspendLayout();
            ((ISupportInitialize)txtGeneralIntServerAddr).BeginInit();
            ((ISupportInitialize)gridGeneralAddress).BeginInit();
            ((ISupportInitialize)dsGeneralAddresses).BeginInit();
            ((ISupportInitialize)txtGeneralName).BeginInit();
            ((ISupportInitialize)txtGeneralDescription).BeginInit();
            panel1.SuspendLayout();
            ultraTabPageControl1.SuspendLayout();
            pnlMasterSynchronizationStatusValue.SuspendLayout();
            ((ISupportInitialize)gbMasterSiteURLs).BeginInit();
            gbMasterSiteURLs.SuspendLayout();
            ((ISupportInitialize)txtMasterIntServerAddr).BeginInit();
            ((ISupportInitialize)gridMasterSiteAddress).BeginInit();
            ((ISupportInitialize)dsMasterSiteAddresses).BeginInit();
            ((ISupportInitialize)txtMasterSiteName).BeginInit();
            ((ISupportInitialize)txtMasterSiteDescription).BeginInit();
            ((ISupportInitialize)TabControl).BeginInit();
            TabControl.SuspendLayout();
            SuspendLayout();
            // 
            // ultraTabPageControl5
            // 
            ultraTabPageControl5.Controls.Add(pnlGeneralSynchronizationStatusValue);
            ultraTabPageControl5.Controls.Add(lblGeneralLastHandshakeValue);
            ultraTabPageControl5.Controls.Add(lblGeneralServiceAccountValue);
            ultraTabPageControl5.Controls.Add(lblGeneralVersionValue);
            ultraTabPageControl5.Controls.Add(lblGeneralSynchronizationStatus);
            ultraTabPageControl5.Controls.Add(lblGeneralLastHandshake);
            ultraTabPageControl5.Controls.Add(lblGeneralServiceAccount);
            ultraTabPageControl5.Controls.Add(lblGeneralVersion);
            ultraTabPageControl5.Controls.Add(gbGeneralURLs);
            ultraTabPageControl5.Controls.Add(txtGeneralName);
            ultraTabPageControl5.Controls.Add(lblGeneralName);
            ultraTabPageControl5.Controls.Add(txtGeneralDescription);
            ultraTabPageControl5.Controls.Add(lblGeneralDescription);
            ultraTabPageControl5.Controls.Add(panel1);
            resources.ApplyResources(ultraTabPageControl5, "ultraTabPageControl5");
            ultraTabPageControl5.Name = "ultraTabPageControl5";
            // 
            // pnlGeneralSynchronizationStatusValue
            // 
            pnlGeneralSynchronizationStatusValue.Controls.Add(linkGeneralSynchronizationStatusValue);
            pnlGeneralSynchronizationStatusValue.Controls.Add(lblGeneralSynchronizationStatusValue);
            resources.ApplyResources(pnlGeneralSynchronizationStatusValue, "pnlGeneralSynchronizationStatusValue");
            pnlGeneralSynchronizationStatusValue.Name = "pnlGeneralSynchronizationStatusValue";
            // 
            // linkGeneralSynchronizationStatusValue
            // 
            linkGeneralSynchronizationStatusValue.ActiveLinkColor = SystemColors.ControlText;
            resources.ApplyResources(linkGeneralSynchronizationStatusValue, "linkGeneralSynchronizationStatusValue");
            linkGeneralSynchronizationStatusValue.LinkColor = SystemColors.ControlText;
            linkGeneralSynchronizationStatusValue.Name = "linkGeneralSynchronizationStatusValue";
            linkGeneralSynchronizationStatusValue.VisitedLinkColor = SystemColors.ControlText;
            linkGeneralSynchronizationStatusValue.LinkClicked += new LinkLabelLinkClickedEventHandler(linkGeneralSynchronizationStatusValue_LinkClicked);
            // 
            // lblGeneralSynchronizationStatusValue
            // 
            resources.ApplyResources(lblGeneralSynchronizationStatusValue, "lblGeneralSynchronizationStatusValue");
            lblGeneralSynchronizationStatusValue.Name = "lblGeneralSynchronizationStatusValue";
            // 
            // lblGeneralLastHandshakeValue
            // 
            resources.ApplyResources(lblGeneralLastHandshakeValue, "lblGeneralLastHandshakeValue");
            resources.ApplyResources(appearance14, "appearance14");
            resources.ApplyResources(appearance14.FontData, "appearance14.FontData");
            appearance14.ForceApplyResources = "|FontData";
            lblGeneralLastHandshakeValue.Appearance = appearance14;
            lblGeneralLastHandshakeValue.Name = "lblGeneralLastHandshakeValue";
            // 
            // lblGeneralServiceAccountValue
            // 
            resources.ApplyResources(lblGeneralServiceAccountValue, "lblGeneralServiceAccountValue");
            resources.ApplyResources(appearance15, "appearance15");
            resources.ApplyResources(appearance15.FontData, "appearance15.FontData");
            appearance15.ForceApplyResources = "|FontData";
            lblGeneralServiceAccountValue.Appearance = appearance15;
            lblGeneralServiceAccountValue.Name = "lblGeneralServiceAccountValue";
            // 
            // lblGeneralVersionValue
            // 
            resources.ApplyResources(lblGeneralVersionValue, "lblGeneralVersionValue");
            resources.ApplyResources(appearance16, "appearance16");
            resources.ApplyResources(appearance16.FontData, "appearance16.FontData");
            appearance16.ForceApplyResources = "|FontData";
            lblGeneralVersionValue.Appearance = appearance16;
            lblGeneralVersionValue.Name = "lblGeneralVersionValue";
            // 
            // lblGeneralSynchronizationStatus
            // 
            resources.ApplyResources(lblGeneralSynchronizationStatus, "lblGeneralSynchronizationStatus");
            resources.ApplyResources(appearance17, "appearance17");
            resources.ApplyResources(appearance17.FontData, "appearance17.FontData");
            appearance17.ForceApplyResources = "|FontData";
            lblGeneralSynchronizationStatus.Appearance = appearance17;
            lblGeneralSynchronizationStatus.Name = "lblGeneralSynchronizationStatus";
            // 
            // lblGeneralLastHandshake
            // 
            resources.ApplyResources(lblGeneralLastHandshake, "lblGeneralLastHandshake");
            resources.ApplyResources(appearance18, "appearance18");
            resources.ApplyResources(appearance18.FontData, "appearance18.FontData");
            appearance18.ForceApplyResources = "|FontData";
            lblGeneralLastHandshake.Appearance = appearance18;
            lblGeneralLastHandshake.Name = "lblGeneralLastHandshake";
            // 
            // lblGeneralServiceAccount
            // 
            resources.ApplyResources(lblGeneralServiceAccount, "lblGeneralServiceAccount");
            resources.ApplyResources(appearance19, "appearance19");
            resources.ApplyResources(appearance19.FontData, "appearance19.FontData");
            appearance19.ForceApplyResources = "|FontData";
            lblGeneralServiceAccount.Appearance = appearance19;
            lblGeneralServiceAccount.Name = "lblGeneralServiceAccount";
            // 
            // lblGeneralVersion
            // 
            resources.ApplyResources(lblGeneralVersion, "lblGeneralVersion");
            resources.ApplyResources(appearance22, "appearance22");
            resources.ApplyResources(appearance22.FontData, "appearance22.FontData");
            appearance22.ForceApplyResources = "|FontData";
            lblGeneralVersion.Appearance = appearance22;
            lblGeneralVersion.Name = "lblGeneralVersion";
            // 
            // gbGeneralURLs
            // 
            resources.ApplyResources(gbGeneralURLs, "gbGeneralURLs");
            gbGeneralURLs.Controls.Add(lblGeneralIntServerAddr);
            gbGeneralURLs.Controls.Add(txtGeneralIntServerAddr);
            gbGeneralURLs.Controls.Add(gridGeneralAddress);
            gbGeneralURLs.Controls.Add(btnGeneralAdd);
            gbGeneralURLs.Controls.Add(btnGeneralRemove);
            gbGeneralURLs.Name = "gbGeneralURLs";
            // 
            // lblGeneralIntServerAddr
            // 
            resources.ApplyResources(appearance3, "appearance3");
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            appearance3.ForceApplyResources = "|FontData";
            lblGeneralIntServerAddr.Appearance = appearance3;
            resources.ApplyResources(lblGeneralIntServerAddr, "lblGeneralIntServerAddr");
            lblGeneralIntServerAddr.Name = "lblGeneralIntServerAddr";
            // 
            // txtGeneralIntServerAddr
            // 
            txtGeneralIntServerAddr.AcceptsReturn = true;
            resources.ApplyResources(txtGeneralIntServerAddr, "txtGeneralIntServerAddr");
            appearance4.TextTrimming = TextTrimming.None;
            resources.ApplyResources(appearance4, "appearance4");
            resources.ApplyResources(appearance4.FontData, "appearance4.FontData");
            appearance4.ForceApplyResources = "|FontData";
            txtGeneralIntServerAddr.Appearance = appearance4;
            txtGeneralIntServerAddr.Name = "txtGeneralIntServerAddr";
            txtGeneralIntServerAddr.ReadOnly = true;
            txtGeneralIntServerAddr.TabStop = false;
            // 
            // gridGeneralAddress
            // 
            resources.ApplyResources(gridGeneralAddress, "gridGeneralAddress");
            gridGeneralAddress.DataMember = null;
            gridGeneralAddress.DataSource = dsGeneralAddresses;
            gridGeneralAddress.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Width = 342;
            ultraGridColumn2.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Width = 127;
            ultraGridBand1.Columns.AddRange(new object[] { ultraGridColumn1, ultraGridColumn2 });
            gridGeneralAddress.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            gridGeneralAddress.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
            gridGeneralAddress.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
            gridGeneralAddress.DisplayLayout.GroupByBox.BorderStyle = UIElementBorderStyle.Solid;
            gridGeneralAddress.DisplayLayout.GroupByBox.Hidden = true;
            gridGeneralAddress.DisplayLayout.MaxColScrollRegions = 1;
            gridGeneralAddress.DisplayLayout.MaxRowScrollRegions = 1;
            gridGeneralAddress.DisplayLayout.Override.AllowColMoving = AllowColMoving.NotAllowed;
            gridGeneralAddress.DisplayLayout.Override.AllowColSwapping = AllowColSwapping.NotAllowed;
            gridGeneralAddress.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            gridGeneralAddress.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            gridGeneralAddress.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            gridGeneralAddress.DisplayLayout.Override.CellPadding = 0;
            gridGeneralAddress.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            gridGeneralAddress.DisplayLayout.Override.RowSizing = RowSizing.Fixed;
            gridGeneralAddress.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            gridGeneralAddress.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            gridGeneralAddress.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
            gridGeneralAddress.Name = "gridGeneralAddress";
            gridGeneralAddress.TabStop = false;
            gridGeneralAddress.InitializeLayout += new InitializeLayoutEventHandler(gridGeneralAddress_InitializeLayout);
            gridGeneralAddress.AfterRowsDeleted += new EventHandler(gridGeneralAddress_AfterRowsDeleted);
            // 
            // dsGeneralAddresses
            // 
            ultraDataColumn2.DataType = typeof(bool);
            ultraDataColumn2.DefaultValue = false;
            dsGeneralAddresses.Band.Columns.AddRange(new object[] { ultraDataColumn1, ultraDataColumn2 });
            // 
            // btnGeneralAdd
            // 
            resources.ApplyResources(btnGeneralAdd, "btnGeneralAdd");
            btnGeneralAdd.Name = "btnGeneralAdd";
            btnGeneralAdd.Click += new EventHandler(btnGeneralAdd_Click);
            // 
            // btnGeneralRemove
            // 
            resources.ApplyResources(btnGeneralRemove, "btnGeneralRemove");
            btnGeneralRemove.Name = "btnGeneralRemove";
            btnGeneralRemove.Click += new EventHandler(btnGeneralRemove_Click);
            // 
            // txtGeneralName
            // 
            txtGeneralName.AcceptsReturn = true;
            resources.ApplyResources(txtGeneralName, "txtGeneralName");
            appearance8.TextTrimming = TextTrimming.None;
            resources.ApplyResources(appearance8, "appearance8");
            resources.ApplyResources(appearance8.FontData, "appearance8.FontData");
            appearance8.ForceApplyResources = "|FontData";
            txtGeneralName.Appearance = appearance8;
            txtGeneralName.Name = "txtGeneralName";
            txtGeneralName.ValueChanged += new EventHandler(txtGeneralName_ValueChanged);
            // 
            // lblGeneralName
            // 
            resources.ApplyResources(appearance1, "appearance1");
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            appearance1.ForceApplyResources = "|FontData";
            lblGeneralName.Appearance = appearance1;
            resources.ApplyResources(lblGeneralName, "lblGeneralName");
            lblGeneralName.Name = "lblGeneralName";
            // 
            // txtGeneralDescription
            // 
            txtGeneralDescription.AcceptsReturn = true;
            resources.ApplyResources(txtGeneralDescription, "txtGeneralDescription");
            appearance2.TextTrimming = TextTrimming.None;
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "|FontData";
            txtGeneralDescription.Appearance = appearance2;
            txtGeneralDescription.Name = "txtGeneralDescription";
            // 
            // lblGeneralDescription
            // 
            resources.ApplyResources(appearance13, "appearance13");
            resources.ApplyResources(appearance13.FontData, "appearance13.FontData");
            appearance13.ForceApplyResources = "|FontData";
            lblGeneralDescription.Appearance = appearance13;
            resources.ApplyResources(lblGeneralDescription, "lblGeneralDescription");
            lblGeneralDescription.Name = "lblGeneralDescription";
            // 
            // panel1
            // 
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(cmdHelp);
            panel1.Controls.Add(btnOK);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            // 
            // cmdHelp
            // 
            resources.ApplyResources(cmdHelp, "cmdHelp");
            cmdHelp.Name = "cmdHelp";
            cmdHelp.Click += new EventHandler(cmdHelp_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Name = "btnOK";
            btnOK.Click += new EventHandler(OnOK);
            // 
            // ultraTabPageControl1
            // 
            ultraTabPageControl1.Controls.Add(pnlMasterSynchronizationStatusValue);
            ultraTabPageControl1.Controls.Add(lblMasterSynchronizationStatus);
            ultraTabPageControl1.Controls.Add(lblMasterLastHandshakeValue);
            ultraTabPageControl1.Controls.Add(lblMasterLastHandshake);
            ultraTabPageControl1.Controls.Add(lblMasterServiceAccountValue);
            ultraTabPageControl1.Controls.Add(lblMasterServiceAccount);
            ultraTabPageControl1.Controls.Add(lblMasterVersionValue);
            ultraTabPageControl1.Controls.Add(lblMasterVersion);
            ultraTabPageControl1.Controls.Add(gbMasterSiteURLs);
            ultraTabPageControl1.Controls.Add(txtMasterSiteName);
            ultraTabPageControl1.Controls.Add(lblMasterSiteName);
            ultraTabPageControl1.Controls.Add(txtMasterSiteDescription);
            ultraTabPageControl1.Controls.Add(lblMasterSiteDescription);
            resources.ApplyResources(ultraTabPageControl1, "ultraTabPageControl1");
            ultraTabPageControl1.Name = "ultraTabPageControl1";
            // 
            // pnlMasterSynchronizationStatusValue
            // 
            pnlMasterSynchronizationStatusValue.Controls.Add(linkMasterSynchronizationStatusValue);
            pnlMasterSynchronizationStatusValue.Controls.Add(lblMasterSynchronizationStatusValue);
            resources.ApplyResources(pnlMasterSynchronizationStatusValue, "pnlMasterSynchronizationStatusValue");
            pnlMasterSynchronizationStatusValue.Name = "pnlMasterSynchronizationStatusValue";
            // 
            // linkMasterSynchronizationStatusValue
            // 
            linkMasterSynchronizationStatusValue.ActiveLinkColor = SystemColors.ControlText;
            resources.ApplyResources(linkMasterSynchronizationStatusValue, "linkMasterSynchronizationStatusValue");
            linkMasterSynchronizationStatusValue.LinkColor = SystemColors.ControlText;
            linkMasterSynchronizationStatusValue.Name = "linkMasterSynchronizationStatusValue";
            linkMasterSynchronizationStatusValue.VisitedLinkColor = SystemColors.ControlText;
            linkMasterSynchronizationStatusValue.LinkClicked += new LinkLabelLinkClickedEventHandler(linkMasterSynchronizationStatusValue_LinkClicked);
            // 
            // lblMasterSynchronizationStatusValue
            // 
            resources.ApplyResources(lblMasterSynchronizationStatusValue, "lblMasterSynchronizationStatusValue");
            lblMasterSynchronizationStatusValue.Name = "lblMasterSynchronizationStatusValue";
            // 
            // lblMasterSynchronizationStatus
            // 
            resources.ApplyResources(lblMasterSynchronizationStatus, "lblMasterSynchronizationStatus");
            resources.ApplyResources(appearance5, "appearance5");
            resources.ApplyResources(appearance5.FontData, "appearance5.FontData");
            appearance5.ForceApplyResources = "|FontData";
            lblMasterSynchronizationStatus.Appearance = appearance5;
            lblMasterSynchronizationStatus.Name = "lblMasterSynchronizationStatus";
            // 
            // lblMasterLastHandshakeValue
            // 
            resources.ApplyResources(lblMasterLastHandshakeValue, "lblMasterLastHandshakeValue");
            resources.ApplyResources(appearance24, "appearance24");
            resources.ApplyResources(appearance24.FontData, "appearance24.FontData");
            appearance24.ForceApplyResources = "|FontData";
            lblMasterLastHandshakeValue.Appearance = appearance24;
            lblMasterLastHandshakeValue.Name = "lblMasterLastHandshakeValue";
            // 
            // lblMasterLastHandshake
            // 
            resources.ApplyResources(lblMasterLastHandshake, "lblMasterLastHandshake");
            resources.ApplyResources(appearance6, "appearance6");
            resources.ApplyResources(appearance6.FontData, "appearance6.FontData");
            appearance6.ForceApplyResources = "|FontData";
            lblMasterLastHandshake.Appearance = appearance6;
            lblMasterLastHandshake.Name = "lblMasterLastHandshake";
            // 
            // lblMasterServiceAccountValue
            // 
            resources.ApplyResources(lblMasterServiceAccountValue, "lblMasterServiceAccountValue");
            resources.ApplyResources(appearance11, "appearance11");
            resources.ApplyResources(appearance11.FontData, "appearance11.FontData");
            appearance11.ForceApplyResources = "|FontData";
            lblMasterServiceAccountValue.Appearance = appearance11;
            lblMasterServiceAccountValue.Name = "lblMasterServiceAccountValue";
            // 
            // lblMasterServiceAccount
            // 
            resources.ApplyResources(lblMasterServiceAccount, "lblMasterServiceAccount");
            resources.ApplyResources(appearance7, "appearance7");
            resources.ApplyResources(appearance7.FontData, "appearance7.FontData");
            appearance7.ForceApplyResources = "|FontData";
            lblMasterServiceAccount.Appearance = appearance7;
            lblMasterServiceAccount.Name = "lblMasterServiceAccount";
            // 
            // lblMasterVersionValue
            // 
            resources.ApplyResources(lblMasterVersionValue, "lblMasterVersionValue");
            resources.ApplyResources(appearance10, "appearance10");
            resources.ApplyResources(appearance10.FontData, "appearance10.FontData");
            appearance10.ForceApplyResources = "|FontData";
            lblMasterVersionValue.Appearance = appearance10;
            lblMasterVersionValue.Name = "lblMasterVersionValue";
            // 
            // lblMasterVersion
            // 
            resources.ApplyResources(lblMasterVersion, "lblMasterVersion");
            resources.ApplyResources(appearance9, "appearance9");
            resources.ApplyResources(appearance9.FontData, "appearance9.FontData");
            appearance9.ForceApplyResources = "|FontData";
            lblMasterVersion.Appearance = appearance9;
            lblMasterVersion.Name = "lblMasterVersion";
            // 
            // gbMasterSiteURLs
            // 
            resources.ApplyResources(gbMasterSiteURLs, "gbMasterSiteURLs");
            gbMasterSiteURLs.Controls.Add(txtMasterIntServerAddr);
            gbMasterSiteURLs.Controls.Add(lblMasterIntServerAddr);
            gbMasterSiteURLs.Controls.Add(gridMasterSiteAddress);
            gbMasterSiteURLs.Name = "gbMasterSiteURLs";
            // 
            // txtMasterIntServerAddr
            // 
            txtMasterIntServerAddr.AcceptsReturn = true;
            resources.ApplyResources(txtMasterIntServerAddr, "txtMasterIntServerAddr");
            appearance23.TextTrimming = TextTrimming.None;
            resources.ApplyResources(appearance23, "appearance23");
            resources.ApplyResources(appearance23.FontData, "appearance23.FontData");
            appearance23.ForceApplyResources = "|FontData";
            txtMasterIntServerAddr.Appearance = appearance23;
            txtMasterIntServerAddr.Name = "txtMasterIntServerAddr";
            txtMasterIntServerAddr.ReadOnly = true;
            txtMasterIntServerAddr.TabStop = false;
            // 
            // lblMasterIntServerAddr
            // 
            resources.ApplyResources(lblMasterIntServerAddr, "lblMasterIntServerAddr");
            resources.ApplyResources(appearance21, "appearance21");
            resources.ApplyResources(appearance21.FontData, "appearance21.FontData");
            appearance21.ForceApplyResources = "|FontData";
            lblMasterIntServerAddr.Appearance = appearance21;
            lblMasterIntServerAddr.Name = "lblMasterIntServerAddr";
            // 
            // gridMasterSiteAddress
            // 
            resources.ApplyResources(gridMasterSiteAddress, "gridMasterSiteAddress");
            gridMasterSiteAddress.DataMember = null;
            gridMasterSiteAddress.DataSource = dsMasterSiteAddresses;
            gridMasterSiteAddress.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            ultraGridColumn3.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn3.Header.VisiblePosition = 0;
            ultraGridColumn3.Width = 342;
            ultraGridColumn4.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn4.Header.VisiblePosition = 1;
            ultraGridColumn4.Width = 127;
            ultraGridBand2.Columns.AddRange(new object[] { ultraGridColumn3, ultraGridColumn4 });
            gridMasterSiteAddress.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            gridMasterSiteAddress.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
            gridMasterSiteAddress.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
            gridMasterSiteAddress.DisplayLayout.GroupByBox.BorderStyle = UIElementBorderStyle.Solid;
            gridMasterSiteAddress.DisplayLayout.GroupByBox.Hidden = true;
            gridMasterSiteAddress.DisplayLayout.MaxColScrollRegions = 1;
            gridMasterSiteAddress.DisplayLayout.MaxRowScrollRegions = 1;
            gridMasterSiteAddress.DisplayLayout.Override.AllowColMoving = AllowColMoving.NotAllowed;
            gridMasterSiteAddress.DisplayLayout.Override.AllowColSizing = AllowColSizing.None;
            gridMasterSiteAddress.DisplayLayout.Override.AllowColSwapping = AllowColSwapping.NotAllowed;
            gridMasterSiteAddress.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Dotted;
            gridMasterSiteAddress.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.Dotted;
            gridMasterSiteAddress.DisplayLayout.Override.CellClickAction = CellClickAction.EditAndSelectText;
            gridMasterSiteAddress.DisplayLayout.Override.CellPadding = 0;
            gridMasterSiteAddress.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            gridMasterSiteAddress.DisplayLayout.Override.RowSizing = RowSizing.Fixed;
            gridMasterSiteAddress.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            gridMasterSiteAddress.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            gridMasterSiteAddress.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
            gridMasterSiteAddress.Name = "gridMasterSiteAddress";
            gridMasterSiteAddress.TabStop = false;
            gridMasterSiteAddress.InitializeLayout += new InitializeLayoutEventHandler(gridMasterSiteAddress_InitializeLayout);
            // 
            // dsMasterSiteAddresses
            // 
            ultraDataColumn4.DataType = typeof(bool);
            ultraDataColumn4.DefaultValue = false;
            dsMasterSiteAddresses.Band.Columns.AddRange(new object[] { ultraDataColumn3, ultraDataColumn4 });
            // 
            // txtMasterSiteName
            // 
            txtMasterSiteName.AcceptsReturn = true;
            resources.ApplyResources(txtMasterSiteName, "txtMasterSiteName");
            appearance37.TextTrimming = TextTrimming.None;
            resources.ApplyResources(appearance37, "appearance37");
            resources.ApplyResources(appearance37.FontData, "appearance37.FontData");
            appearance37.ForceApplyResources = "|FontData";
            txtMasterSiteName.Appearance = appearance37;
            txtMasterSiteName.Name = "txtMasterSiteName";
            txtMasterSiteName.ReadOnly = true;
            txtMasterSiteName.TabStop = false;
            // 
            // lblMasterSiteName
            // 
            resources.ApplyResources(appearance38, "appearance38");
            resources.ApplyResources(appearance38.FontData, "appearance38.FontData");
            appearance38.ForceApplyResources = "|FontData";
            lblMasterSiteName.Appearance = appearance38;
            resources.ApplyResources(lblMasterSiteName, "lblMasterSiteName");
            lblMasterSiteName.Name = "lblMasterSiteName";
            // 
            // txtMasterSiteDescription
            // 
            txtMasterSiteDescription.AcceptsReturn = true;
            resources.ApplyResources(txtMasterSiteDescription, "txtMasterSiteDescription");
            appearance39.TextTrimming = TextTrimming.None;
            resources.ApplyResources(appearance39, "appearance39");
            resources.ApplyResources(appearance39.FontData, "appearance39.FontData");
            appearance39.ForceApplyResources = "|FontData";
            txtMasterSiteDescription.Appearance = appearance39;
            txtMasterSiteDescription.Name = "txtMasterSiteDescription";
            txtMasterSiteDescription.ReadOnly = true;
            txtMasterSiteDescription.TabStop = false;
            // 
            // lblMasterSiteDescription
            // 
            resources.ApplyResources(appearance40, "appearance40");
            resources.ApplyResources(appearance40.FontData, "appearance40.FontData");
            appearance40.ForceApplyResources = "|FontData";
            lblMasterSiteDescription.Appearance = appearance40;
            resources.ApplyResources(lblMasterSiteDescription, "lblMasterSiteDescription");
            lblMasterSiteDescription.Name = "lblMasterSiteDescription";
            // 
            // ultraTabPageControl2
            // 
            resources.ApplyResources(ultraTabPageControl2, "ultraTabPageControl2");
            ultraTabPageControl2.Name = "ultraTabPageControl2";
            // 
            // ultraTabSharedControlsPage1
            // 
            resources.ApplyResources(ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // TabControl
            // 
            TabControl.BackColorInternal = Color.Transparent;
            TabControl.Controls.Add(ultraTabSharedControlsPage1);
            TabControl.Controls.Add(ultraTabPageControl5);
            TabControl.Controls.Add(ultraTabPageControl1);
            resources.ApplyResources(TabControl, "TabControl");
            TabControl.Name = "TabControl";
            TabControl.SharedControls.AddRange(new Control[] { panel1 });
            TabControl.SharedControlsPage = ultraTabSharedControlsPage1;
            ultraTab1.Key = "General";
            ultraTab1.TabPage = ultraTabPageControl5;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab1.ForceApplyResources = "";
            ultraTab2.Key = "MasterSite";
            ultraTab2.TabPage = ultraTabPageControl1;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab2.Visible = false;
            ultraTab2.ForceApplyResources = "";
            TabControl.Tabs.AddRange(new UltraTab[] { ultraTab1, ultraTab2 });
            TabControl.TabStop = false;
            // 
            // DialogSiteProperties
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(TabControl);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogSiteProperties";
            ShowIcon = false;
            ShowInTaskbar = false;
            ultraTabPageControl5.ResumeLayout(false);
            ultraTabPageControl5.PerformLayout();
            pnlGeneralSynchronizationStatusValue.ResumeLayout(false);
            ((ISupportInitialize)gbGeneralURLs).EndInit();
            gbGeneralURLs.ResumeLayout(false);
            gbGeneralURLs.PerformLayout();
            ((ISupportInitialize)txtGeneralIntServerAddr).EndInit();
            ((ISupportInitialize)gridGeneralAddress).EndInit();
            ((ISupportInitialize)dsGeneralAddresses).EndInit();
            ((ISupportInitialize)txtGeneralName).EndInit();
            ((ISupportInitialize)txtGeneralDescription).EndInit();
            panel1.ResumeLayout(false);
            ultraTabPageControl1.ResumeLayout(false);
            ultraTabPageControl1.PerformLayout();
            pnlMasterSynchronizationStatusValue.ResumeLayout(false);
            ((ISupportInitialize)gbMasterSiteURLs).EndInit();
            gbMasterSiteURLs.ResumeLayout(false);
            gbMasterSiteURLs.PerformLayout();
            ((ISupportInitialize)txtMasterIntServerAddr).EndInit();
            ((ISupportInitialize)gridMasterSiteAddress).EndInit();
            ((ISupportInitialize)dsMasterSiteAddresses).EndInit();
            ((ISupportInitialize)txtMasterSiteName).EndInit();
            ((ISupportInitialize)txtMasterSiteDescription).EndInit();
            ((ISupportInitialize)TabControl).EndInit();
            TabControl.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
