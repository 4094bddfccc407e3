using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Reads of the procedures' geography columns, which they return as their text form (the *String columns).
    /// </summary>
    internal static class SqlColumnBinderExtensions
    {
        /// <summary>
        /// The position's Well Known Text ("POINT (x y)"), or null where none is stored.
        /// </summary>
        public static string GetGeographyString(this DatabaseColumnBinder binder, DatabaseDataReader reader)
        {
            return binder.GetString(reader, true);
        }
    }
}
