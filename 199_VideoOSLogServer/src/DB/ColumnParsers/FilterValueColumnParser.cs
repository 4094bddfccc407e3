/*
 * Reads every row into a FilterValue holding its FilterId and DisplayValue, in row order and
 * without grouping or removing duplicates.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.DB.ColumnParsers
{
    internal class FilterValueColumnParser : IColumnParser<FilterValue>
    {
        public async Task<IEnumerable<FilterValue>> ExtractAsync(ISqlDataReaderWrapper sqlDataReaderWrapper)
        {
            var filterValues = new List<FilterValue>();

            while (await sqlDataReaderWrapper.ReadAsync())
            {
                // The `as string` casts give null instead of throwing when a column is NULL or
                // holds a non-string value.
                filterValues.Add(new FilterValue()
                {
                    FilterId = sqlDataReaderWrapper["FilterId"] as string,
                    DisplayValue = sqlDataReaderWrapper["DisplayValue"] as string
                });
            }

            return filterValues;
        }
    }
}
