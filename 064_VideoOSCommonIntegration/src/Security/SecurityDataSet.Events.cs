/*
 * Adds a single change notification for the whole data set, and a role lookup on the enterprise
 * server permission table. When the first handler is added to DataChanged, RowChanged and
 * RowDeleted of every table present at that moment are hooked to RaiseDataChanged.
 * RaiseDataChanged then forwards the table's event, with the table as sender, to every current
 * handler.
 */
using System;
using System.Data;
using System.Linq;

namespace VideoOS.Common.Integration.Security
{
    public partial class SecurityDataSet
    {
        private EventHandler<DataRowChangeEventArgs> _dataChanged;

        /// <summary>
        /// Raised when a row of any table is changed, added or deleted.
        /// </summary>
        public event EventHandler<DataRowChangeEventArgs> DataChanged
        {
            add
            {
                if (_dataChanged == null)
                {
                    foreach (DataTable table in Tables)
                    {
                        table.RowChanged += RaiseDataChanged;
                        table.RowDeleted += RaiseDataChanged;
                    }
                }
                _dataChanged += value;
            }
            remove
            {
                _dataChanged -= value;
            }
        }

        private void RaiseDataChanged(object sender, DataRowChangeEventArgs e)
        {
            _dataChanged?.Invoke(sender, e);
        }

        public partial class SecurityPermissionsEnterpriseServerDataTable
        {
            /// <summary>
            /// The enterprise server permission rows of one role.
            /// </summary>
            public SecurityPermissionsEnterpriseServerRow[] FindByRole(Guid roleId)
            {
                string id = roleId.ToString();
                // Guid.ToString gives the hyphenated lowercase form, and OrdinalIgnoreCase lets
                // ids stored in upper case match. Deleted rows are skipped because reading their
                // fields throws.
                return this.Where(r => r.RowState != DataRowState.Deleted && string.Equals(r.IDRole, id, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
        }
    }
}
