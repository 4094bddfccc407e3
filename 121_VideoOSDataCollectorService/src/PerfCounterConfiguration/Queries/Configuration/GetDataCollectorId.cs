/*
 * Answers the query for this collector's id by asking the configuration cache, through its
 * get-or-add method, and placing the returned value in a gRPC response.
 */
using VideoOS.DataCollector.Service.Grpc;
using IConfigurationCache = VideoOS.DataCollector.Service.PerfCounterConfiguration.Commands.RegisterDataCollector.IConfigurationCache;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Queries.Configuration;

public record GetDataCollectorIdQuery() : ReceiveRequestBase<GetDataCollectorIdResponse>;

public class GetDataCollectorIdQueryHandler(IConfigurationCache configurationCache) : IRequestHandler<GetDataCollectorIdQuery, GetDataCollectorIdResponse>
{
    private readonly IConfigurationCache _configurationCache = configurationCache;

    public async Task<GetDataCollectorIdResponse> Handle(GetDataCollectorIdQuery request,
        CancellationToken cancellationToken)
    {
        // The cancellation token is passed to the cache, so a cancelled request stops waiting
        // there and no response is built.
        var response = new GetDataCollectorIdResponse
            { Value = await _configurationCache.GetOrAddDataCollectorIdAsync(cancellationToken) };

        return response;
    }
}
