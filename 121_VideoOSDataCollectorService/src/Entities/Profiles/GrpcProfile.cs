/*
 * Registers AutoMapper maps in both directions between the service's counter entities and the gRPC
 * message types. Times are converted between DateTime and protobuf Timestamp, and enums are
 * converted by their numeric value. A nested converter turns a collection of counter values into a
 * single response message by reusing the value map.
 */
using AutoMapper;

using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.Entities.Profiles;

/// <summary>
/// AutoMapper profile for gRPC DTO mappings.
/// </summary>
public class GrpcProfile : Profile
{
    public GrpcProfile()
    {
        CreateMap<Grpc.PerformanceCounterValue, PerformanceCounterValue>()
            .ForMember(dest => dest.CollectionTime, opt => opt.MapFrom(src => src.CollectionTime.ToDateTime()));

        CreateMap<PerformanceCounterValue, Grpc.PerformanceCounterValue>()
            .ForMember(dest => dest.CollectionTime, opt => opt.MapFrom(src => Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(src.CollectionTime)));

        CreateMap<IEnumerable<PerformanceCounterValue>, Grpc.GetPerformanceCounterValuesResponse>().ConvertUsing<GetPerformanceCounterValuesResponseConverter>();

        CreateMap<Grpc.PerformanceCounterInstance, PerformanceCounterInstance>()
            .ForMember(dest => dest.CategoryType, opt => opt.MapFrom(src => (System.Diagnostics.PerformanceCounterCategoryType)(int)src.CategoryType))
            .ForMember(dest => dest.CounterType, opt => opt.MapFrom(src => (System.Diagnostics.PerformanceCounterType)(int)src.CounterType));
            
        CreateMap<PerformanceCounterInstance, Grpc.PerformanceCounterInstance>()
            .ForMember(dest => dest.CategoryType, opt => opt.MapFrom(src => (Grpc.PerformanceCounterCategoryType)(int)src.CategoryType))
            .ForMember(dest => dest.CounterType, opt => opt.MapFrom(src => (Grpc.PerformanceCounterType)(int)src.CounterType));

        // The rule maps rely on AutoMapper matching members by name.
        CreateMap<Grpc.CounterStateRuleConfiguration, CounterStateRuleConfiguration>();
        CreateMap<CounterStateRuleConfiguration, Grpc.CounterStateRuleConfiguration>();

        CreateMap<Grpc.CounterStateRulesConfigurationUpdate, CounterStateRulesConfigurationUpdate>();
        CreateMap<CounterStateRulesConfigurationUpdate, Grpc.CounterStateRulesConfigurationUpdate>();
    }

    private class GetPerformanceCounterValuesResponseConverter : ITypeConverter<IEnumerable<PerformanceCounterValue>, Grpc.GetPerformanceCounterValuesResponse>
    {
        public Grpc.GetPerformanceCounterValuesResponse Convert(IEnumerable<PerformanceCounterValue> source, Grpc.GetPerformanceCounterValuesResponse destination, ResolutionContext context)
        {
            var response = new Grpc.GetPerformanceCounterValuesResponse();
            // Uses the mapper from the resolution context, so each value goes through the
            // PerformanceCounterValue map above, including its Timestamp conversion. The
            // destination argument is ignored and a new response is built.
            response.Values.AddRange(context.Mapper.Map<IEnumerable<Grpc.PerformanceCounterValue>>(source));

            return response;
        }
    }
}
