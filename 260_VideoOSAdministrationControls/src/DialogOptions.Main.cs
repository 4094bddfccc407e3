/*
 * Builds the options dialog's pages from the server's system settings and writes them back when OK
 * is pressed. OnLoad reads each setting through SettingText, SettingAsBool or SettingAsInt32 into
 * the controls, and OnOK writes them back through SetSetting into the same cached SystemSettings
 * before one SaveChanges call; setting DialogResult to None keeps the dialog open on any refusal.
 * The external identity provider and audio message pages work differently: each add, edit or
 * remove is sent to the management server at once, and the page is then reloaded from the server.
 * Evidence lock options live as objects in the option list items' Tags and are edited in place,
 * while log settings live in a Hashtable keyed by the log tree nodes' string Tags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls.LocalExtensions;
using VideoOS.Common.Controls;
using Infragistics.Win.UltraWinTree;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.AviConfig;
using VideoOS.Common.Integration.Configuration;
using VideoOS.LogServer.Communication.LogConfiguration;
using VideoOS.LogServer.Communication.LogConfigurationServiceReference;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// The state of the options dialog: the system settings it edits, the codecs of the AVI page,
    /// the settings of each server log and the evidence lock options.
    /// </summary>
    public partial class DialogOptions
    {
        /// <summary>
        /// The longest audit log retention that the dialog accepts without asking.
        /// </summary>
        private const int MaxAuditLogRetentionDays = 365;

        /// <summary>
        /// The server logs whose settings the log tab shows, as their tree nodes name them.
        /// </summary>
        private readonly string[] _logNames = { "System", "Audit", "Rule" };

        /// <summary>
        /// Maps a log tree node's string Tag to that log's LogSettings; a key that is absent reads
        /// as null through the indexer, which the log handlers treat as "no log selected".
        /// </summary>
        private readonly Hashtable _logSettings = new Hashtable();
        /// <summary>
        /// Set by OnLoad; the setting helpers below dereference it, so they may run only after
        /// OnLoad, and OnOK refuses to save while it is null.
        /// </summary>
        private SystemSettings _settings;
        private AviCodec64 _codec;
        private List<AviCodec64> _codecList = new List<AviCodec64>();
        /// <summary>
        /// Together with _getCompressorsThread, keeps the codec search from starting more than
        /// once: the tab handler starts a thread only while this is false and no thread has been
        /// created yet.
        /// </summary>
        private bool _compressorsLoaded;
        private Thread _getCompressorsThread;
        private ILogConfigurationHandler _logServerConfigurationHandler;
        private LogRetentions _originalLogRetentions;
        private bool _originalDisableLegacySecurity;
        /// <summary>
        /// Index of the option last selected in listViewOptions. It is kept when the selection is
        /// cleared, so UpdateOption and textBoxOptionName_Leave still act on that option after
        /// focus has left the list; both check it against Items.Count before use. Its default of 0
        /// means the first option.
        /// </summary>
        private int _listViewOptionsSelectedItemIndex;

        public DialogOptions()
        {
            InitializeComponent();
            // The combo holds boxed LogLevel values in this order, so treeLogs_AfterSelect can
            // select a log's level directly and cmbLogLevel_SelectedIndexChanged can cast the
            // selected item back to LogLevel.
            foreach (LogLevel level in new[] { LogLevel.Info, LogLevel.Warning, LogLevel.Error })
                cmbLogLevel.Items.Add(level);
        }

        /// <summary>
        /// Shows the system settings: the management client's, the mail server's, the local IP
        /// ranges, the bookmarks', the evidence lock options and the server logs'.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            // The SystemSetting objects read from here are the same ones that SetSetting changes
            // in OnOK, so nothing reaches the server until SaveChanges is called there.
            _settings = StaticApp.App.ServerConfigurationManager.ConfigurationManager.SystemSettings;

            // A setting that is missing or does not parse shows as an unchecked box or as 0,
            // because the helpers fall back to false and 0.
            cbMotionDetection.Checked = SettingAsBool(SettingList.AdministratorMotionDetection);
            cbGenerateSmartSearchData.Checked = SettingAsBool(SettingList.AdministratorGenerateSearchData);
            chkEnableLiveMulticast.Checked = SettingAsBool(SettingList.AdministratorLiveMulticast);
            cmbMaxPreviews.Value = SettingAsInt32(SettingList.AdministratorPreviewMaxCount);
            cmbDeviceTimeout.Value = SettingAsInt32(SettingList.DeviceErrorTimeoutSec);

            txtSMTPServer.Text = SettingText(SettingList.SMTPServer);
            txtSMTPSender.Text = SettingText(SettingList.SMTPSender);
            chkSMTPLogon.Checked = SettingAsBool(SettingList.SMTPLogon);
            txtSMTPUsername.Text = SettingText(SettingList.SMTPUsername);
            txtSMTPPassword.Text = SettingText(SettingList.SMTPPassword);
            // Called directly because assigning Checked raises CheckedChanged only when the value
            // changes; this call makes the logon fields' enabled state follow the loaded value in
            // every case.
            chkSMTPLogon_CheckedChanged(this, EventArgs.Empty);

            // The ranges are stored as XML. A missing or empty setting leaves the grid empty
            // rather than being parsed.
            string ranges = SettingText(SettingList.LocalIPRanges);
            if (!string.IsNullOrEmpty(ranges))
            {
                // Each range becomes a row of two strings, start in column 0 and end in column 1,
                // which is the order OnOK parses them back in.
                foreach (LocalIPRangeXmlFormatter.IPRange range in LocalIPRangeXmlFormatter.FromXml(ranges).IPRanges.Values)
                    dsIPRange.Rows.Add(new object[] { range.RangeFrom.ToString(), range.RangeTo.ToString() });
            }

            txtBookmarkIDPrefix.Text = SettingText(SettingList.BookmarkIdPrefix);
            txtBookmarkPreTime.Value = SettingAsInt32(SettingList.BookmarkPreTime);
            txtBookmarkPostTime.Value = SettingAsInt32(SettingList.BookmarkPostTime);

            comboBoxTimeType.Items.AddRange(new object[]
            {
                new EvidenceLockComboBoxItem(OptionType.Days, Administration.Controls.Properties.Forms.EvidenceLock_CbTimeDays),
                new EvidenceLockComboBoxItem(OptionType.Weeks, Administration.Controls.Properties.Forms.EvidenceLock_CbTimeWeeks),
                new EvidenceLockComboBoxItem(OptionType.Month, Administration.Controls.Properties.Forms.EvidenceLock_CbTimeMonth),
                new EvidenceLockComboBoxItem(OptionType.Years, Administration.Controls.Properties.Forms.EvidenceLock_CbTimeYears),
                new EvidenceLockComboBoxItem(OptionType.Indefinite, Administration.Controls.Properties.Forms.EvidenceLock_TimeIndefinite),
                new EvidenceLockComboBoxItem(OptionType.UserDefined, Administration.Controls.Properties.Forms.EvidenceLock_TimeUserDefined)
            });
            // Starts the time type combo on its first item, the Days entry.
            comboBoxTimeType.SelectedIndex = 0;
            // Each deserialized option becomes a list item whose Tag is the option object itself,
            // so later edits change that object in place.
            string retentionOptions = SettingText(SettingList.RetentionOptions);
            if (!string.IsNullOrEmpty(retentionOptions))
            {
                foreach (RetentionTimeOption option in RetentionOptionsXmlManager.Deserialize(retentionOptions).RetentionOptions)
                    AddOptionToList(option);
            }
            // Selecting the first option raises listViewOptions_SelectedIndexChanged, which fills
            // the name box and the retention time list for it.
            if (listViewOptions.Items.Count > 0)
                listViewOptions.Items[0].Selected = true;

            LoadExternalIdps();

            LoadAudioMessages();

            LoadLogSettings();
            // Log nodes sit one level below the root nodes, so the first log is the first child of
            // the first root; both counts are checked because either level may be empty.
            if (treeLogs.Nodes.Count > 0 && treeLogs.Nodes[0].Nodes.Count > 0)
                treeLogs.Nodes[0].Nodes[0].Selected = true;
        }

        /// <summary>
        /// Stores what the tabs show in the system settings and saves them; the dialog stays open
        /// when a log retention is refused or the management server does not take the changes.
        /// </summary>
        private void OnOK(object sender, EventArgs e)
        {
            // The log tab is validated before any setting is written, so a refused retention
            // leaves every setting untouched.
            if (_settings == null || !ValidateLogServerTab())
            {
                DialogResult = DialogResult.None;
                return;
            }

            // Booleans are written as bool.ToString gives them ("True" or "False"), which
            // SettingAsBool reads back.
            SetSetting(SettingList.AdministratorMotionDetection, cbMotionDetection.Checked.ToString());
            SetSetting(SettingList.AdministratorGenerateSearchData, cbGenerateSmartSearchData.Checked.ToString());
            SetSetting(SettingList.AdministratorLiveMulticast, chkEnableLiveMulticast.Checked.ToString());
            // Written with the invariant culture so that SettingAsInt32, which parses invariantly,
            // reads the same number back whatever the user's locale.
            SetSetting(SettingList.AdministratorPreviewMaxCount, Convert.ToString(cmbMaxPreviews.Value, CultureInfo.InvariantCulture));
            SetSetting(SettingList.DeviceErrorTimeoutSec, Convert.ToString(cmbDeviceTimeout.Value, CultureInfo.InvariantCulture));

            SetSetting(SettingList.SMTPServer, txtSMTPServer.Text.Trim());
            SetSetting(SettingList.SMTPSender, txtSMTPSender.Text.Trim());
            SetSetting(SettingList.SMTPLogon, chkSMTPLogon.Checked.ToString());
            // The user name and password are stored as typed, unlike the trimmed server and
            // sender, so leading or trailing spaces in them are kept.
            SetSetting(SettingList.SMTPUsername, txtSMTPUsername.Text);
            SetSetting(SettingList.SMTPPassword, txtSMTPPassword.Text);

            LocalIPRangeXmlFormatter ranges = new LocalIPRangeXmlFormatter();
            foreach (Infragistics.Win.UltraWinDataSource.UltraDataRow row in dsIPRange.Rows)
            {
                // Every row must hold two parsable addresses. The first row that does not stops
                // OK, becomes the grid's active row and keeps the dialog open; settings already
                // set above keep their new values in _settings, but SaveChanges is not reached.
                IPAddress from, to;
                // A cell that is not a string reads as null through "as", and IPAddress.TryParse
                // returns false for null, so a row left empty also blocks OK.
                if (!IPAddress.TryParse(row.GetCellValue(0) as string, out from) || !IPAddress.TryParse(row.GetCellValue(1) as string, out to))
                {
                    Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, Administration.Controls.Properties.Forms.InvalidIPAddressRange, this);
                    gridIPRange.ActiveRow = gridIPRange.Rows[row.Index];
                    DialogResult = DialogResult.None;
                    return;
                }
                ranges.AddRange(from, to);
            }
            // With no rows, the XML of an empty range list is still written, which clears any
            // stored ranges.
            SetSetting(SettingList.LocalIPRanges, ranges.ToXml());

            SetSetting(SettingList.BookmarkIdPrefix, txtBookmarkIDPrefix.Text);
            SetSetting(SettingList.BookmarkPreTime, Convert.ToString(txtBookmarkPreTime.Value, CultureInfo.InvariantCulture));
            SetSetting(SettingList.BookmarkPostTime, Convert.ToString(txtBookmarkPostTime.Value, CultureInfo.InvariantCulture));

            string retentionOptions = SerializeRetentionOptions();
            // A null result leaves the stored retention options unchanged.
            if (retentionOptions != null)
                SetSetting(SettingList.RetentionOptions, retentionOptions);

            SaveLogSettings();

            // If the management server does not take the changes, the dialog stays open so the
            // user can retry or cancel.
            if (!StaticApp.App.ServerConfigurationManager.SaveChanges(true))
                DialogResult = DialogResult.None;
        }

        /// <summary>
        /// Returns null when the server does not hold the setting; a TextBox given null shows an
        /// empty box.
        /// </summary>
        private string SettingText(SettingList setting)
        {
            SystemSetting systemSetting;
            return _settings.TryGetSetting(setting, out systemSetting) ? systemSetting.Value : null;
        }

        /// <summary>
        /// Only text that bool.TryParse accepts as true gives true: "True" or "true" give true,
        /// while "yes", "1" or null give false.
        /// </summary>
        private bool SettingAsBool(SettingList setting)
        {
            bool value;
            return bool.TryParse(SettingText(setting), out value) && value;
        }

        /// <summary>
        /// Parses with NumberStyles.Integer in the invariant culture: "30" gives 30, while "1,000",
        /// "abc" or a missing setting give 0.
        /// </summary>
        private int SettingAsInt32(SettingList setting)
        {
            int value;
            return int.TryParse(SettingText(setting), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>A setting that the server does not hold is left out.</summary>
        private void SetSetting(SettingList setting, string value)
        {
            SystemSetting systemSetting;
            // Assigns only when the text differs by ordinal comparison, so settings that did not
            // change are not touched. A stored null shown as an empty box counts as changed,
            // though, because null and "" differ here.
            if (_settings.TryGetSetting(setting, out systemSetting) && systemSetting.Value != value)
                systemSetting.Value = value;
        }

        /// <summary>The user name and password are asked for only when the mail server wants a logon.</summary>
        private void chkSMTPLogon_CheckedChanged(object sender, EventArgs e)
        {
            // One chained assignment gives both labels and both boxes the checkbox's state.
            lblSmtpUsername.Enabled = txtSMTPUsername.Enabled = lblSmtpPassword.Enabled = txtSMTPPassword.Enabled = chkSMTPLogon.Checked;
        }

        #region Local IP ranges

        private void gridIPRange_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Column 0 is the range start and column 1 its end, matching the order OnLoad fills
            // and OnOK reads.
            e.Layout.Bands[0].Columns[0].Header.Caption = Administration.Controls.Properties.Forms.DialogOptionsRangeStartHeaderCaption;
            e.Layout.Bands[0].Columns[1].Header.Caption = Administration.Controls.Properties.Forms.DialogOptionsRangeEndHeaderCaption;
        }

        /// <summary>A new, empty range is added and its start is edited.</summary>
        private void OnIPRangeAdd(object sender, EventArgs e)
        {
            // A new row is added to the data source, and the matching grid row, which is the last
            // one, is made active.
            dsIPRange.Rows.Add();
            gridIPRange.ActiveRow = gridIPRange.Rows[gridIPRange.Rows.Count - 1];
            gridIPRange.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.EnterEditMode);
        }

        private void OnIPRangeRemove(object sender, EventArgs e)
        {
            if (gridIPRange.ActiveRow == null)
                return;
            // Any cell being edited leaves edit mode first, so a pending edit is ended before its
            // row goes. The active grid row's index is used to remove the data source row.
            gridIPRange.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);
            dsIPRange.Rows.RemoveAt(gridIPRange.ActiveRow.Index);
        }

        #endregion

        #region Tabs, help and privacy

        /// <summary>The codecs of the AVI tab are read from the server when the tab is first shown.</summary>
        private void ultraTabControl1_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            // Only the tab keyed "AVIGeneration" starts the search. As a background thread it does
            // not keep the process alive after the dialog and application close.
            if (e.Tab != null && e.Tab.Key == "AVIGeneration" && !_compressorsLoaded && _getCompressorsThread == null)
            {
                _getCompressorsThread = new Thread(GetCompressorsThreadFunction) { IsBackground = true };
                _getCompressorsThread.Start();
            }
        }

        /// <summary>The help topic is read from the active tab when help is asked for.</summary>
        private void TabControl_ActiveTabChanged(object sender, Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventArgs e)
        {
        }

        /// <summary>Smart search data is generated from motion detection only.</summary>
        private void cbMotionDetection_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking motion detection only disables the smart search box; its checked state is
            // kept and still written by OnOK.
            cbGenerateSmartSearchData.Enabled = cbMotionDetection.Checked;
        }

        /// <summary>The password is read when OK is pressed.</summary>
        private void txtSMTPPassword_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>A codec search still running is left to end on its own (a background thread).</summary>
        private void DialogOptions_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>The help topic follows the shown tab.</summary>
        protected override string GetHelpTopic()
        {
            // The topic is the active tab's key after a fixed prefix; for example, the AVI tab
            // gives "Options_AVIGeneration".
            return "Options_" + TabControl.ActiveTab.Key;
        }

        private void cmdHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void linkLabelUsageData_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The program's URL is passed to Process.Start, which opens it with the shell's
            // default handler.
            Process.Start(OemResources.Instance.Manager.CustomerExperienceProgramUrl.ToString());
        }

        #endregion

        #region External identity providers

        /// <summary>
        /// Fills the grids of the external IDP tab: the login providers, their registered claims and
        /// the redirect URIs of the management server's web client.
        /// </summary>
        private void LoadExternalIdps()
        {
            // The three tables are rebuilt on every call. Their column names are the keys that the
            // selection handlers and TryGetSelectedRowValue read back, so a renamed column must be
            // renamed in both places.
            DataTable providers = new DataTable();
            providers.Columns.Add("LoginProviderIdColumn", typeof(Guid));
            providers.Columns.Add("AuthEnabledColumn", typeof(bool));
            providers.Columns.Add("AuthNameColumn", typeof(string));
            providers.Columns.Add("AuthenticationAuthColumn", typeof(string));
            DataTable claims = new DataTable();
            claims.Columns.Add("ClaimIdColumn", typeof(int));
            // Each claim row carries its provider's Id, so remove and edit can find the claim
            // through its provider, and the provider's name for display.
            claims.Columns.Add("LoginProviderIdColumn", typeof(Guid));
            claims.Columns.Add("ExternalIdpNameColumn", typeof(string));
            claims.Columns.Add("ClaimNameColumn", typeof(string));
            claims.Columns.Add("ClaimDisplayNameColumn", typeof(string));
            claims.Columns.Add("ClaimCaseSensitiveColumn", typeof(bool));
            DataTable uris = new DataTable();
            uris.Columns.Add("UriIdColumn", typeof(int));
            uris.Columns.Add("UriValueColumn", typeof(string));

            VideoOS.Management.VmoClient.SecuritySection security = StaticApp.App.VmoClient.ManagementServer.SecuritySection;
            foreach (VideoOS.Management.VmoClient.LoginProvider provider in security.LoginProviders)
            {
                // Values are given in the order of the columns added above.
                providers.Rows.Add(provider.Id, provider.Enabled, provider.Name, provider.Authority);
                foreach (VideoOS.Management.VmoClient.RegisteredClaim claim in provider.Claims)
                    claims.Rows.Add(claim.Id, provider.Id, provider.Name, claim.Name, claim.DisplayName, claim.CaseSensitive);
            }
            // Without a web client the URI table stays empty.
            VideoOS.Management.VmoClient.IdpClient webClient = security.GetVmsWebClient();
            if (webClient != null)
            {
                // The Id column holds only the URI's position in the list; URIs are found again by
                // value, not by this index.
                int index = 0;
                foreach (string uri in webClient.RedirectUris)
                    uris.Rows.Add(index++, uri);
            }

            gridExternalIdp.DataSource = providers;
            gridRegisteredClaims.DataSource = claims;
            gridRedirectUri.DataSource = uris;
            // Rebinding resets each grid's selection, so the handlers are run to bring the edit
            // and remove buttons into line with it.
            gridExternalIdp_SelectionChanged(this, EventArgs.Empty);
            gridRegisteredClaims_SelectionChanged(this, EventArgs.Empty);
            gridRedirectUri_SelectionChanged(this, EventArgs.Empty);
        }

        private void gridExternalIdp_GotFocus(object sender, EventArgs e)
        {
            gridExternalIdp.UpdateRowSelectColors();
        }

        private void gridExternalIdp_LostFocus(object sender, EventArgs e)
        {
            gridExternalIdp.UpdateRowSelectColors();
        }

        private void gridRegisteredClaims_GotFocus(object sender, EventArgs e)
        {
            gridRegisteredClaims.UpdateRowSelectColors();
        }

        private void gridRegisteredClaims_LostFocus(object sender, EventArgs e)
        {
            gridRegisteredClaims.UpdateRowSelectColors();
        }

        private void gridRedirectUri_GotFocus(object sender, EventArgs e)
        {
            gridRedirectUri.UpdateRowSelectColors();
        }

        private void gridRedirectUri_LostFocus(object sender, EventArgs e)
        {
            gridRedirectUri.UpdateRowSelectColors();
        }

        private void gridExternalIdp_SelectionChanged(object sender, EventArgs e)
        {
            // Edit and remove are enabled only while a row is selected.
            btnExtIdpEdit.Enabled = btnExtIdpRemove.Enabled = gridExternalIdp.GetSelectedRow() != null;
        }

        private void gridRegisteredClaims_SelectionChanged(object sender, EventArgs e)
        {
            btnRegClaimsEdit.Enabled = btnRegClaimsRemove.Enabled = gridRegisteredClaims.GetSelectedRow() != null;
        }

        private void gridRedirectUri_SelectionChanged(object sender, EventArgs e)
        {
            btnRedirectUriEdit.Enabled = btnRedirectUriRemove.Enabled = gridRedirectUri.GetSelectedRow() != null;
        }

        /// <summary>The selected login provider is deleted on the server, with its claims.</summary>
        private void btnExtIdpRemove_Click(object sender, EventArgs e)
        {
            Guid providerId;
            // Nothing happens unless the selected row holds a provider Id.
            if (!gridExternalIdp.TryGetSelectedRowValue("LoginProviderIdColumn", out providerId))
                return;
            // A provider no longer found under that Id is skipped by "?.". The grids are reloaded
            // either way so they show the server's current state.
            StaticApp.App.VmoClient.ManagementServer.SecuritySection.LoginProviders[providerId]?.Delete();
            LoadExternalIdps();
        }

        private void btnRegClaimsRemove_Click(object sender, EventArgs e)
        {
            Guid providerId;
            int claimId;
            // The claim is found through its provider, so both the provider Id and the claim Id
            // must be read from the selected row.
            if (!gridRegisteredClaims.TryGetSelectedRowValue("LoginProviderIdColumn", out providerId) ||
                !gridRegisteredClaims.TryGetSelectedRowValue("ClaimIdColumn", out claimId))
                return;
            StaticApp.App.VmoClient.ManagementServer.SecuritySection.LoginProviders[providerId]?.Claims[claimId]?.Delete();
            LoadExternalIdps();
        }

        /// <summary>The web client keeps every redirect URI but the selected one.</summary>
        private void btnRedirectUriRemove_Click(object sender, EventArgs e)
        {
            string removed;
            if (!gridRedirectUri.TryGetSelectedRowValue("UriValueColumn", out removed))
                return;
            VideoOS.Management.VmoClient.SecuritySection security = StaticApp.App.VmoClient.ManagementServer.SecuritySection;
            // Every URI equal to the selected one is dropped, duplicates included: from ["a", "b",
            // "a"], removing "a" leaves ["b"].
            security.UpdateVmsWebClient(security.GetVmsWebClient().RedirectUris.Where(uri => uri != removed).ToArray());
            LoadExternalIdps();
        }

        private void btnExtIdpAdd_Click(object sender, EventArgs e)
        {
            // A null provider tells EditLoginProvider to create a new one.
            EditLoginProvider(null);
        }

        private void btnExtIdpEdit_Click(object sender, EventArgs e)
        {
            Guid providerId;
            // The provider is looked up by the Id in the selected row before being edited.
            if (gridExternalIdp.TryGetSelectedRowValue("LoginProviderIdColumn", out providerId))
                EditLoginProvider(StaticApp.App.VmoClient.ManagementServer.SecuritySection.LoginProviders[providerId]);
        }

        /// <summary>
        /// Creates a login provider (null) or updates the given one with what the dialog holds; its
        /// scopes one a line. An empty client secret leaves an existing provider's secret as it is.
        /// </summary>
        private void EditLoginProvider(VideoOS.Management.VmoClient.LoginProvider provider)
        {
            using (DialogInputFields dialog = new DialogInputFields(provider == null ? Administration.Controls.Properties.Forms.DialogExternalIdpAddCaption : Administration.Controls.Properties.Forms.DialogExternalIdpEditCaption))
            {
                TextBox name = dialog.AddText("Name", provider?.Name);
                TextBox clientId = dialog.AddText("ClientId", provider?.ClientId);
                // The client secret box always starts empty, so the stored secret is never shown.
                TextBox clientSecret = dialog.AddText("ClientSecret", null);
                TextBox callbackPath = dialog.AddText("CallbackPath", provider?.CallbackPath);
                TextBox authority = dialog.AddText("Authority", provider?.Authority);
                TextBox userNameClaimType = dialog.AddText("UserNameClaimType", provider?.UserNameClaimType);
                // Scopes are shown one per line in a multiline box. A new provider starts with
                // prompt for login and enabled both checked.
                TextBox scopes = dialog.AddText("Scopes", provider == null ? null : string.Join(Environment.NewLine, provider.Scopes), true);
                CheckBox promptForLogin = dialog.AddCheck("PromptForLogin", provider?.PromptForLogin ?? true);
                CheckBox enabled = dialog.AddCheck("Enabled", provider?.Enabled ?? true);
                // Cancelling returns before anything is sent or reloaded.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    // A new provider gets every field trimmed except the client secret, which is
                    // passed exactly as typed.
                    if (provider == null)
                        provider = new VideoOS.Management.VmoClient.LoginProvider(StaticApp.App.VmoClient.ManagementServer, name.Text.Trim(), clientId.Text.Trim(),
                            clientSecret.Text, callbackPath.Text.Trim(), authority.Text.Trim(), userNameClaimType.Text.Trim());
                    else
                    {
                        provider.Name = name.Text.Trim();
                        provider.ClientId = clientId.Text.Trim();
                        // The secret is replaced only when something was typed into its box.
                        if (clientSecret.Text.Length > 0)
                            provider.ClientSecret = clientSecret.Text;
                        provider.CallbackPath = callbackPath.Text.Trim();
                        provider.Authority = authority.Text.Trim();
                        provider.UserNameClaimType = userNameClaimType.Text.Trim();
                    }
                    // Scopes are rebuilt from the lines, each trimmed and with blank lines
                    // dropped: "openid", "", " profile " become the scopes openid and profile.
                    provider.Scopes.Clear();
                    foreach (string scope in scopes.Lines.Select(line => line.Trim()).Where(line => line.Length > 0))
                        provider.Scopes.Add(scope);
                    provider.PromptForLogin = promptForLogin.Checked;
                    provider.Enabled = enabled.Checked;
                    // Create is chosen for a provider whose Id is still Guid.Empty, and Update for
                    // one with an Id.
                    if (provider.Id == Guid.Empty)
                        provider.Create();
                    else
                        provider.Update();
                }
                catch (VideoOS.Management.VmoClient.VmoException ex)
                {
                    // Only VmoException is caught and shown; other exceptions propagate. After a
                    // shown error the grids are still reloaded.
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
                }
                LoadExternalIdps();
            }
        }

        private void btnRegClaimsAdd_Click(object sender, EventArgs e)
        {
            // A null claim tells EditRegisteredClaim to register a new one.
            EditRegisteredClaim(null);
        }

        private void btnRegClaimsEdit_Click(object sender, EventArgs e)
        {
            Guid providerId;
            int claimId;
            if (gridRegisteredClaims.TryGetSelectedRowValue("LoginProviderIdColumn", out providerId) &&
                gridRegisteredClaims.TryGetSelectedRowValue("ClaimIdColumn", out claimId))
                EditRegisteredClaim(StaticApp.App.VmoClient.ManagementServer.SecuritySection.LoginProviders[providerId]?.Claims[claimId]);
        }

        /// <summary>
        /// Registers a claim of the chosen login provider (null) or renames the given one; whether a
        /// claim is case sensitive is set when it is registered.
        /// </summary>
        private void EditRegisteredClaim(VideoOS.Management.VmoClient.RegisteredClaim claim)
        {
            using (DialogInputFields dialog = new DialogInputFields(claim == null ? Administration.Controls.Properties.Forms.DialogAddRegisteredClaimCaption : Administration.Controls.Properties.Forms.DialogEditRegisteredClaimCaption))
            {
                // The combo lists every login provider by its Name. It is disabled when editing,
                // so an existing claim's provider cannot be changed here.
                ComboBox provider = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Width = 300, Enabled = claim == null };
                provider.Items.AddRange(StaticApp.App.VmoClient.ManagementServer.SecuritySection.LoginProviders.Cast<object>().ToArray());
                provider.SelectedItem = claim?.LoginProvider;
                dialog.AddRow("LoginProvider", provider);
                TextBox name = dialog.AddText("Name", claim?.Name);
                TextBox displayName = dialog.AddText("DisplayName", claim?.DisplayName);
                CheckBox caseSensitive = dialog.AddCheck("CaseSensitive", claim?.CaseSensitive ?? false);
                // As with the provider, case sensitivity can be chosen only for a new claim.
                caseSensitive.Enabled = claim == null;
                // The validation callback stays false until a provider is chosen; an existing
                // claim's provider is preselected above.
                dialog.Validation = () => provider.SelectedItem != null;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    if (claim == null)
                        new VideoOS.Management.VmoClient.RegisteredClaim((VideoOS.Management.VmoClient.LoginProvider)provider.SelectedItem, name.Text.Trim(), displayName.Text.Trim(), caseSensitive.Checked).Create();
                    else
                    {
                        // Only the name and display name of an existing claim are changed.
                        claim.Name = name.Text.Trim();
                        claim.DisplayName = displayName.Text.Trim();
                        claim.Update();
                    }
                }
                catch (VideoOS.Management.VmoClient.VmoException ex)
                {
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
                }
                // The grids are reloaded after success and after a shown error alike.
                LoadExternalIdps();
            }
        }

        private void btnRedirectUriAdd_Click(object sender, EventArgs e)
        {
            EditRedirectUri(null);
        }

        private void btnRedirectUriEdit_Click(object sender, EventArgs e)
        {
            string uri;
            // The selected URI's value, not its index, is what EditRedirectUri replaces.
            if (gridRedirectUri.TryGetSelectedRowValue("UriValueColumn", out uri))
                EditRedirectUri(uri);
        }

        /// <summary>
        /// Adds an absolute URI to the web client's redirect URIs, or puts it in the place of the
        /// given one.
        /// </summary>
        private void EditRedirectUri(string original)
        {
            using (DialogInputFields dialog = new DialogInputFields(original == null ? Administration.Controls.Properties.Forms.DialogAddRedirectUriCaption : Administration.Controls.Properties.Forms.DialogEditRedirectUriCaption))
            {
                TextBox uri = dialog.AddText("RedirectUri", original);
                dialog.Validation = () => Uri.IsWellFormedUriString(uri.Text.Trim(), UriKind.Absolute) || dialog.Warn(Administration.Controls.Properties.Forms.DialogAddRedirectUriInvalidUri);
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                VideoOS.Management.VmoClient.SecuritySection security = StaticApp.App.VmoClient.ManagementServer.SecuritySection;
                // Every copy of the original is dropped and the new URI is appended, so an edited
                // URI moves to the end: editing "a" in [a, b, c] to "x" gives [b, c, x]. When
                // adding, the original is null, so every URI is kept.
                List<string> uris = security.GetVmsWebClient().RedirectUris.Where(u => u != original).ToList();
                uris.Add(uri.Text.Trim());
                security.UpdateVmsWebClient(uris);
                LoadExternalIdps();
            }
        }

        #endregion

        #region Audio messages

        /// <summary>
        /// Null unless exactly one item is selected, so a multiple selection disables edit, remove
        /// and play.
        /// </summary>
        private VideoOS.Management.VmoClient.AudioMessage SelectedAudioMessage =>
            listViewAudioMessages.SelectedItems.Count == 1 ? listViewAudioMessages.SelectedItems[0].Tag as VideoOS.Management.VmoClient.AudioMessage : null;

        private void listViewAudioMessages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The three buttons share one condition: a single selected message.
            buttonAudioEdit.Enabled = buttonAudioRemove.Enabled = buttonPlay.Enabled = SelectedAudioMessage != null;
        }

        /// <summary>The selected message is deleted on the server once the user agrees.</summary>
        private void buttonAudioRemove_Click(object sender, EventArgs e)
        {
            VideoOS.Management.VmoClient.AudioMessage message = SelectedAudioMessage;
            // The confirmation text carries the message's name; any answer but Yes leaves the
            // message in place.
            if (message == null || Utils.ShowMessageYesNoButtons(OemResources.Instance.Manager.ApplicationName,
                    string.Format(CultureInfo.CurrentCulture, Administration.Controls.Properties.Forms.DialogAddEditAudioMessageDeleteOk, message.Name), this) != DialogResult.Yes)
                return;
            message.Delete();
            // The list item is removed directly rather than reloading the list, and the handler is
            // run so the buttons follow the now empty selection.
            listViewAudioMessages.SelectedItems[0].Remove();
            listViewAudioMessages_SelectedIndexChanged(sender, e);
        }

        /// <summary>A sound file is chosen, then the new message's name and description.</summary>
        private void buttonAudioAdd_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog open = new OpenFileDialog { Filter = Administration.Controls.Properties.Forms.DialogAddEditAudioMessageFilter, Title = Administration.Controls.Properties.Forms.DialogAddEditAudioMessageSelectCaption })
            {
                // Only a file the user confirms leads on to the name and description dialog.
                if (open.ShowDialog(this) == DialogResult.OK)
                    EditAudioMessage(null, open.FileName);
            }
        }

        private void buttonAudioEdit_Click(object sender, EventArgs e)
        {
            // A message is edited only when exactly one is selected.
            if (SelectedAudioMessage != null)
                EditAudioMessage(SelectedAudioMessage, null);
        }

        private void listViewAudioMessages_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a message edits it as the edit button does.
            buttonAudioEdit_Click(sender, e);
        }

        /// <summary>
        /// Creates a message of the sound file (no message given) or renames the given one, and
        /// lists the server's messages again.
        /// </summary>
        private void EditAudioMessage(VideoOS.Management.VmoClient.AudioMessage message, string fileName)
        {
            using (DialogInputFields dialog = new DialogInputFields(message == null ? Administration.Controls.Properties.Forms.DialogAddAudioMessageCaption : Administration.Controls.Properties.Forms.DialogEditAudioMessageCaption))
            {
                // A new message's name defaults to the file's name without extension:
                // "C:\sounds\alarm.wav" gives "alarm".
                TextBox name = dialog.AddText("Name", message?.Name ?? Path.GetFileNameWithoutExtension(fileName));
                TextBox description = dialog.AddText("Description", message?.Description, true);
                // Cancelling returns from inside the using block and so also skips the refresh
                // below.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    if (message == null)
                        new VideoOS.Management.VmoClient.AudioMessage(StaticApp.App.VmoClient.ManagementServer, name.Text.Trim(), description.Text.Trim(), Path.GetFileName(fileName), File.ReadAllBytes(fileName)).Create();
                    else
                    {
                        message.Name = name.Text.Trim();
                        message.Description = description.Text.Trim();
                        message.Update();
                    }
                }
                catch (Exception ex) when (ex is VideoOS.Management.VmoClient.VmoException || ex is IOException)
                {
                    // Both server errors and file errors are shown; other exceptions propagate.
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex, this);
                }
            }
            // The server's message list is refreshed and the list view rebuilt even after a shown
            // error, so it shows the server's state; the selection is lost.
            StaticApp.App.VmoClient.ManagementServer.AudioMessages.Refresh(false);
            LoadAudioMessages();
        }

        private void LoadAudioMessages()
        {
            // Each item's Tag holds its AudioMessage, which SelectedAudioMessage reads back.
            listViewAudioMessages.Items.Clear();
            foreach (VideoOS.Management.VmoClient.AudioMessage message in StaticApp.App.VmoClient.ManagementServer.AudioMessages)
                listViewAudioMessages.Items.Add(new ListViewItem(new[] { message.Name, message.Description }) { Tag = message });
            // After a reload nothing is selected, so the message buttons are disabled.
            listViewAudioMessages_SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>Plays the selected message's sound.</summary>
        private void buttonPlay_Click(object sender, EventArgs e)
        {
            VideoOS.Management.VmoClient.AudioMessage message = SelectedAudioMessage;
            if (message == null)
                return;
            // The message's content is fetched from the server and played from memory.
            using (SoundPlayer player = new SoundPlayer(new MemoryStream(message.GetContent())))
                player.Play();
        }

        #endregion

        #region Evidence lock options

        /// <summary>
        /// Adds a retention time to the option (the selected one when none is given), or takes it
        /// away.
        /// </summary>
        private void UpdateOption(RetentionTime time, bool add, RetentionTimeOption option)
        {
            // When no option is given, the option at the stored index is used if that index still
            // lies within the list; for example, index 2 in a list of 2 items changes nothing.
            if (option == null && _listViewOptionsSelectedItemIndex < listViewOptions.Items.Count)
                option = GetRetentionTimeOptionFromItem(listViewOptions.Items[_listViewOptionsSelectedItemIndex]);
            if (option == null || time == null)
                return;
            // Adding and removing change the option object held in the list item's Tag, so the
            // change takes effect without touching the list.
            if (add)
                option.RetentionTimes.Add(time);
            else
                option.RetentionTimes.Remove(time);
        }

        private void AddOptionToList(RetentionTimeOption option)
        {
            // The item shows the option's name and carries the option object in its Tag.
            listViewOptions.Items.Add(new ListViewItem(option.Name) { Tag = option });
        }

        /// <summary>
        /// The name followed by the first number from <paramref name="number"/> on that no option
        /// has yet.
        /// </summary>
        private string GetNewName(string name, int number)
        {
            // The number is formatted with the current culture after a single space.
            string newName = string.Format(CultureInfo.CurrentCulture, "{0} {1}", name, number);
            foreach (ListViewItem item in listViewOptions.Items)
            {
                // Names are compared ignoring case in the current culture, and each clash retries
                // with the next number: with "Option 1" and "option 2" taken, GetNewName("Option",
                // 1) returns "Option 3".
                if (string.Equals(item.Text, newName, StringComparison.CurrentCultureIgnoreCase))
                    return GetNewName(name, number + 1);
            }
            return newName;
        }

        /// <summary>
        /// The selected option's name goes to the name box and its retention times to their list.
        /// </summary>
        private void listViewOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ListView raises this event for a deselection as well, so an empty selection keeps
            // the previous index, name and times rather than clearing them.
            if (listViewOptions.SelectedItems.Count == 0)
                return;
            // The index is stored so that later edits reach this option even after the list loses
            // its selection.
            _listViewOptionsSelectedItemIndex = listViewOptions.SelectedItems[0].Index;
            RetentionTimeOption option = GetRetentionTimeOptionFromItem(listViewOptions.SelectedItems[0]);
            textBoxOptionName.Text = option.Name;
            listViewTimes.Items.Clear();
            foreach (RetentionTime time in option.RetentionTimes)
            {
                // Each time item's Tag holds its RetentionTime, and its text is the display name
                // built from the time's option type and unit.
                listViewTimes.Items.Add(new ListViewItem(RetentionOptionsXmlManager.GetOptionTimeDisplayName(time.Option, time.Unit)) { Tag = time });
            }
        }

        /// <summary>
        /// A name typed for the selected option renames it; an empty one is not taken.
        /// </summary>
        private void textBoxOptionName_Leave(object sender, EventArgs e)
        {
            // The name is trimmed; an empty name, or a stored index that no longer lies within the
            // list, leaves the option as it is.
            string name = textBoxOptionName.Text.Trim();
            if (name.Length == 0 || _listViewOptionsSelectedItemIndex >= listViewOptions.Items.Count)
                return;
            ListViewItem item = listViewOptions.Items[_listViewOptionsSelectedItemIndex];
            // Both the option object and the list item's text get the new name, so the list and
            // the data stay in step.
            GetRetentionTimeOptionFromItem(item).Name = name;
            item.Text = name;
        }

        #endregion

        #region Log settings

        /// <summary>
        /// Shows the settings of the log whose node was selected.
        /// </summary>
        private void treeLogs_AfterSelect(object sender, SelectEventArgs e)
        {
            // Only nodes whose Tag is a string are log nodes; any other node, or a key with no
            // settings, gives null and disables the settings group.
            LogSettings settings = e.NewSelections.Count > 0 && e.NewSelections[0].Tag is string
                ? _logSettings[(string)e.NewSelections[0].Tag] as LogSettings
                : null;
            grLogSettings.Enabled = settings != null;
            if (settings == null)
                return;
            // Each control is enabled according to what the selected log allows, and shows that
            // log's values.
            chkEnabled.Enabled = settings.CanBeDisabled;
            chkEnabled.Checked = settings.Enabled;
            cmbLogLevel.Enabled = settings.CanUseLogLevels;
            cmbLogLevel.SelectedItem = settings.LogLevel;
            txtDaysToKeep.Value = settings.DaysToKeep;
            // The user access controls are shown only for a log that has ShowUserAccessLogging
            // set.
            chkUserAccessLogging.Visible = lblPlaybackSeqLength.Visible = lblSecounds.Visible = txtPlaybackSequenceLength.Visible =
                txtFramesBeforeLogging.Visible = lblFramesBeforeLogging.Visible = lblRecords.Visible = settings.ShowUserAccessLogging;
            chkUserAccessLogging.Checked = settings.EnableUserAccessLogging;
            txtPlaybackSequenceLength.Value = settings.PlaybackSequenceSizeInSec;
            txtFramesBeforeLogging.Value = settings.LogAuditPlaybackFramesBeforeLogging;
        }

        private void cmbLogLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The level is written back only while a log node is selected and the combo holds a
            // LogLevel.
            if (treeLogs.SelectedNodes.Count == 0 || !(cmbLogLevel.SelectedItem is LogLevel))
                return;
            // The key falls back to string.Empty because a Hashtable indexer throws on a null key;
            // the empty key finds no settings, so nothing is written.
            LogSettings settings = _logSettings[treeLogs.SelectedNodes[0].Tag as string ?? string.Empty] as LogSettings;
            if (settings != null)
                settings.LogLevel = (LogLevel)cmbLogLevel.SelectedItem;
        }

        #endregion
    }

    /// <summary>
    /// The settings of one server log as the log tab edits them.
    /// </summary>
    internal class LogSettings
    {
        public bool Enabled { get; set; }

        public bool CanBeDisabled { get; set; }

        public bool CanUseLogLevels { get; set; }

        /// <summary>
        /// Starts at Info, the first level the log level combo offers.
        /// </summary>
        public LogLevel LogLevel { get; set; } = LogLevel.Info;

        /// <summary>
        /// Shown in the days-to-keep box of the log tab.
        /// </summary>
        public long DaysToKeep { get; set; }

        /// <summary>Only the audit log logs the users' access.</summary>
        public bool ShowUserAccessLogging { get; set; }

        /// <summary>
        /// Read only for a log that shows the user access controls.
        /// </summary>
        public bool EnableUserAccessLogging { get; set; }

        /// <summary>
        /// Shown in the frames-before-logging box, next to the label that counts records.
        /// </summary>
        public long LogAuditPlaybackFramesBeforeLogging { get; set; }

        /// <summary>
        /// Shown in the playback sequence length box, in seconds.
        /// </summary>
        public long PlaybackSequenceSizeInSec { get; set; }
    }

    /// <summary>
    /// A kind of retention time in the evidence lock page's list, shown by its text.
    /// </summary>
    internal class EvidenceLockComboBoxItem
    {
        /// <summary>
        /// Pairs an option type with the text the combo shows for it.
        /// </summary>
        public EvidenceLockComboBoxItem(OptionType optionType, string text)
        {
            OptionType = optionType;
            Text = text;
        }

        public OptionType OptionType { get; }

        public string Text { get; }

        /// <summary>
        /// The combo has no DisplayMember, so it shows each item's ToString, which is its Text.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
