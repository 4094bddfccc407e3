using System;
using System.Linq;
using VideoOS.Administration.Controls.Properties;
using System.Windows.Forms;

namespace VideoOS.Administration.Controls.LocalExtensions
{
    /// <summary>
    /// This class implements common code that make DataGridViews common, it is not a control that can be used directly in a form
    /// Since it is not desirable to inherit from the DataGridView, this methods will work as extension methods to the DataGridView
    ///  </summary>
    public static class DataGridViewExtensions
    {
        /// <summary>
        /// Set specific color when the control is in focus ("Highlight" and "HighlightText") and when not in focus ("Control" and "WindowText")
        /// </summary>
        /// <param name="dataGridView"></param>
        public static void UpdateRowSelectColors(this DataGridView dataGridView)
        {
            if (dataGridView == null)
                throw new ArgumentNullException("dataGridView");

            // Focused colours use Highlight; unfocused ones use Control, so the selection still
            // shows but looks inactive. This must be called again whenever focus changes.
            if (dataGridView.Focused)
            {
                dataGridView.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Highlight);
                dataGridView.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.HighlightText);
            }
            else
            {
                dataGridView.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);
                dataGridView.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
            }
        }

        /// <summary>
        /// Select a row based on selection where method finds the ID
        /// </summary>
        /// <param name="dataGridView"></param>
        /// <param name="columnName">column name for column containing id (such as "ID")</param>
        /// <param name="selectedId">the ID to search for</param>
        public static void SelectRow<T>(this DataGridView dataGridView, string columnName, T selectedId) where T : IEquatable<T>
        {
            if (dataGridView == null)
                throw new ArgumentNullException("dataGridView");

            DataGridViewRow selectedRow = null;

            // First select the row for the ID or select first row
            if (dataGridView.Rows.Count > 0)
            {
                // Each row's DataBoundItem must be a DataRowView, and a DBNull or null cell in the
                // column throws on the cast or the Equals call.
                selectedRow = dataGridView.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.GetValue<T>(columnName).Equals(selectedId));
                if (selectedRow == null)
                {
                    // If no row matches the ID, the first row is selected instead.
                    selectedRow = dataGridView.Rows.Cast<DataGridViewRow>().FirstOrDefault();
                }
                
                selectedRow.Selected = true;

                // Selecting the row doesn't scroll to the row and if scrolled down it seems to sort of make the row seem selected - but it isn't
                // By making the first visible cell the current cell it shows the select color and thus is using the desired zero scroll.
                dataGridView.CurrentCell = selectedRow.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            }
        }

        /// <summary>
        /// Select a row based on selection
        /// </summary>
        /// <param name="dataGridView"></param>
        /// <returns>the selected row - or null</returns>
        public static DataGridViewRow GetSelectedRow(this DataGridView dataGridView)
        {
            if (dataGridView == null)
                throw new ArgumentNullException("dataGridView");

            DataGridViewSelectedRowCollection selectedRows = dataGridView.SelectedRows;
            // No selection and multiple selections are both treated as "none".
            if (selectedRows.Count != 1)
                return null;
            return selectedRows[0];
        }

        /// <summary>
        /// Return the value for a column in the specific row
        /// </summary>
        /// <param name="row"></param>
        /// <param name="columnName">The column to return the value for</param>
        /// <returns>the value for the column in the row - expects a cast</returns>
        public static T GetValue<T>(this DataGridViewRow row, string columnName)
        {
            if (row == null)
                throw new ArgumentNullException("row");

            var dataRowView = (System.Data.DataRowView)row.DataBoundItem;
            // The cast is unboxing, so T must match the column's stored type exactly, for example
            // int for an Int32 column and not long.
            return (T)(dataRowView.Row[columnName]);
        }

        /// <summary>
        /// Return the value for a column in the specific row if only one row is selected
        /// </summary>
        /// <param name="dataGridView"></param>
        /// <param name="columnName">The column to return the value for</param>
        /// <param name="value">The value returned</param>
        /// <returns>true - if one row is selected and the value is found in the row</returns>
        public static bool TryGetSelectedRowValue<T>(this DataGridView dataGridView, string columnName, out T value)
        {
            if (dataGridView == null)
                throw new ArgumentNullException("dataGridView");

            DataGridViewRow row = dataGridView.GetSelectedRow();
            if (row == null)
            {
                value = default(T);
                return false;
            }

            value = row.GetValue<T>(columnName);
            return true;
        }

        #region Empty the data
        /// <summary>
        /// Empty the data
        /// </summary>
        /// <param name="dataGridView"></param>
        public static void ClearDataSource(this DataGridView dataGridView)
        {
            if (dataGridView == null)
                throw new ArgumentNullException("dataGridView");

            ((System.Data.DataTable)dataGridView.DataSource).Clear();
        }
        #endregion Empty the data
    }

}
