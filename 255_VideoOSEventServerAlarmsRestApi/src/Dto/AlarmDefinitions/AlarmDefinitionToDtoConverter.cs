/*
 * Wraps the static extension mappings behind IAlarmDefinitionToDtoConverter. It holds the resource
 * converter, config filter manager and map extractor that those mappings need, so callers pass
 * only the definition or the DTO.
 */
using System;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.RestResources;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDefinitions
{
    /// <summary>
    /// FromDto needs only the resource converter and map extractor, while ToDto also needs the
    /// config filter manager for the event type group.
    /// </summary>
    public class AlarmDefinitionToDtoConverter : IAlarmDefinitionToDtoConverter
    {
        private readonly IRestResourceConverter _restResourceConverter;
        private readonly IAlarmActionMapExtractor _alarmActionMapExtractor;
        private readonly IConfigFilterManager _configFilterManager;

        /// <summary>
        /// Each dependency is null-checked here, so a missing one fails at construction instead of
        /// during a later conversion.
        /// </summary>
        public AlarmDefinitionToDtoConverter(IRestResourceConverter restResourceConverter, IConfigFilterManager configFilterManager, IAlarmActionMapExtractor alarmActionMapExtractor)
        {
            _restResourceConverter = restResourceConverter ?? throw new ArgumentNullException(nameof(restResourceConverter));
            _configFilterManager = configFilterManager ?? throw new ArgumentNullException(nameof(configFilterManager));
            _alarmActionMapExtractor = alarmActionMapExtractor ?? throw new ArgumentNullException(nameof(alarmActionMapExtractor));
        }

        public AlarmDefinition FromDto(AlarmDefinitionDto definitionDto)
        {
            return definitionDto.FromDto(_restResourceConverter, _alarmActionMapExtractor);
        }

        public AlarmDefinitionDto ToDto(AlarmDefinition definition)
        {
            return definition.ToDto(_restResourceConverter, _configFilterManager, _alarmActionMapExtractor);
        }
    }
}
