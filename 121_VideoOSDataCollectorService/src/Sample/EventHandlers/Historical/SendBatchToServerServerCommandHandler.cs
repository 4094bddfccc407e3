/*
 * Turns a batch request into a PerformanceCounterData payload and hands it to the IDataCollection
 * proxy in one synchronous call.
 */
using MediatR;
using VideoOS.DataCollector.Service.Common.ExtensionMethods;
using VideoOS.DataCollector.Service.Common.ResultResponse;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.Sample.EventHandlers.Historical;

public class SendBatchToServerServerCommandHandler : IRequestHandler<SendBatchToServerServerCommand, Result<Unit>>
{
    private readonly IDataCollection _dataCollectorServiceProxy;

    public SendBatchToServerServerCommandHandler(IDataCollection dataCollectorServiceProxy)
    {
        _dataCollectorServiceProxy = dataCollectorServiceProxy;
    }

    public Task<Result<Unit>> Handle(SendBatchToServerServerCommand request, CancellationToken cancellationToken)
    {
        // ToArray enumerates CounterValues once, so a lazy sequence is read a single time before
        // the payload is built.
        var items = request.CounterValues.Select(i => i.FormatInstanceNameWithId()).ToArray();
        var data = new PerformanceCounterData(request.DataCollectorId, items);
        _dataCollectorServiceProxy.AddPerformanceCounterData(data);
        // The reply is default(Result<Unit>) whatever the proxy did; because Handle is not async,
        // a proxy exception is thrown to the caller rather than stored in a task.
        return Task.FromResult(default(Result<Unit>));
    }
}
