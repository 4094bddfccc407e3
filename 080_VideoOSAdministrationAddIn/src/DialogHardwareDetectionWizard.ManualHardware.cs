using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.DeviceDiscovery;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The wizard's manual page (its code was lost with the other pages'): the hardware the user
    /// enters by address and port, with the secure port when HTTPS is checked and the driver to use
    /// (auto-detect, or one of the drivers chosen on the drivers page). When the page is left forward
    /// the rows are checked and kept as the address/driver pairs of the manual scan.
    /// </summary>
    public partial class DialogHardwareDetectionWizard
    {
        private AddressDriverPairs _manualAddressDriverPairs = new AddressDriverPairs();

        private void PrepareManualHardwareTabPage(bool isNavigatingBack)
        {
            // The driver list follows the drivers page each time; the rows stay as entered.
            ColumnManualHardwareDriver.Items.Clear();
            ColumnManualHardwareDriver.Items.Add(HardwareDetectionResources.HardwareDriverAutoDetect);
            foreach (DriverSelection driver in DriverSelections.Items.Where(d => d.ResolvedSelected))
                ColumnManualHardwareDriver.Items.Add(driver.Name);
            foreach (DataGridViewRow row in dataGridManual.Rows)
            {
                if (!ColumnManualHardwareDriver.Items.Contains(row.Cells[4].Value))
                    row.Cells[4].Value = HardwareDetectionResources.HardwareDriverAutoDetect;
            }
            if (dataGridManual.Rows.Count == 0)
                btnAddManual_Click(null, null);
            dataGridManual_SelectionChanged(null, null);
        }

        private void ManualHardwareTabPageShown(bool isNavigatingBack)
        {
            dataGridManual.Focus();
        }

        private bool ValidateAndSaveManualHardwareTabPage()
        {
            dataGridManual.EndEdit();
            AddressDriverPairs pairs = new AddressDriverPairs();
            foreach (DataGridViewRow row in dataGridManual.Rows)
            {
                string address = Convert.ToString(row.Cells[0].Value, CultureInfo.CurrentCulture).Trim().TrimStart('[').TrimEnd(']');
                if (address.Length == 0 || Uri.CheckHostName(address) == UriHostNameType.Unknown)
                    return ManualInvalidCell(row.Cells[0], HardwareDetectionResources.MsgBoxManualDetectionInvalidAddress);
                ushort port, securePort = 0;
                if (!ManualTryGetPort(row.Cells[1], out port))
                    return ManualInvalidCell(row.Cells[1], HardwareDetectionResources.MsgBoxManualDetectionInvalidPort);
                bool useSecurePort = Convert.ToBoolean(row.Cells[2].Value, CultureInfo.InvariantCulture);
                if (useSecurePort && !ManualTryGetPort(row.Cells[3], out securePort))
                    return ManualInvalidCell(row.Cells[3], HardwareDetectionResources.MsgBoxManualDetectionInvalidPort);
                DriverSelection driver = DriverSelections.Items.FirstOrDefault(d => d.ResolvedSelected && d.Name == (string)row.Cells[4].Value);
                pairs.Items.Add(address, port, driver != null ? driver.Number : AddressDriverPair.UnspecifiedDriver, useSecurePort, securePort);
            }
            _manualAddressDriverPairs = pairs;
            return true;
        }

        private static bool ManualTryGetPort(DataGridViewCell cell, out ushort port)
        {
            return ushort.TryParse(Convert.ToString(cell.Value, CultureInfo.CurrentCulture).Trim(), NumberStyles.None, CultureInfo.CurrentCulture, out port) && port > 0;
        }

        private bool ManualInvalidCell(DataGridViewCell cell, string message)
        {
            Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, message, this);
            cell.ReadOnly = false;
            dataGridManual.CurrentCell = cell;
            dataGridManual.BeginEdit(true);
            return false;
        }

        private void btnAddManual_Click(object sender, EventArgs e)
        {
            int newRow = dataGridManual.Rows.Add("", DefaultPort, false, DefaultSecurePort, HardwareDetectionResources.HardwareDriverAutoDetect);
            dataGridManual.CurrentCell = dataGridManual.Rows[newRow].Cells[0];
            dataGridManual.BeginEdit(true);
            FindManualBtnNextState();
        }

        private void btnRemoveManual_Click(object sender, EventArgs e)
        {
            DataGridViewRow dataRow = dataGridManual.CurrentRow;
            if (dataRow != null)
                dataGridManual.Rows.Remove(dataRow);
            FindManualBtnNextState();
            dataGridManual.Focus();
        }

        private void FindManualBtnNextState()
        {
            btnNext.Enabled = dataGridManual.Rows.Count > 0;
            btnRemoveManual.Enabled = dataGridManual.Rows.Count > 0;
        }

        private void dataGridManual_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The driver list opens on the first click.
            if (e.RowIndex >= 0 && e.ColumnIndex == 4)
                dataGridManual.BeginEdit(true);
        }

        private void dataGridManual_CellContentClicked(object sender, DataGridViewCellEventArgs e)
        {
            // The HTTPS check box is committed at once, so that the secure port follows it.
            if (e.RowIndex >= 0 && e.ColumnIndex == 2)
                dataGridManual.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void dataGridManual_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The secure port can be edited only while HTTPS is checked (it is shown greyed).
            if (e.RowIndex >= 0 && e.ColumnIndex == 2)
                dataGridManual.Rows[e.RowIndex].Cells[3].ReadOnly = !(bool)dataGridManual.Rows[e.RowIndex].Cells[2].Value;
        }

        private void dataGridManual_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A row header click selects the whole row, which Ctrl+C then copies as a row.
            if (e.RowIndex >= 0)
                dataGridManual.Rows[e.RowIndex].Selected = true;
        }

        private void dataGridManual_SelectionChanged(object sender, EventArgs e)
        {
            btnRemoveManual.Enabled = dataGridManual.CurrentRow != null;
        }
    }
}
