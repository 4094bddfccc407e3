using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Wrapper class that encapsulates the Table that it is wrapping.
    /// </summary>
    public class DatabaseTable
    {
        private readonly VideoOS.Database.Table table;

        public DatabaseTable(VideoOS.Database.Table table)
        {
            this.table = table;
        }

        /// <summary>
        /// Returns true if a column exists in the table.
        /// </summary>
        public bool ColumnExists(Guid columnId)
        {
            // An empty column list returns false.
            string[] columnNames = table.ListColumnNames();
            string columnName = columnId.ToString();
            foreach (string name in columnNames)
            {
                // Guid.ToString() yields lowercase hyphenated form, so the case-insensitive match
                // also finds columns stored with uppercase hex digits.
                if (string.Equals(columnName, name, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }
}
