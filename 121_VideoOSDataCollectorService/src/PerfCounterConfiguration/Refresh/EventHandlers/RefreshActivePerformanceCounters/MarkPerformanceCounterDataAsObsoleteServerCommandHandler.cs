using VideoOS.DataCollector.Service.Common.ResultResponse;
using VideoOS.DataCollector.Service.Entities.DataCollection;

using MediatR;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Refresh.EventHandlers.RefreshActivePerformanceCounters;
/// <summary>
/// This Handler is responsible for the handling of commands  MarkPerformanceCounterDataAsObsoleteServerCommand
/// </summary>
public class MarkPerformanceCounterDataAsObsoleteServerCommandHandler :
    IRequestHandler<MarkPerformanceCounterDataAsObsoleteServerCommand, Result<Unit>>
{
    #region Constructor
    /// <summary>
    /// This Constructor is used for the creation of MarkPerformanceCounterDataAsObsoleteServerCommandHandler.
    /// </summary>
    /// <param name="dataCollectorServiceProxy">DataCollector proxy interface from CollectionService</param>
    public MarkPerformanceCounterDataAsObsoleteServerCommandHandler(IDataCollection dataCollectorServiceProxy)
    {
        _dataCollectorServiceProxy = dataCollectorServiceProxy;
    }
    #endregion
    #region Private fields

    private readonly IDataCollection _dataCollectorServiceProxy;
    #endregion
    #region PublicMethods

    /// <summary>
    /// This method is to handle event MarkPerformanceCounterDataAsObsolete
    /// </summary>
    /// <param name="request"> RestAPI request</param>
    /// <returns>Task<Result<Unit>></returns>
    public Task<Result<Unit>> Handle(MarkPerformanceCounterDataAsObsoleteServerCommand request, CancellationToken cancellationToken)
    {
        // The array from the request is passed to the proxy unchanged, with no filtering,
        // deduplication or name formatting, so the entries must already match the form in which
        // the readings were stored.
        _dataCollectorServiceProxy.MarkPerformanceCounterDataAsObsolete(request.ObsoleteCounterData);
        // The handler does no asynchronous work and always returns an empty successful result; any
        // failure in the proxy surfaces only as an exception.
        return Task.FromResult(new Result<Unit>());
    }
    #endregion
}
