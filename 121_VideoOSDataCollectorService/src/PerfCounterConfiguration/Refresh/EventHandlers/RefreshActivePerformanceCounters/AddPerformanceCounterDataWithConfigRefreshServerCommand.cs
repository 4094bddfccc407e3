/*
 * Defines the request sent through the mediator to submit performance counter values for one data
 * collector, answered with a unit result.
 */
using System.Collections.Generic;
using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Common.ResultResponse;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.EventHandlers.RefreshActivePerformanceCounters;

public record AddPerformanceCounterDataWithConfigRefreshServerCommand(
    int DataCollectorId,
    IEnumerable<PerformanceCounterValue> CounterValues) : SendRequestBase<Result<MediatR.Unit>>();
