using System.Collections.Generic;

namespace VideoOS.Event.Server.Security.Fips
{
    /// <summary>
    /// Internal interface for managing fips migration custom info table
    /// </summary>
    public interface IFipsMigrationTableManager
    {
        /// <summary>
        /// Verifies if table is stored in custom info
        /// </summary>
        bool Exists();

        /// <summary>
        /// Creates a new table
        /// </summary>
        void Create(IEnumerable<KeyValuePair<string, string>> values);

        /// <summary>
        /// Drops the table
        /// </summary>
        void Remove();
    }
}
