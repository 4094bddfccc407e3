/*
 * Contract for historic data tied to one source: lines around a timestamp, transaction summaries
 * within a time range, and Close to release it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.DataContracts;

namespace VideoOS.Transact.ClientPlugin.DataAccess
{
	public interface ISingleSourceHistoricDataAccess
	{
		Guid SourceId { get; }

		Task<IEnumerable<TransactionLine>> GetLinesAsync(DateTime timestamp, int preceding, int following, CancellationToken cancellationToken);

		Task<IEnumerable<TransactionInfo>> GetTransactionsInfoAsync(DateTime beginTime, DateTime endTime, CancellationToken cancellationToken);

		void Close();
	}
}
