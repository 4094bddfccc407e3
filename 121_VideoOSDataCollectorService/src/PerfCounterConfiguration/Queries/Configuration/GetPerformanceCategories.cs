/*
 * Answers the query for performance counter category names by copying the names the instances
 * service returns into a new gRPC response.
 */
using VideoOS.DataCollector.Service.Grpc;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Queries.Configuration;

public record GetPerformanceCategoriesQuery() : ReceiveRequestBase<GetPerformanceCategoriesResponse>;

public class GetPerformanceCategoriesQueryHandler(
    IPerformanceCounterInstancesService performanceCounterInstancesService) : IRequestHandler<GetPerformanceCategoriesQuery,
    GetPerformanceCategoriesResponse>
{
    private readonly IPerformanceCounterInstancesService _performanceCounterInstancesService = performanceCounterInstancesService;

    public Task<GetPerformanceCategoriesResponse> Handle(GetPerformanceCategoriesQuery request, CancellationToken cancellationToken)
    {
        var categories = new GetPerformanceCategoriesResponse();

        // Names are appended in the order the service yields them. An empty sequence gives a
        // response with an empty list rather than an error.
        categories.Values.AddRange(_performanceCounterInstancesService.GetCategoryNames());

        return Task.FromResult(categories);
    }
}
