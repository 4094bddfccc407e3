/*
 * Runs one hardware discovery scan on the recording server and lists what it finds in a grid.
 * HardwareScanningTabPageShown gathers credentials and the chosen drivers, then creates a
 * ScanSession. It hooks the session's events and starts the scan that fits WizardMode. Progress
 * and finish events come off the UI thread, so they are marshalled with BeginInvoke. Each row
 * keeps its Discovery in Tag, the two check boxes decide which rows are visible, and Next is
 * enabled only once the stop button is disabled and a visible row is checked.
 * ValidateAndSaveHardwareScanningTabPage copies the checked discoveries into _selectedDiscoveries
 * for the setup information page.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.DeviceDiscovery;
using Microsoft.Extensions.Logging;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The wizard's scanning page (its code was lost with the other pages'): one scan session of the
    /// chosen mode (express, address ranges, the manually entered hardware, or the hosting servers'
    /// hardware) on the recording server; each discovered hardware is a row, checked when the driver
    /// validated it and it is not added already. Hardware already added and IPv6 addresses are shown
    /// on request. Next goes on with the checked rows once the scan has ended.
    /// </summary>
    public partial class DialogHardwareDetectionWizard
    {
        /// <summary>
        /// The scan of the current forward visit. A new one is created each time the page is shown
        /// forward, and HardwareScanningDialogShutdown cancels the old one and unhooks its events.
        /// </summary>
        private ScanSession _scanSession;
        /// <summary>
        /// Assigned only in hosted mode. AddScanningRow and the setup information page use it to
        /// match a discovery to hosted hardware by ManufacturerId.
        /// </summary>
        private HostedScanParameters _hostedScanParameters;
        /// <summary>
        /// Set when a timeout or error message was shown, so that SessionFinished does not also
        /// report that nothing was found.
        /// </summary>
        private bool _scanMessageShown;
        /// <summary>
        /// The result handed to the setup information page. It is replaced only when validation
        /// succeeds.
        /// </summary>
        private System.Collections.Generic.List<Discovery> _selectedDiscoveries = new System.Collections.Generic.List<Discovery>();

        private void PrepareHardwareScanningTabPage(bool isNavigatingBack)
        {
            // Back from the setup information page keeps the rows of the scan that was made.
            if (isNavigatingBack)
            {
                FindScanningBtnNextState();
                return;
            }
            // A forward visit starts empty. Next stays disabled until the scan stops with a
            // visible checked row.
            dataGridDetection.Rows.Clear();
            pnlIpv6.Visible = false;
            detectionProgressBar.Value = 0;
            btnNext.Enabled = false;
        }

        private void HardwareScanningTabPageShown(bool isNavigatingBack)
        {
            if (isNavigatingBack)
                return;

            // A scan still running from an earlier visit of the page ends first.
            HardwareScanningDialogShutdown();
            _scanMessageShown = false;
            Credentials credentials = CredentialSelections.ExtractSelectedCredentials();
            ScanPriorities selectedDrivers = new ScanPriorities();
            foreach (DriverSelection driver in DriverSelections.Items.Where(d => d.ResolvedSelected))
                selectedDrivers.Items.Add(driver.Number, 1);

            // Handlers are attached before the scan starts, so events raised early are not lost.
            _scanSession = new ScanSession(_serverCommandResponse);
            _scanSession.ScanProgress += ScanSession_ScanProgress;
            _scanSession.SessionFinished += ScanSession_SessionFinished;
            // Timeouts and errors all go through ScanSessionMessage, which also sets
            // _scanMessageShown.
            _scanSession.ScanTimeOut += (s, e) => ScanSessionMessage(HardwareDetectionResources.MsgBoxHardwareScanningDetectionTimeout);
            _scanSession.ClientTimeout += (s, e) => ScanSessionMessage(HardwareDetectionResources.MsgBoxHardwareScanningDetectionClientTimeout);
            _scanSession.ScanError += (s, e) => ScanSessionMessage(ScanErrorText(e.Response));
            // Stop is enabled before the start call, and FindScanningBtnNextState keeps Next
            // disabled while it is enabled. A failed start calls ScanningStopped, which disables
            // Stop again.
            btnStopDetection.Enabled = true;
            try
            {
                switch (WizardMode)
                {
                    case HardwareDetectionWizardMode.Express:
                        // Only the hosted scan ignores credentials and drivers and uses the
                        // hosting parameters alone. The range and manual scans pass an empty
                        // ScanPriorities ahead of the selected drivers.
                        _scanSession.StartExpressScanSession(_recorderId, credentials, CredentialSelections.UseDefaultCredential, false, selectedDrivers);
                        break;
                    case HardwareDetectionWizardMode.Automated:
                        _scanSession.StartRangeScanSession(_recorderId, credentials, CredentialSelections.UseDefaultCredential, new ScanPriorities(), selectedDrivers, AddressIntervalSelections.ExtractSelectedAddressIntervals());
                        break;
                    case HardwareDetectionWizardMode.Manual:
                        _scanSession.StartManualScanSession(_recorderId, credentials, CredentialSelections.UseDefaultCredential, new ScanPriorities(), selectedDrivers, _manualAddressDriverPairs);
                        break;
                    case HardwareDetectionWizardMode.Hosted:
                        _hostedScanParameters = _hostingConfigurationProvider.GetHostedScanParameters();
                        _scanSession.StartHostedScanSession(_recorderId, _hostedScanParameters);
                        break;
                }
            }
            catch (ConfigurationProviderLocalizedException ex)
            {
                // Localized provider errors are shown with their own text, while any other failure
                // is logged and shown with a generic message. Both paths first reset the buttons
                // through ScanningStopped.
                ScanningStopped();
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ex.Message, this);
            }
            catch (Exception ex)
            {
                ScanningStopped();
                _logger?.LogError(ex, "Hardware detection scan could not be started");
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, HardwareDetectionResources.MsgBoxHardwareScanningStartDetectionFailed, this);
            }
        }

        /// <summary>
        /// Maps the type of the failing response to a message. Any other type, and a null response,
        /// gets the generic start-failed text.
        /// </summary>
        private static string ScanErrorText(ResponseBase response)
        {
            if (response is RecorderUnavailableResponse)
                return HardwareDetectionResources.MsgBoxRecordingServerUnavailable;
            if (response is RecorderNotSupportedResponse)
                return HardwareDetectionResources.MsgBoxAutoScanRecorderNotSupported;
            if (response is ExceptionResponse)
                return HardwareDetectionResources.MsgBoxAutoScanException;
            return HardwareDetectionResources.MsgBoxStartScanFailed;
        }

        /// <summary>
        /// Runs on the scan session's thread. BeginInvoke shows the warning on the UI thread
        /// without blocking the session. The flag is set even while closing.
        /// </summary>
        private void ScanSessionMessage(string message)
        {
            _scanMessageShown = true;
            if (!_isClosing)
                BeginInvoke(new Action(() => Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, message, this)));
        }

        private void ScanSession_ScanProgress(object sender, ScanProgressEventArgs e)
        {
            // Once the form is closing, no work is posted to its UI thread.
            if (_isClosing)
                return;
            BeginInvoke(new Action(() =>
            {
                // Clamped because an out-of-range Value makes the progress bar throw. For example,
                // with a range of 0 to 100 a progress of 120 shows as 100.
                detectionProgressBar.Value = Math.Max(detectionProgressBar.Minimum, Math.Min(e.ScanResult.Progress, detectionProgressBar.Maximum));
                // A null DiscoveredHardware list counts as empty.
                foreach (Discovery discovery in e.ScanResult.DiscoveredHardware ?? new DiscoveryCollection())
                {
                    // A hardware is reported again with each progress: one row per address and port.
                    if (dataGridDetection.Rows.Cast<DataGridViewRow>().Any(r => ScanningSameHardware((Discovery)r.Tag, discovery)))
                        continue;
                    AddScanningRow(discovery);
                }
            }));
        }

        private void AddScanningRow(Discovery discovery)
        {
            // The hosted hardware whose ManufacturerId matches, if any. Outside hosted mode this
            // is null and the name column stays empty.
            HardwareInfo hosted = _hostedScanParameters?.Servers.SelectMany(s => s.Hardware).FirstOrDefault(h => h.ManufacturerId == discovery.ManufacturerId);
            bool validated = discovery.Validated;
            // The check box starts checked only for validated hardware whose MAC is not already
            // added anywhere. The cells are: check, hosted name, address, port, model, status,
            // secure port (empty when the secure port is not used), and an empty last column.
            int rowIndex = dataGridDetection.Rows.Add(validated && !discovery.MacExistsGlobal, hosted?.Name, discovery.Address,
                Convert.ToString(discovery.Port, CultureInfo.CurrentCulture), discovery.DeviceModelNameWithEnding,
                validated ? HardwareDetectionResources.HardwareScanningGridStatusSuccess : HardwareDetectionResources.HardwareScanningGridStatusNotConfigured,
                discovery.UseSecurePort ? Convert.ToString(discovery.SecurePort, CultureInfo.CurrentCulture) : string.Empty, string.Empty);
            DataGridViewRow row = dataGridDetection.Rows[rowIndex];
            row.Tag = discovery;
            ((DataGridViewTextAndImageCell)row.Cells[5]).Image = GetImage(validated ? ImageListIndex.Checkmark : ImageListIndex.Warning);
            // Once shown, the IPv6 panel stays visible until the next forward visit clears it.
            if (IsIPv6(discovery.Address))
                pnlIpv6.Visible = true;
            row.Visible = ScanningRowVisible(row);
            FindScanningBtnNextState();
        }

        private static bool ScanningSameHardware(Discovery a, Discovery b)
        {
            // The address is compared ignoring case and the port must be equal; the secure port
            // plays no part. For example, "[FE80::1]" on port 80 matches "[fe80::1]" on port 80.
            return string.Equals(a.Address, b.Address, StringComparison.OrdinalIgnoreCase) && a.Port == b.Port;
        }

        private static bool IsIPv6(string address)
        {
            IPAddress ipAddress;
            // Brackets are trimmed so that "[fe80::1]" parses. A host name or any text that does
            // not parse counts as not IPv6.
            return IPAddress.TryParse(address.Trim('[', ']'), out ipAddress) && ipAddress.AddressFamily == AddressFamily.InterNetworkV6;
        }

        private bool ScanningRowVisible(DataGridViewRow row)
        {
            Discovery discovery = (Discovery)row.Tag;
            // Hardware already added shows only on request; IPv6 addresses show instead of the
            // others when asked for.
            return (chkShowHardwareAlreadyAdded.Checked || !discovery.MacExistsGlobal)
                && IsIPv6(discovery.Address) == chkShowIPv6AddressesInstead.Checked;
        }

        private void ScanningRefreshRowsVisible()
        {
            // Rerun whenever a filter check box changes, then Next is recalculated, since it
            // counts only visible checked rows.
            foreach (DataGridViewRow row in dataGridDetection.Rows)
                row.Visible = ScanningRowVisible(row);
            FindScanningBtnNextState();
        }

        private void ScanSession_SessionFinished(object sender, EventArgs e)
        {
            if (_isClosing)
                return;
            BeginInvoke(new Action(() =>
            {
                ScanningStopped();
                // The bar is forced full even if the last progress reported less.
                detectionProgressBar.Value = detectionProgressBar.Maximum;
                // The row count includes hidden rows, so "no result" appears only when nothing at
                // all was found and no timeout or error was shown.
                if (dataGridDetection.Rows.Count == 0 && !_scanMessageShown)
                    Utils.ShowMessageAsInformation(OemResources.Instance.Manager.ApplicationName, HardwareDetectionResources.MsgBoxHardwareScanningDetectionNoResult, this);
            }));
        }

        private void ScanningStopped()
        {
            btnStopDetection.Enabled = false;
            // Unhooking the events stops further progress from adding rows after Stop.
            if (_scanSession != null)
                _scanSession.UnregisterEvents();
            FindScanningBtnNextState();
        }

        /// <summary>
        /// The value of cell 0 is cast to bool, so every row must hold a check box value, as
        /// AddScanningRow gives it.
        /// </summary>
        private void FindScanningBtnNextState()
        {
            // The stop button is enabled while the scan runs.
            btnNext.Enabled = !btnStopDetection.Enabled
                && dataGridDetection.Rows.Cast<DataGridViewRow>().Any(r => r.Visible && (bool)r.Cells[0].Value);
        }

        private bool ValidateAndSaveHardwareScanningTabPage()
        {
            // Commits a check box edit still pending, so the values read below are current.
            dataGridDetection.EndEdit();
            var checkedRows = dataGridDetection.Rows.Cast<DataGridViewRow>().Where(r => r.Visible && (bool)r.Cells[0].Value).ToList();
            // Only visible checked rows count. Hidden checked rows are neither limited nor passed
            // on.
            if (checkedRows.Count > _maxAddHardwareItems)
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, string.Format(CultureInfo.CurrentCulture, HardwareDetectionResources.MsgBoxTooManyHardwareIncluded, _maxAddHardwareItems), this);
                return false;
            }
            // Rows that failed validation can still be checked by hand, and here they block Next.
            // Manual mode gets its own wording.
            if (checkedRows.Any(r => !((Discovery)r.Tag).Validated))
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, WizardMode == HardwareDetectionWizardMode.Manual
                    ? HardwareDetectionResources.MsgBoxHardwareScanningManualHardwareNotValidated
                    : HardwareDetectionResources.MsgBoxHardwareScanningDetectedHardwareNotValidated, this);
                return false;
            }
            // Keeps the grid's order of rows.
            _selectedDiscoveries = checkedRows.Select(r => (Discovery)r.Tag).ToList();
            return true;
        }

        private void btnStopDetection_Click(object sender, EventArgs e)
        {
            // Cancel is requested only once. The buttons are reset even when no session exists.
            if (_scanSession != null && _scanSession.IsScanning && !_scanSession.IsCancelPending)
                _scanSession.Cancel();
            ScanningStopped();
        }

        private void chkShowHardwareAlreadyAdded_CheckedChanged(object sender, EventArgs e)
        {
            ScanningRefreshRowsVisible();
        }

        private void chkShowIPv6AddressesInstead_CheckedChanged(object sender, EventArgs e)
        {
            ScanningRefreshRowsVisible();
        }

        /// <summary>
        /// RowIndex -1 is the header row.
        /// </summary>
        private void dataGridDetection_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The status of a hardware already added tells on which recording server it runs.
            if (e.RowIndex >= 0 && e.ColumnIndex == 5 && ((Discovery)dataGridDetection.Rows[e.RowIndex].Tag).MacExistsGlobal)
                Utils.ShowMessageAsInformation(OemResources.Instance.Manager.ApplicationName, HardwareDetectionResources.MsgBoxHardwareDetectionAlreadyAdded, this);
        }

        private void dataGridDetection_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == 0)
                FindScanningBtnNextState();
        }

        /// <summary>
        /// Commits a check box click at once, so CellValueChanged fires and Next updates without
        /// the user leaving the cell.
        /// </summary>
        private void dataGridDetection_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridDetection.CurrentCell.ColumnIndex == 0)
                dataGridDetection.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Returns at once when no scan was ever started. Otherwise it cancels a running scan and
        /// unhooks the session's events.
        /// </summary>
        private void HardwareScanningDialogShutdown()
        {
            if (_scanSession == null)
                return;
            if (_scanSession.IsScanning && !_scanSession.IsCancelPending)
                _scanSession.Cancel();
            _scanSession.UnregisterEvents();
        }
    }
}
