/*
 * Serves the live data collector gRPC contract by turning each incoming request into a MediatR
 * query or command, sending it, and returning the handler's result as the gRPC response. For the
 * queries, the handlers must therefore produce the protobuf response types themselves. Only the
 * rule configuration update uses AutoMapper, to convert the protobuf update list into local
 * entities before the command is built. IsAlive is the one call that answers without going through
 * the mediator.
 */
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Grpc;
using VideoOS.DataCollector.Service.PerfCounterConfiguration.Queries.Configuration;
using VideoOS.DataCollector.Service.Rule.RuleConfiguration.Commands;
using VideoOS.DataCollector.Service.Sample.Queries;
using AutoMapper;


namespace VideoOS.DataCollector.Service.Services;

/// <summary>
/// The attribute covers every method of the class, so callers must pass the host's authentication
/// before any handler runs.
/// </summary>
[Authorize]
public class DataCollectorGrpcService : LiveDataCollectorService.LiveDataCollectorServiceBase
{
    private readonly IMediator _mediator;
    private readonly IMapper _mapper;

    public DataCollectorGrpcService(IMediator mediator, IMapper mapper)
    {
        _mediator = mediator;
        _mapper = mapper;
    }

    public override async Task<GetDataCollectorIdResponse> GetDataCollectorId(Empty request, ServerCallContext context)
    {
        var query = new GetDataCollectorIdQuery();
        var result = await _mediator.Send(query);
        return result;
    }

    public override async Task<GetPerformanceCategoriesResponse> GetPerformanceCategories(Empty request, ServerCallContext context)
    {
        var query = new GetPerformanceCategoriesQuery();
        var result = await _mediator.Send(query);
        return result;
    }

    public override async Task<GetPerformanceCounterInstancesResponse> GetPerformanceCounterInstances(GetPerformanceCounterInstancesRequest request, ServerCallContext context)
    {
        var query = new GetPerformanceCounterInstancesQuery(request.CategoryName);
        var result = await _mediator.Send(query);
        return result;
    }

    public override async Task<GetPerformanceCounterValuesResponse> GetPerformanceCounterValues(GetPerformanceCounterValuesRequest request, ServerCallContext context)
    {
        // Request fields are copied into the query as they arrive. Nothing is checked here, so
        // empty names or a zero frequency reach the handler unchanged.
        var query = new GetPerformanceCounterValuesQuery(request.CategoryName, request.CounterName, request.InstanceName, request.SampleFrequency);
        var result = await _mediator.Send(query);
        return result;
    }

    public override Task<IsAliveResponse> IsAlive(Empty request, ServerCallContext context)
    {
        // If we can reach this code the service is deemed "alive".
        var response = new IsAliveResponse { Value = true };
        return Task.FromResult(response);
    }

    public override async Task<Empty> PostUpdatedCounterStateRuleConfigurations(PostUpdatedCounterStateRuleConfigurationsRequest request, ServerCallContext context)
    {
        // The protobuf update collection is mapped to an array of local update entities, which
        // needs that map in the mapper configuration.
        var command = new PostUpdatedCounterStateRuleConfigurationsCommand(_mapper.Map<CounterStateRulesConfigurationUpdate[]>(request.RuleConfigUpdates));
        // The handler's result is discarded and an Empty reply is always sent. An exception from
        // the handler still fails the gRPC call.
        _ = await _mediator.Send(command);

        return new Empty();
    }
}
