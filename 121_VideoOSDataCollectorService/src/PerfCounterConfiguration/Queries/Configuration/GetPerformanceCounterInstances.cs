/*
 * For one category name, gets the counter instances from the instances service, maps them with
 * AutoMapper to the gRPC PerformanceCounterInstance type, and returns them in a response.
 */
using AutoMapper;
using VideoOS.DataCollector.Service.Grpc;

namespace VideoOS.DataCollector.Service.PerfCounterConfiguration.Queries.Configuration;

public record GetPerformanceCounterInstancesQuery(string CategoryName) : ReceiveRequestBase<
    GetPerformanceCounterInstancesResponse>;

public class GetPerformanceCounterInstancesQueryHandler(
    IPerformanceCounterInstancesService performanceCounterInstancesService,
    IMapper mapper) : IRequestHandler<GetPerformanceCounterInstancesQuery, GetPerformanceCounterInstancesResponse>
{
    private readonly IPerformanceCounterInstancesService _performanceCounterInstancesService = performanceCounterInstancesService;
    private readonly IMapper _mapper = mapper;

    public Task<GetPerformanceCounterInstancesResponse> Handle(GetPerformanceCounterInstancesQuery request, CancellationToken cancellationToken)
    {
        // The null-forgiving operator only silences the compiler warning. A null category name
        // still reaches the service unchanged.
        var counterInstances = _performanceCounterInstancesService.GetPerformanceCounterInstances(request.CategoryName!);
            
        // This needs an AutoMapper map configured from the service's instance type to
        // PerformanceCounterInstance, or mapping fails at runtime.
        var mappedCounterInstances = _mapper.Map<PerformanceCounterInstance[]>(counterInstances);

        var response = new GetPerformanceCounterInstancesResponse();
            
        // The whole mapped array is passed to Add in a single call.
        response.Values.Add(mappedCounterInstances);

        return Task.FromResult(response);
    }
}
