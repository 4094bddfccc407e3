using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Common.ResultResponse;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.ReportGpuCounterInstances;

/// <summary>
///     Reports back an empty set of performance counters for the VideoOS Recording Server GPU Performance category.
///     This is done to prevent the connection fail icon in the Server list.
/// </summary>
public record ReportGpuCounterInstancesServerCommand(int DataCollectorId) : SendRequestBase<Result<Unit>>;

/// <summary>
///     Reports back an empty set of performance counters for the VideoOS Recording Server GPU Performance category.
///     This is done to prevent the connection fail icon in the Server list.
/// </summary>
public class
    ReportGpuCounterInstancesServerCommandHandler : IRequestHandler<ReportGpuCounterInstancesServerCommand,
    Result<Unit>>
{
    private readonly IDataCollection _dataCollectorServiceProxy;

    public ReportGpuCounterInstancesServerCommandHandler(IDataCollection dataCollectorServiceProxy)
    {
        _dataCollectorServiceProxy = dataCollectorServiceProxy;
    }

    public Task<Result<Unit>> Handle(ReportGpuCounterInstancesServerCommand request,
        CancellationToken cancellationToken)
    {
        // The counter values are all zero; only their presence matters to the server.
        PerformanceCounterData counters = new PerformanceCounterData(request.DataCollectorId,
            CreateGpuCounterInstances().ToArray());
        // Sending the GPU category with zeroed values keeps the Server list from showing a
        // connection failure for this machine.
        _dataCollectorServiceProxy.AddPerformanceCounterDataWithConfigRefresh(counters);

        Result<Unit> unit = Unit.Value;
        return Task.FromResult(unit);
    }

    /// <summary>
    /// Each call builds three "_total" instances stamped with the current UTC time.
    /// </summary>
    private static List<PerformanceCounterValue> CreateGpuCounterInstances()
    {
        const string categoryName = "VideoOS Recording Server GPU Performance";
        var gpuCounters = new List<PerformanceCounterValue>
        {
            new("_total", "% Decoder Usage", categoryName)
            {
                CalculatedValue = 0.0F, CollectionTime = DateTime.UtcNow, RawValue = 0,
            },
            new("_total", "% Rendering Usage", categoryName)
            {
                CalculatedValue = 0.0F, CollectionTime = DateTime.UtcNow, RawValue = 0,
            },
            new("_total", "% Memory Usage", categoryName)
            {
                CalculatedValue = 0.0F, CollectionTime = DateTime.UtcNow, RawValue = 0,
            },
        };
        return gpuCounters;
    }
}
