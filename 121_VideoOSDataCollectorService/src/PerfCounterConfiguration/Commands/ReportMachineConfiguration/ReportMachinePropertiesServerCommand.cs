/*
 * Handles the command that sends this machine's current properties to the data collection service
 * for a given collector id, then returns an empty success result.
 */
namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.ReportMachineConfiguration;

public record ReportMachinePropertiesServerCommand(int DataCollectorId) : SendRequestBase<Result<Unit>>;

public class ReportMachinePropertiesServerCommandHandler(
        IDataCollection dataCollectorServiceProxy,
        IMachineProperties machineProperties)
    : IRequestHandler<ReportMachinePropertiesServerCommand, Result<Unit>>
{
    private readonly IDataCollection _dataCollectorServiceProxy = dataCollectorServiceProxy;
    private readonly IMachineProperties _machineProperties = machineProperties;

    public Task<Result<Unit>> Handle(ReportMachinePropertiesServerCommand request, CancellationToken cancellationToken)
    {
      // Properties is read at handle time, so the snapshot is fresh for each command. An exception
      // from the proxy propagates to the caller and never becomes a result.
      _dataCollectorServiceProxy.UpdateMachineProperties(request.DataCollectorId, _machineProperties.Properties);

        var response = (Result<Unit>) default(Unit);
        return Task.FromResult(response);
    }
}
