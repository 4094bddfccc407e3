namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Queries.Configuration;

public record GetConfigurationServerQuery(int DataCollectorId) : SendRequestBase<Result<DataCollectorConfiguration>>;

public class GetConfigurationServerQueryHandler(IDataCollection dataCollectorServiceProxy) : IRequestHandler<GetConfigurationServerQuery, Result<DataCollectorConfiguration>>
{
    private readonly IDataCollection _dataCollectorServiceProxy = dataCollectorServiceProxy;

    public Task<Result<DataCollectorConfiguration>> Handle(GetConfigurationServerQuery request, CancellationToken cancellationToken)
    {        
        var configuration = _dataCollectorServiceProxy.GetDataCollectorConfiguration(request.DataCollectorId);

        // This relies on a conversion from the configuration to Result. An exception from the
        // proxy call reaches the caller instead of becoming a failed result.
        var result = (Result<DataCollectorConfiguration>) configuration;
        return Task.FromResult(result);        
    }
}
