/*
 * Fetches all lines of one transaction of a source from the Transact query service in a single
 * call and returns them as the service delivered them. Unlike the playback access, service
 * exceptions are not caught here and reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.Client;
using VideoOS.Platform.Transact.Services.DataContracts;

namespace VideoOS.Transact.ClientPlugin.DataAccess
{
    public class TransactionDataAccess : ITransactionDataAccess
    {
        private readonly ITransactQueryClient _queryClient;

        public TransactionDataAccess(ITransactQueryClient queryClient)
        {
            _queryClient = queryClient;
        }

        public async Task<IEnumerable<TransactionLine>> GetTransactionAsync(Guid sourceId, long transactionId, CancellationToken cancellationToken)
        {
            var response = await _queryClient.GetLinesForTransactionAsync(new GetLinesForTransactionParameters
            {
                TransactionId = transactionId,
                SourceId = sourceId
            });

            return response.TransactionLines;
        }
    }
}
