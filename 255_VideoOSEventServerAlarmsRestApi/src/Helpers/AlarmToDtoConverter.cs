/*
 * Converts alarms into AlarmDto objects for the REST API, from either a live platform Alarm or a
 * stored AlarmLine. Both overloads turn the source identifier into a REST resource path through
 * IRestResourceConverter. They resolve category, priority and state ids by looking up level and
 * name in IAlarmSettingsRepository. The platform overload copies analytics data only when asked.
 * The alarm-line overload builds a reduced analytics block from single-value fields and throws if
 * full analytics data is requested.
 */
using System;
using System.Linq;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.RestApi.Dto.Alarm;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCategory;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmPriority;
using VideoOS.EventServer.Alarms.RestApi.Dto.AlarmState;
using VideoOS.EventServer.Common.Domain.Analytics;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.RestResources;
using AlarmRestModel = VideoOS.EventServer.Alarms.RestApi.Dto.Alarm.AlarmDto;
using AlarmRestAssignationModel = VideoOS.EventServer.Alarms.RestApi.Dto.Alarm.AlarmAssignationDto;
using AlarmPlatformModel = VideoOS.Platform.Data.Alarm;
using AlarmPlatformDataModel = VideoOS.Platform.EventsData.AnalyticsDataWithoutSnapshots;

namespace VideoOS.EventServer.Alarms.RestApi.Helpers
{
    public class AlarmToDtoConverter
    {
        private readonly IRestResourceConverter _restResourceConverter;
        private readonly IFullyQualifiedIdentifierProvider _fqidProvider;
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;

        /// <summary>
        /// All three dependencies are required; a null argument throws ArgumentNullException, so
        /// the ToDto methods use the fields without checks.
        /// </summary>
        public AlarmToDtoConverter(IRestResourceConverter restResourceConverter, IFullyQualifiedIdentifierProvider fqidProvider, IAlarmSettingsRepository alarmSettingsRepository)
        {
            _restResourceConverter = restResourceConverter ?? throw new ArgumentNullException(nameof(restResourceConverter));
            _fqidProvider = fqidProvider ?? throw new ArgumentNullException(nameof(fqidProvider));
            _alarmSettingsRepository = alarmSettingsRepository ?? throw new ArgumentNullException(nameof(alarmSettingsRepository));
        }

        /// <summary>
        /// Maps a platform alarm, taking most fields from its EventHeader. A category or priority
        /// level of 0 yields null, which the DTO writes as JSON null. A nonzero level is kept with
        /// its name, and the id falls back to Guid.Empty when the repository lookup returns null.
        /// For example, Category 2 with an unknown name gives Level 2, that name, and Guid.Empty as
        /// Id. LocalId and CameraId stay unset here.
        /// </summary>
        public AlarmRestModel ToDto(AlarmPlatformModel alarm, bool includeAnalyticsData)
        {
            // LastUpdatedTime takes the same header timestamp as Time. Unlike category and
            // priority, state is always built, whatever its level. An empty or null AssignedTo
            // gives a null assignee, and a null zone list gives null ZoneNames, which the DTO then
            // omits.
            return new AlarmRestModel
            {
                Id = alarm.EventHeader.ID,
                Time = alarm.EventHeader.Timestamp,
                Source = _restResourceConverter.GetRestResourcePath(alarm.EventHeader.Source.FQID),
                SourceName = alarm.EventHeader.Source.Name,
                AssignedTo = string.IsNullOrEmpty(alarm.AssignedTo) ? null : new AlarmRestAssignationModel { DisplayName = alarm.AssignedTo },
                Name = alarm.EventHeader.Name,
                Message = alarm.EventHeader.Message,
                LastUpdatedTime = alarm.EventHeader.Timestamp,
                Tag = alarm.EventHeader.CustomTag,
                LegacyType = alarm.EventHeader.Type,
                Category = alarm.Category == 0
                    ? null
                    : new AlarmCategoryDto
                    {
                        Level = alarm.Category,
                        Id = _alarmSettingsRepository.LookupCategory(alarm.Category, alarm.CategoryName)?.Id ?? Guid.Empty,
                        Name = alarm.CategoryName
                    },
                Priority = alarm.EventHeader.Priority == 0
                    ? null
                    : new AlarmPriorityDto
                    {
                        Level = alarm.EventHeader.Priority,
                        Id = _alarmSettingsRepository.LookupPriority(alarm.EventHeader.Priority, alarm.EventHeader.PriorityName)?.Id ?? Guid.Empty,
                        Name = alarm.EventHeader.PriorityName
                    },
                State = new AlarmStateDto
                {
                    Level = alarm.State,
                    Name = alarm.StateName,
                    Id = _alarmSettingsRepository.LookupState(alarm.State, alarm.StateName)?.Id ?? Guid.Empty
                },
                ZoneNames = alarm.EventHeader.ZoneList?.Select(zone => zone.ZoneName).ToList(),
                AnalyticsData = !includeAnalyticsData ? null : new AlarmPlatformDataModel
                {
                    Count = alarm.Count,
                    Description = alarm.Description,
                    EndTime = alarm.EndTime,
                    Location = alarm.Location,
                    Objects = alarm.ObjectList == null ? null : AnalyticsToDtoConverter.ToDto(alarm.ObjectList),
                    References = alarm.ReferenceList == null
                        ? null
                        : AnalyticsToDtoConverter.ToDto(alarm.ReferenceList, _restResourceConverter),
                    Rules = alarm.RuleList == null ? null : AnalyticsToDtoConverter.ToDto(alarm.RuleList),
                    StartTime = alarm.StartTime,
                    Vendor = alarm.Vendor == null ? null : AnalyticsToDtoConverter.ToDto(alarm.Vendor)
                }
            };
        }

        /// <summary>
        /// Maps a stored alarm line. Its source is an id, so it is first resolved to a fully
        /// qualified identifier and then to a resource path. LocalId, CameraId and the Modified
        /// time come only from this overload. Category, priority and state follow the same level-0
        /// and lookup-fallback rules as the platform overload.
        /// </summary>
        public AlarmRestModel ToDto(AlarmLine alarm, bool includeAnalyticsData)
        {
            var dto = new AlarmRestModel
            {
                Id = alarm.Id,
                Time = alarm.Timestamp,
                Source = _restResourceConverter.GetRestResourcePath(_fqidProvider.GetFQID(alarm.SourceId)),
                SourceName = alarm.SourceName,
                AssignedTo = string.IsNullOrEmpty(alarm.AssignedTo) ? null : new AlarmRestAssignationModel { DisplayName = alarm.AssignedTo },
                LocalId = alarm.LocalId,
                Name = alarm.Name,
                Message = alarm.Message,
                LastUpdatedTime = alarm.Modified,
                Tag = alarm.CustomTag,
                Category = alarm.Category == 0
                    ? null
                    : new AlarmCategoryDto
                    {
                        Level = alarm.Category,
                        Id = _alarmSettingsRepository.LookupCategory(alarm.Category, alarm.CategoryName)?.Id ?? Guid.Empty,
                        Name = alarm.CategoryName
                    },
                Priority = alarm.Priority == 0
                    ? null
                    : new AlarmPriorityDto
                    {
                        Level = alarm.Priority,
                        Id = _alarmSettingsRepository.LookupPriority(alarm.Priority, alarm.PriorityName)?.Id ?? Guid.Empty,
                        Name = alarm.PriorityName
                    },
                State = new AlarmStateDto
                {
                    Level = alarm.State,
                    Name = alarm.StateName,
                    Id = _alarmSettingsRepository.LookupState(alarm.State, alarm.StateName)?.Id ?? Guid.Empty
                },
                AnalyticsData = new AlarmPlatformDataModel
                {
                    Vendor = alarm.VendorName == null ? null : new Platform.EventsData.AnalyticsVendor { Name = alarm.VendorName },
                    Rules = alarm.RuleId == Guid.Empty ? null : new[]{ new Platform.EventsData.AnalyticsRule
                    {
                        // A non-empty RuleId yields a one-element rule array with that id and
                        // type; Guid.Empty yields null.
                        ID = alarm.RuleId,
                        Type = alarm.RuleType
                    }},
                    Objects = alarm.ObjectValue == null ? null : new[]{ new Platform.EventsData.AnalyticsObject
                    {
                        // A non-null ObjectValue becomes a single analytics object holding just
                        // that value.
                        Value = alarm.ObjectValue
                    }},
                    Location = alarm.Location,
                    Description = alarm.Description
                },
                LegacyType = alarm.Type,
                CameraId = alarm.CameraId,
                ZoneNames = alarm.ZoneNames
            };

            // The flag is checked only after the DTO is built. Passing true always throws, and
            // passing false still returns the reduced analytics block built from the line fields.
            if (includeAnalyticsData)
            {
                throw new NotImplementedException("Retrieving analytics data from alarm line is not supported.");
            }

            return dto;
        }
    }
}
