/*
 * Reads historic transaction lines for any source from the Transact query client. Each method
 * copies its arguments into a parameter object and returns the lines from the result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.Client;
using VideoOS.Platform.Transact.Services.DataContracts;

namespace VideoOS.Transact.ClientPlugin.DataAccess
{
    internal class OnlineMultisourceHistoricDataAccess : IMultisourceHistoricDataAccess
    {
        private ITransactQueryClient _queryClient;

        public OnlineMultisourceHistoricDataAccess(ITransactQueryClient queryClient)
        {
            _queryClient = queryClient;
        }

        /// <summary>
        /// Asks for up to countBefore lines before and countAfter lines after the given line id.
        /// The export code calls it with 0 and 1000 to page forward.
        /// </summary>
        public async Task<IEnumerable<TransactionLine>> GetLinesForSourceByLineIdAsync(Guid sourceId, long lineId, int countBefore, int countAfter, CancellationToken cancellationToken)
        {
            var parameters = new GetLinesForSourceByLineIdParameters
            {
                SourceId = sourceId,
                LineId = lineId,
                CountBefore = countBefore,
                CountAfter = countAfter
            };
            // ConfigureAwait(false) frees the continuation from the caller's synchronization
            // context, which matters because the export code blocks on these tasks with Wait and
            // Result.
            var transactionLinesResult = await _queryClient.GetLinesForSourceByLineIdAsync(parameters).ConfigureAwait(false);
            return transactionLinesResult.TransactionLines;
        }

        /// <summary>
        /// Same as the line id lookup, but anchored on a UTC time; the export uses it for the first
        /// page of each interval.
        /// </summary>
        public async Task<IEnumerable<TransactionLine>> GetLinesForSourceByTimeAsync(Guid sourceId, DateTime utcTime, int countBefore, int countAfter, CancellationToken cancellationToken)
        {
            var parameters = new GetLinesForSourceByTimeParameters
            {
                SourceId = sourceId,
                UtcTime = utcTime,
                CountBefore = countBefore,
                CountAfter = countAfter
            };
            var transactionLinesResult = await _queryClient.GetLinesForSourceByTimeAsync(parameters).ConfigureAwait(false);
            return transactionLinesResult.TransactionLines;
        }
    }
}
