using System;
using Microsoft.Data.SqlClient;
using System.Threading.Tasks;

namespace VideoOS.LogServer.DB.ColumnParsers
{
    /// <summary>
    ///     Wrapper for accessing data in a SqlDataReader with "sealed" <see cref="SqlDataReader" /> repkaced by an interface.
    /// </summary>
    internal interface ISqlDataReaderWrapper
    {
        /// <summary>
        ///     Gets the value of a specified column for the current record of this reader.
        /// </summary>
        /// <param name="name">The name of the column to return.</param>
        /// <returns>The value of the column, or <see cref="DBNull" /> if it has no value.</returns>
        object this[string name] { get; }

        /// <summary>
        ///     Advances the System.Data.SqlClient.SqlDataReader to the next record.
        /// </summary>
        Task<bool> ReadAsync();
    }
}
