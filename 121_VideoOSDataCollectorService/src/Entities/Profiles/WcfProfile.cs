/*
 * Registers two-way AutoMapper maps between the WCF contract types under
 * WebService.Common.DataCollectorService and the service's own entities of the same names. The
 * maps cover counter data and values, state changes and rules, collector and counter
 * configuration, historic samples, service applications and machine properties. No member is
 * configured explicitly, so every map depends on AutoMapper matching members by name. A type pair
 * only converts in the direction that a CreateMap line declares.
 */
using AutoMapper;

using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.Entities.Profiles;

/// <summary>
/// AutoMapper profile for WCF DTO mappings.
/// </summary>
public class WcfProfile : Profile
{
    public WcfProfile()
    {
        // Each pair of lines declares both directions; removing one leaves AutoMapper unable to
        // map that way at runtime.
        CreateMap<WebService.Common.DataCollectorService.PerformanceCounterData, PerformanceCounterData>();
        CreateMap<PerformanceCounterData, WebService.Common.DataCollectorService.PerformanceCounterData>();

        CreateMap<WebService.Common.DataCollectorService.PerformanceCounterValue, PerformanceCounterValue>();
        CreateMap<PerformanceCounterValue, WebService.Common.DataCollectorService.PerformanceCounterValue>();

        // CounterStateChangeData is a positional record, so mapping into it goes through its
        // constructor, whose parameter names must match the WCF type's members.
        CreateMap<WebService.Common.DataCollectorService.CounterStateChangeData, CounterStateChangeData>();
        CreateMap<CounterStateChangeData, WebService.Common.DataCollectorService.CounterStateChangeData>();

        CreateMap<WebService.Common.DataCollectorService.CounterStateRulesConfiguration, CounterStateRulesConfiguration >();
        CreateMap<CounterStateRulesConfiguration, WebService.Common.DataCollectorService.CounterStateRulesConfiguration>();

        CreateMap<WebService.Common.DataCollectorService.CounterStateRuleConfiguration, CounterStateRuleConfiguration>();
        CreateMap<CounterStateRuleConfiguration, WebService.Common.DataCollectorService.CounterStateRuleConfiguration>();

        CreateMap<WebService.Common.DataCollectorService.DataCollectorConfiguration, DataCollectorConfiguration>();
        CreateMap<DataCollectorConfiguration, WebService.Common.DataCollectorService.DataCollectorConfiguration>();

        CreateMap<WebService.Common.DataCollectorService.PerformanceCounterConfiguration, PerformanceCounterConfiguration>();
        CreateMap<PerformanceCounterConfiguration, WebService.Common.DataCollectorService.PerformanceCounterConfiguration>();

        // Unlike the gRPC profile, no enum or time conversion is configured here, so the WCF
        // members must have types that AutoMapper can convert by default.
        CreateMap<WebService.Common.DataCollectorService.PerformanceCounterInstance, PerformanceCounterInstance>();
        CreateMap<PerformanceCounterInstance, WebService.Common.DataCollectorService.PerformanceCounterInstance>();

        CreateMap<WebService.Common.DataCollectorService.HistoricSampleRequestData, HistoricSampleRequestData>();
        CreateMap<HistoricSampleRequestData, WebService.Common.DataCollectorService.HistoricSampleRequestData>();

        CreateMap<WebService.Common.DataCollectorService.HistoricSample, HistoricSample>();
        CreateMap<HistoricSample, WebService.Common.DataCollectorService.HistoricSample>();

        CreateMap<WebService.Common.DataCollectorService.ServiceApplication, ServiceApplication>();
        CreateMap<ServiceApplication, WebService.Common.DataCollectorService.ServiceApplication>();

        CreateMap<WebService.Common.DataCollectorService.MachineProperty, MachineProperty>();
        CreateMap<MachineProperty, WebService.Common.DataCollectorService.MachineProperty>();
    }
}
