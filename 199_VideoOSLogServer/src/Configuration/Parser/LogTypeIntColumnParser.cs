using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Data;

using VideoOS.LogServer.DB.ColumnParsers;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.Configuration.Parser
{
    /// <summary>
    /// This class provides parsing of columns with the <see cref="KeyValuePair{TKey, TValue}"/> of type <see cref="LogType"/> and <see cref="int"/> data types from an <see cref="IDataReader"/>.
    /// </summary>
    internal class LogTypeIntColumnParser : IColumnParser<KeyValuePair<LogType, int>>
    {
        /// <summary>
        /// This method extracts all rows from <see cref="IDataReader"/> for the columns with <see cref="KeyValuePair{TKey, TValue}"/> of type <see cref="LogType"/> and <see cref="int"/> data types asynchronously.
        /// </summary>
        /// <returns>The <see cref="Task"/>, when completed, the instance will contain a result.</returns>
        public async Task<IEnumerable<KeyValuePair<LogType, int>>> ExtractAsync(ISqlDataReaderWrapper sqlDataReaderWrapper)
        {
            var result = new List<KeyValuePair<LogType, int>>();

            while (await sqlDataReaderWrapper.ReadAsync())
            {
                // The casts require LogTypeId to be tinyint and RetentionDays to be int; other
                // column types or DBNull throw InvalidCastException.
                result.Add(new KeyValuePair<LogType, int>((LogType)(byte)sqlDataReaderWrapper["LogTypeId"], (int)sqlDataReaderWrapper["RetentionDays"]));
            }

            return result;
        }
    }
}
