/*
 * Converts between TableClass and MediaDbTableClass in either direction with a direct cast, adding
 * no checks or mapping of its own.
 */
using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Converts between TableClass and MediaDbTableClass.
    /// </summary>
    public static class TableClassConverter
    {
        public static TableClass ToTableClass(MediaDbTableClass mediaDbTableClass)
        {
            return (TableClass)mediaDbTableClass;
        }
        public static MediaDbTableClass ToMediaDbTableClass(TableClass tableClass)
        {
            return (MediaDbTableClass)tableClass;
        }
    }
}
