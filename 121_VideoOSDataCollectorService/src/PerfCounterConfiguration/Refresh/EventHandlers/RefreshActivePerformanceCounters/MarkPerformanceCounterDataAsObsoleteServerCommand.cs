using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Common.ResultResponse;

using MediatR;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.EventHandlers.RefreshActivePerformanceCounters;

/// <summary>
/// Command to mark stored performance counter data as obsolete.
/// </summary>
/// <param name="ObsoleteCounterData">The performance counter data to mark as obsolete.</param>
public record MarkPerformanceCounterDataAsObsoleteServerCommand(string[] ObsoleteCounterData) : SendRequestBase<Result<Unit>>;
