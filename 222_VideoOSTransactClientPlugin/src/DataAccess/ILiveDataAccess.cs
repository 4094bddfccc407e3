/*
 * Contract for a live session on one transaction source, started with a count of preceding lines,
 * read through GetLiveLinesAsync and then stopped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.DataContracts;

namespace VideoOS.Transact.ClientPlugin.DataAccess
{
	public interface ILiveDataAccess
	{
		Guid SourceId { get; }
		Task<IEnumerable<TransactionLine>> StartLiveSessionAsync(int precedingLines, CancellationToken cancellationToken);
		Task StopLiveSessionAsync();
		Task<IEnumerable<TransactionLine>> GetLiveLinesAsync(CancellationToken cancellationToken);
	}
}
