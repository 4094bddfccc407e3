/*
 * Converts a platform AnalyticsEvent back into the AnalyticsData DTO, the reverse of
 * AnalyticsEventProvider.GetAnalyticsEvent. Scalar fields are copied. Each list is passed to
 * AnalyticsToDtoConverter only when it is non-null, and references and snapshots also go through
 * the REST resource converter.
 */
using System;
using VideoOS.EventServer.Common.Domain.Analytics;
using VideoOS.EventServer.Common.Domain.RestResources;
using VideoOS.Platform.Data;
using VideoOS.Platform.EventsData;

namespace VideoOS.Event.Server.Event.EventDataProviders
{
    internal static class MapperEventAnalyticsDataProvider
    {
        public static AnalyticsData GetEventData(AnalyticsEvent analyticsEvent, IRestResourceConverter converter)
        {
            return
                new AnalyticsData()
                    {
                        Description = analyticsEvent.Description,
                        StartTime = analyticsEvent.StartTime,
                        EndTime = analyticsEvent.EndTime,
                        Location = analyticsEvent.Location,
                        Count = analyticsEvent.Count,
                        Rules = analyticsEvent.RuleList == null ? null : AnalyticsToDtoConverter.ToDto(analyticsEvent.RuleList),
                        Objects = analyticsEvent.ObjectList == null ? null : AnalyticsToDtoConverter.ToDto(analyticsEvent.ObjectList),
                        References = analyticsEvent.ReferenceList == null ? null : AnalyticsToDtoConverter.ToDto(analyticsEvent.ReferenceList, converter),
                        Snapshots = analyticsEvent.SnapshotList == null ? null : AnalyticsToDtoConverter.ToDto(analyticsEvent.SnapshotList, converter),
                        Vendor = analyticsEvent.Vendor == null ? null : AnalyticsToDtoConverter.ToDto(analyticsEvent.Vendor),
                    };
        }
    }
}
