/*
 * Lets the user pick basic users from the management server to add, and returns them in
 * SelectedBasicUsers. Initialize must run before the form loads, because Load enumerates the
 * collection that Initialize builds. Load fills the grid with one row per user. Rows whose user is
 * already among the given identities are shown checked and read-only. OK turns the checked,
 * editable rows back into user objects by their guid. The new-user button creates a user through
 * another dialog and adds a checked row for it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
    public partial class AddBasicUserDialog : Form
    {
        /// <summary>
        /// Built in Initialize; it is null until then, so Load and the OK handler depend on
        /// Initialize having been called.
        /// </summary>
        private ClientBasicUserCollection _clientBasicUsers;
        private Identity[] _identities;

        public AddBasicUserDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stays null until OK is clicked. It holds only rows that are checked, not read-only, and
        /// whose guid the collection contains.
        /// </summary>
        public Collection<IBasicUser> SelectedBasicUsers { get; private set; }

        public void Initialize(Identity[] identities)
        {
            _clientBasicUsers = new ClientBasicUserCollection(StaticApp.App.VmoClient.ManagementServer);

            _identities = identities;
        }

        /// <summary>
        /// Sorts on the user name column. Any order other than Ascending, including None, sorts
        /// descending. The header glyph is then set to the passed order.
        /// </summary>
        private void SortNames(SortOrder sortOrder)
        {
            DataGridViewColumn sortCol = BasicUserDataGridView.Columns[(int) SelectBasicUserColumns.UserName];

            ListSortDirection direction = sortOrder == SortOrder.Ascending
                                              ?
                                                  ListSortDirection.Ascending
                                              :
                                                  ListSortDirection.Descending;


            BasicUserDataGridView.Sort(sortCol, direction);

            sortCol.HeaderCell.SortGlyphDirection = sortOrder;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            SelectedBasicUsers = new Collection<IBasicUser>();

            foreach (DataGridViewRow row in BasicUserDataGridView.Rows)
            {
                // The cast needs every Select cell to hold a bool; both Load and the new-user
                // handler set one.
                var selected = (bool) row.Cells[(int) SelectBasicUserColumns.Select].Value;

                // Read-only rows are users that are already assigned, so they are skipped even
                // though they show as checked.
                if (selected && !row.ReadOnly)
                {
                    var guid = new Guid((string) row.Cells[(int) SelectBasicUserColumns.Guid].Value);

                    if (_clientBasicUsers.Contains(guid))
                    {
                        SelectedBasicUsers.Add(_clientBasicUsers[guid]);
                    }
                }
            }

            // Setting DialogResult to None keeps the dialog open, overriding the OK result that
            // the designer gives the button.
            if (SelectedBasicUsers.Count == 0)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, BasicUserResources.MsgBoxNoBasicUsersSelected, this);
                DialogResult = DialogResult.None;
                return;
            }

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// These indexes must match the column order in the designer's AddRange: Guid, Select,
        /// UserName.
        /// </summary>
        private static class SelectBasicUserColumns
        {
            public const int Guid = 0;
            public const int Select = 1;
            public const int UserName = 2;
        }

        private void AddBasicUserDialog_Load(object sender, EventArgs e)
        {
            BasicUserDataGridView.Rows.Clear();
            IEnumerator<IBasicUser> enumerator = _clientBasicUsers.GetEnumerator();
            enumerator.Reset();

            while (enumerator.MoveNext())
            {
                IBasicUser user = enumerator.Current;
                var aRow = new DataGridViewRow();
                aRow.CreateCells(BasicUserDataGridView);
                // The guid is stored as upper-case text; the Guid constructor in the OK handler
                // parses it back.
                aRow.Cells[(int) SelectBasicUserColumns.Guid].Value = user.Id.ToString().ToUpper(CultureInfo.CurrentCulture);
                aRow.Cells[(int) SelectBasicUserColumns.Select].Value = false;
                // External users get their name formatted through ExternalSuffix, so the cell text
                // can differ from user.Name.
                aRow.Cells[(int) SelectBasicUserColumns.UserName].Value = user.IsExternal
                                                                             ? string.Format(
                                                                                 CultureInfo.CurrentCulture,
                                                                                 AddInResources.ExternalSuffix,
                                                                                 user.Name)
                                                                             : user.Name;

                if (_identities != null)//mark and disable already assigned users
                {
                    foreach (Identity identity in _identities)
                    {
                        if (identity != null)
                        {
                            // The account name is compared ignoring case, but the domain must
                            // equal "[BASIC]" exactly; for example, account "Operator" matches
                            // user "operator".
                            if (string.Equals(user.Name, identity.AccountName, StringComparison.OrdinalIgnoreCase) &&
                               string.Equals(identity.Domain, "[BASIC]"))
                            {
                                aRow.ReadOnly = true;
                                aRow.Cells[(int) SelectBasicUserColumns.Select].Value = true;
                                aRow.DefaultCellStyle.BackColor = OemResources.Instance.Manager.GridSeparatorBackgroundColor;
                                aRow.DefaultCellStyle.ForeColor = OemResources.Instance.Manager.GridSeparatorForegroundColor;
                            }
                        }
                    }
                }

                BasicUserDataGridView.Rows.Add(aRow);
            }

            // Sorting before selecting row 0 means the first name in alphabetical order is
            // selected.
            SortNames(SortOrder.Ascending);

            if (BasicUserDataGridView.Rows.Count > 0)
            {
                BasicUserDataGridView.Rows[0].Selected = true;
            }
        }

        private void btnNewBasicUser_Click(object sender, EventArgs e)
        {
            using (var dialog = new DialogNewBasicUser())
            {
                dialog.Initialize();
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The new row is checked and editable, so OK includes it whenever the
                    // collection contains its id.
                    int rowno = BasicUserDataGridView.Rows.Add(dialog.BasicUser.Id.ToString().ToUpper(CultureInfo.CurrentCulture), true, dialog.BasicUser.Name);
                    BasicUserDataGridView.Rows[rowno].Selected = true;

                    // Re-sorting with the grid's current order moves the new row, so rowno is
                    // stale. The loop therefore finds the row again by guid in order to scroll to
                    // it.
                    SortNames(BasicUserDataGridView.SortOrder);

                    foreach (DataGridViewRow row in BasicUserDataGridView.Rows)
                    {
                        var guid = new Guid((string)row.Cells[(int)SelectBasicUserColumns.Guid].Value);

                        if(dialog.BasicUser.Id == guid)
                        {
                            BasicUserDataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                            break;
                        }
                    }
                }
            }
        }
    }
}
