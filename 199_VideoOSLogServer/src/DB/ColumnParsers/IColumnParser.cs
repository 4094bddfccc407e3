using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.LogServer.DB.ColumnParsers
{
    /// <summary>
    /// Interface for result set parsers.
    /// </summary>
    /// <typeparam name="T">Type to extract.</typeparam>
    internal interface IColumnParser<T>
    {
        /// <summary>
        /// Extracts all values in the provided data row. Works on column name, not type.
        /// </summary>
        /// <param name="sqlDataReaderWrapper">With datarow and columns to iterate.</param>
        Task<IEnumerable<T>> ExtractAsync(ISqlDataReaderWrapper sqlDataReaderWrapper);
    }
}
