using VideoOS.DataCollector.Service.Common.ResultResponse;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Common.ExtensionMethods;

using MediatR;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.EventHandlers.RefreshActivePerformanceCounters;

/// <summary>
/// This Handler is responsible for the handling of adding Performance Counter Data With Config Refresh
/// </summary>
public class AddPerformanceCounterDataWithConfigRefreshServerCommandHandler : IRequestHandler<AddPerformanceCounterDataWithConfigRefreshServerCommand, Result<Unit>>
{
    #region Private fields

    private readonly IDataCollection _dataCollectorServiceProxy;
    #endregion

    #region Constructor
    /// <summary>
    /// This Constructor is used for the creation of AddPerformanceCounterDataWithConfigRefreshServerCommandHandler.
    /// </summary>
    public AddPerformanceCounterDataWithConfigRefreshServerCommandHandler(IDataCollection dataCollectorServiceProxy)
    {
        _dataCollectorServiceProxy = dataCollectorServiceProxy;
    }

    #endregion
    #region PublicMethods

    /// <summary>
    /// This method is used to Handle the AddPerformanceCounterDataWithConfigRefreshServer command from the DataCollector
    /// </summary>
    /// <param name="request"> RestAPI request</param>
    /// <returns>Task<Result<Unit>></returns>
    public Task<Result<Unit>> Handle(AddPerformanceCounterDataWithConfigRefreshServerCommand request, CancellationToken cancellationToken)
    {
        // Every reading has its instance name normalised before storage, so the stored data holds
        // formatted names rather than the raw ones from the request. ToArray materialises the
        // sequence here, so the formatting runs once before the data is passed on.
        var counterValues = request.CounterValues.Select(i => i.FormatInstanceNameWithId()).ToArray();
        // The readings are stored under the collector id taken from the request.
        var counterData = new PerformanceCounterData(request.DataCollectorId,counterValues);

        //Add performance counter data with the config refresh
        _dataCollectorServiceProxy.AddPerformanceCounterDataWithConfigRefresh(counterData);

        // The proxy call is synchronous and its outcome is not inspected, so this handler always
        // reports success; any exception from the proxy propagates to the caller instead.
        return Task.FromResult(new Result<Unit>());
    }
    #endregion
}
