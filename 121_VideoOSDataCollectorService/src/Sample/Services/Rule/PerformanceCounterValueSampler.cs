/*
 * Samples one active performance counter by its path. It looks the collector up in
 * IActivePerformanceCounterRepository, runs its sampling step and reads its value through the
 * shared PerformanceCounterReaderService, then maps the result into a PerformanceCounterSample.
 * The results come back as already-completed tasks, so the work runs synchronously on the caller's
 * thread.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;
using VideoOS.DataCollector.Service.Rule.Entities.Sample;
using VideoOS.DataCollector.Service.Persistence;
using VideoOS.DataCollector.Service.Entities;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;
using VideoOS.DataCollector.Service.Configuration;
using VideoOS.DataCollector.Service.Sample.Services;

namespace VideoOS.DataCollector.Service.Sample.Services.Rule;
public class PerformanceCounterValueSampler : IPerformanceCounterValueSampler
{
    private readonly IActivePerformanceCounterRepository _repository;
    private readonly PerformanceCounterReaderService _readerService;

    public PerformanceCounterValueSampler(IActivePerformanceCounterRepository repository, PerformanceCounterReaderService readerService)
    {
        _repository = repository;
        _readerService = readerService;
    }

    public Task<PerformanceCounterSample> Sample(string counterPath)
    {
        // An unknown path gives a null sample, and a path stored with a null collector also ends
        // as null through the null-conditional calls and Map.
        if (_repository.Counters.TryGetValue(counterPath, out PerformanceCounterCollector counter))
        {
            // SampleData runs before GetValue, so the value is read after the refresh step.
            counter?.SampleData(_readerService);
            PerformanceCounterValue value = counter?.GetValue(_readerService);
            return Task.FromResult(Map(value));
        }

        return Task.FromResult<PerformanceCounterSample>(null); //When Counter can't be found
    }
        
    private PerformanceCounterSample Map(PerformanceCounterValue value)
    {
        if(value == null)
        {
            return null;
        }
        // UnknownPerformanceCounterValue results are mapped like any other value.
        return new PerformanceCounterSample(value.CategoryName, value.CounterName, value.InstanceName, value.CollectionTime, value.RawValue, value.CalculatedValue);
    }
}
