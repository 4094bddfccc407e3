/*
 * Handles a request to report the installed service applications of a registered collector id. It
 * fetches that id's application list from the proxy, lets the installed-services check set each
 * entry's IsInstalled flag, and sends the updated list back.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Common.ResultResponse;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterServiceApplications;

public record RegisterServiceApplicationsServerCommand(int DataCollectorId) : SendRequestBase<Result<Unit>>;

public class
    RegisterServiceApplicationsServerCommandHandler : IRequestHandler<RegisterServiceApplicationsServerCommand,
    Result<Unit>>
{
    private readonly IDataCollection _dataCollectorServiceProxy;
    private readonly IRegisterInstalledServicesService _registerInstalledServicesService;

    public RegisterServiceApplicationsServerCommandHandler(IDataCollection dataCollectorServiceProxy, IRegisterInstalledServicesService installedServicesService)
    {
        _dataCollectorServiceProxy = dataCollectorServiceProxy;
        _registerInstalledServicesService = installedServicesService;
    }

    public Task<Result<Unit>> Handle(RegisterServiceApplicationsServerCommand request,
        CancellationToken cancellationToken)
    {
        var applicationList = _dataCollectorServiceProxy.GetServiceApplicationList(request.DataCollectorId);
        // The return value is ignored because the entries are changed in place inside the array
        // the proxy returned.
        _registerInstalledServicesService.EnumServiceApplications(ref applicationList);

        _dataCollectorServiceProxy.RegisterServiceApplication(request.DataCollectorId, applicationList);
        // The proxy calls run synchronously, so the handler returns an already completed task
        // holding Unit.
        Result<Unit> unit = Unit.Value;
        return Task.FromResult(unit);
    }
}
