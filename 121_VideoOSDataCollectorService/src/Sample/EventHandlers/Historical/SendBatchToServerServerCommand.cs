/*
 * A request that pairs a data collector id with counter values; its handler formats each value and
 * forwards the batch, answering Result<Unit>.
 */
using MediatR;
using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Common.ResultResponse;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.Sample.EventHandlers.Historical;

#region using

#endregion

public record SendBatchToServerServerCommand(int DataCollectorId, IEnumerable<PerformanceCounterValue> CounterValues) : SendRequestBase<Result<Unit>>;
