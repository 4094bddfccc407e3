namespace VideoOS.Common.Controls.Reporting
{
    /// <summary>
    /// A sections table whose rows are key-value pairs: column 0 holds the section name, column 1
    /// the key and column 2 the value. The report draws the keys in the key font.
    /// </summary>
    public class KeyValueSectionsTable : SectionsTable
    {
        public KeyValueSectionsTable()
        {
            ColumnCount = 3;
        }
    }
}
