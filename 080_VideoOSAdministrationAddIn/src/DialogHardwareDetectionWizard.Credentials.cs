using System;
using System.Windows.Forms;
using VideoOS.Common.Integration.DeviceDiscovery;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The wizard's credentials page (its code was lost with the other pages'): the user names and
    /// passwords the detection tries, each with its include check box, as CredentialSelections holds
    /// them; written back when the page is left forward (none included: the drivers' own defaults).
    /// </summary>
    public partial class DialogHardwareDetectionWizard
    {
        private void PrepareCredentialsTabPage()
        {
            // As the scan ranges page: filled from the selections only the first time, so that the
            // user's edits stay when the page is shown again.
            if (dataGridCredentials.Rows.Count == 0)
            {
                foreach (CredentialSelection credentialSelection in CredentialSelections.Items)
                    dataGridCredentials.Rows.Add(credentialSelection.Selected, credentialSelection.Credential.UserName, credentialSelection.Credential.Password);
                dataGridCredentials_SelectionChanged(null, null);
            }
            btnNext.Enabled = true;
        }

        private bool ValidateAndSaveCredentialsTabPage()
        {
            dataGridCredentials.EndEdit();
            CredentialSelections.Items.Clear();
            foreach (DataGridViewRow row in dataGridCredentials.Rows)
                CredentialSelections.Items.Add((bool)row.Cells[0].Value, Convert.ToString(row.Cells[1].Value), Convert.ToString(row.Cells[2].Value));
            return true;
        }

        private void btnAddCredential_Click(object sender, EventArgs e)
        {
            int newRow = dataGridCredentials.Rows.Add(true, "", "");
            dataGridCredentials.CurrentCell = dataGridCredentials.Rows[newRow].Cells[1];
            dataGridCredentials.BeginEdit(true);
        }

        private void btnRemoveCredential_Click(object sender, EventArgs e)
        {
            DataGridViewRow dataRow = dataGridCredentials.CurrentRow;
            if (dataRow != null)
                dataGridCredentials.Rows.Remove(dataRow);
            dataGridCredentials.Focus();
        }

        private void dataGridCredentials_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The values are read when the page is left (ValidateAndSaveCredentialsTabPage).
        }

        private void dataGridCredentials_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // The include check box is committed at once, as the scan ranges page does.
            if (dataGridCredentials.CurrentCell.ColumnIndex == 0)
                dataGridCredentials.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void dataGridCredentials_SelectionChanged(object sender, EventArgs e)
        {
            btnRemoveCredential.Enabled = dataGridCredentials.CurrentRow != null;
        }
    }
}
