/*
 * Answers a live counter request by expanding the requested category, counter and instance into
 * concrete counter instances, then making sure each has a collector in the shared live counter
 * repository. Existing collectors take the request's sample frequency and are reactivated if the
 * live sampling handler had marked them inactive; missing ones are created and added. Each
 * collector's current value is then read, unknown values are dropped, and the rest are mapped into
 * the response.
 */
using System.Diagnostics;
using System.Globalization;
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using VideoOS.DataCollector.Service.Entities;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Grpc;
using VideoOS.DataCollector.Service.Persistence;
using VideoOS.DataCollector.Service.Sample.Services;
using VideoOS.DataCollector.Service.Services;

namespace VideoOS.DataCollector.Service.Sample.Queries;

public class GetPerformanceCounterValuesQueryHandler : IRequestHandler<GetPerformanceCounterValuesQuery, GetPerformanceCounterValuesResponse>
{
    private readonly IPerformanceCounterInstancesService _performanceCounterInstancesService;
    private readonly ILiveCounterRepository _liveCounterRepository;
    private readonly PerformanceCounterReaderService _reader;
    private readonly IMapper _mapper;
    private readonly ILogger<GetPerformanceCounterValuesQueryHandler> _logger;

    public GetPerformanceCounterValuesQueryHandler(
        IPerformanceCounterInstancesService performanceCounterInstancesService,
        ILiveCounterRepository liveCounterRepository,
        PerformanceCounterReaderService reader,
        IMapper mapper,
        ILogger<GetPerformanceCounterValuesQueryHandler> logger)
    {
        _performanceCounterInstancesService = performanceCounterInstancesService;
        _liveCounterRepository = liveCounterRepository;
        _reader = reader;
        _mapper = mapper;
        _logger = logger;
    }

    public Task<GetPerformanceCounterValuesResponse> Handle(GetPerformanceCounterValuesQuery request, CancellationToken cancellationToken)
    {
        var configurationToAdd = new PerformanceCounterConfiguration(new PerformanceCounterInstance(request.InstanceName, request.CounterName, request.CategoryName),
            request.SampleFrequency);
        var cat = new PerformanceCounterCategory(configurationToAdd.CounterInstance.CategoryName);
        // The result can hold several instances, and each one's Path is the key under which its
        // live collector is stored.
        var newInstances = _performanceCounterInstancesService.GetConfiguredPerformanceCounterInstances(cat, configurationToAdd);

        var counterValues = new List<PerformanceCounterValue>();

        foreach (var instance in newInstances.Values)
        {
            if (_liveCounterRepository.Counters.TryGetValue(instance.Path, out var collector))
            {
                // The latest request wins: its frequency replaces one set by an earlier client for
                // the same path.
                if (collector.SampleFrequency != configurationToAdd.SampleFrequency)
                    collector.SampleFrequency = configurationToAdd.SampleFrequency;

                if (!collector.Active)
                {
                    // Setting Active again undoes the inactivity flag set by the live sampling
                    // handler, and sampling right away gives GetValue below a fresh reading.
                    collector.Active = true;
                    collector.SampleData(DateTime.UtcNow, _reader);
                    var msg = string.Format(CultureInfo.InvariantCulture, "Re-activated live counter scheduled for removal: {0}", instance.Path);
                    _logger.LogInformation(msg);
                }
            }
            else
            {
                collector = new PerformanceCounterCollector(instance);
                // If another caller added the same path first, TryAdd keeps that entry, and this
                // local collector is used only for this response.
                _liveCounterRepository.Counters.TryAdd(collector.Path, collector);
                var msg = string.Format(CultureInfo.InvariantCulture, "Created new live counter: {0}", instance.Path);
                _logger.LogInformation(msg);
            }

            var val = collector.GetValue(_reader);
            // Unknown values are dropped, so the response can list fewer values than there are
            // instances, or none.
            if (val is not UnknownPerformanceCounterValue)
                counterValues.Add(val);
        }

        var response = _mapper.Map<GetPerformanceCounterValuesResponse>(counterValues);
        return Task.FromResult(response);
    }
}
