/*
 * Defines the register request and its handler. The handler forwards the host name, version and
 * ids to the data collection proxy and returns the id it gets back as a Result.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Common.ResultResponse;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector;

public record RegisterDataCollectorServerCommand(string HostName, int DataCollectorVersion, string ApplicationId, string ClusterAddress, string ClusterApplicationId) : SendRequestBase<Result<int>>;

public class RegisterDataCollectorServerCommandHandler : IRequestHandler<RegisterDataCollectorServerCommand, Result<int>>
{
    private readonly IDataCollection _dataCollectorServiceProxy;

    public RegisterDataCollectorServerCommandHandler(IDataCollection dataCollectorServiceProxy)
    {
        _dataCollectorServiceProxy = dataCollectorServiceProxy;
    }

    public Task<Result<int>> Handle(RegisterDataCollectorServerCommand request, CancellationToken cancellationToken)
    {
        int result;
        // An empty cluster address selects plain registration by application id; otherwise the
        // cluster variant is called, which also takes the cluster application id.
        if (string.IsNullOrEmpty(request.ClusterAddress))
        {
            result = _dataCollectorServiceProxy.RegisterDataCollectorWithVersion(
                request.ApplicationId, request.HostName, request.DataCollectorVersion);
        }
        else
        {
            result = _dataCollectorServiceProxy.RegisterDataCollectorNewApplicationId(
                request.ClusterApplicationId, request.ApplicationId, request.HostName, request.DataCollectorVersion);
        }
        // The proxy call is synchronous; the int converts implicitly to Result<int> and is wrapped
        // in a completed task.
        Result<int> unit = result;
        return Task.FromResult(unit);
    }
}
