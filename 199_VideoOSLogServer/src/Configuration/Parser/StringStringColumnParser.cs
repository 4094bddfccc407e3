using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using VideoOS.LogServer.DB.ColumnParsers;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.Configuration.Parser
{
    /// <summary>
    /// This class provides parsing of columns with the <see cref="KeyValuePair{TKey, TValue}"/> of type <see cref="string"/> and <see cref="string"/> data types from an <see cref="IDataReader"/>.
    /// </summary>
    internal class StringStringColumnParser : IColumnParser<KeyValuePair<string, string>>
    {
        /// <summary>
        /// This method extracts all rows from <see cref="IDataReader"/> for the columns with <see cref="KeyValuePair{TKey, TValue}"/> of type <see cref="string"/> and <see cref="string"/> data types asynchronously.
        /// </summary>
        /// <returns>The <see cref="Task"/>, when completed, the instance will contain a result.</returns>
        public async Task<IEnumerable<KeyValuePair<string, string>>> ExtractAsync(ISqlDataReaderWrapper sqlDataReaderWrapper)
        {
            var result = new List<KeyValuePair<string, string>>();

            while (await sqlDataReaderWrapper.ReadAsync())
            {
                // A DBNull Value throws InvalidCastException, which LoadAsync does not catch.
                result.Add(new KeyValuePair<string, string>((string)sqlDataReaderWrapper["Name"], (string)sqlDataReaderWrapper["Value"]));
            }

            return result;
        }
    }
}
