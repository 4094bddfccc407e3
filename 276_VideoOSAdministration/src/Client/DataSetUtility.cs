using System;
using System.Data;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Helpers for the configuration and security data sets before their changes are sent.
    /// </summary>
    internal static class DataSetUtility
    {
        private const string LastModifiedColumn = "LastModified";

        /// <summary>
        /// Stamps the LastModified column of the added and modified rows with the current UTC time,
        /// and of every row when allRows is set, so that the server sees which rows changed last.
        /// </summary>
        public static void UpdateLastModified(DataSet dataSet, bool allRows)
        {
            DateTime now = DateTime.UtcNow;
            foreach (DataTable table in dataSet.Tables)
            {
                if (!table.Columns.Contains(LastModifiedColumn))
                {
                    continue;
                }
                foreach (DataRow row in table.Rows)
                {
                    if (allRows ? row.RowState != DataRowState.Deleted : (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified))
                    {
                        row[LastModifiedColumn] = now;
                    }
                }
            }
        }
    }
}
