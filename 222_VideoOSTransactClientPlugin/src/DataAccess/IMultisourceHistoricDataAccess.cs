/*
 * Contract for reading historic transaction lines from any source chosen by Guid. The anchor is
 * either a UTC time or a line id, and the counts give how many lines to fetch before and after it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Services.DataContracts;

namespace VideoOS.Transact.ClientPlugin.DataAccess
{
	public interface IMultisourceHistoricDataAccess
	{
		Task<IEnumerable<TransactionLine>> GetLinesForSourceByTimeAsync(Guid sourceId, DateTime utcTime, int countBefore,
			int countAfter, CancellationToken cancellationToken);

		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ByLine",
			Justification = "We really mean BY LINE")]
		Task<IEnumerable<TransactionLine>> GetLinesForSourceByLineIdAsync(Guid sourceId, long lineId, int countBefore, int countAfter,
			CancellationToken cancellationToken);
	}
}
