/*
 * Contract for fetching the lines of one transaction, chosen by its source Guid and transaction
 * id.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.DataContracts;

namespace VideoOS.Transact.ClientPlugin.DataAccess
{
	public interface ITransactionDataAccess
	{
		Task<IEnumerable<TransactionLine>> GetTransactionAsync(Guid sourceId, long transactionId, CancellationToken cancellationToken);
	}
}
