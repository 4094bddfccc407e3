/*
 * Collects plates typed into a one-column grid and, when OK is clicked, passes the accepted
 * entries to the list manager for the list id given at construction. The dialog closes with OK
 * through the button's DialogResult, so adding happens inside the click handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using VideoOS.LPR.Plugin.Resources;

namespace VideoOS.LPR.Plugin.Admin
{
    /// <summary>
    /// UI for adding license plate to an existing list.
    /// </summary>
    public partial class AddLicensePlateDialog : Form
    {
        private LPListManager _listManager;
        private Guid _listId;

        public AddLicensePlateDialog(Guid listId, LPListManager listManager)
        {
            _listManager = listManager;
            _listId = listId;
            InitializeComponent();
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            List<string> LPRList = new List<string>();
            string temp = "";
            foreach (DataGridViewRow row in _addDataGridView.Rows)
            {
                if (row.Cells[0] != null)
                {
                    temp = row.Cells[0].Value as string;
                    // Blank cells and values of 20 or more characters are skipped without a
                    // message; for example, a 19-character entry is kept and a 20-character one is
                    // dropped.
                    if (!string.IsNullOrEmpty(temp) && temp.Length < 20)
                    {
                        LPRList.Add(temp);
                    }
                }
            }

            // The list manager is called only when at least one entry passed the filter.
            if (LPRList.Count > 0)
            {
                _listManager.AddLicensePlates(_listId, LPRList.ToArray(), true);
            }
        }
    }
}
