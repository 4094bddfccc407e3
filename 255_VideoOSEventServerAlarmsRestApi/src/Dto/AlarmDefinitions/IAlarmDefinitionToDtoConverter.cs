/*
 * Declares two-way conversion between alarm definition domain objects and their REST DTO form.
 */
using VideoOS.EventServer.Alarms.Domain.Configuration;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDefinitions
{
    public interface IAlarmDefinitionToDtoConverter
    {
        AlarmDefinitionDto ToDto(AlarmDefinition definition);
        AlarmDefinition FromDto(AlarmDefinitionDto definitionDto);
    }
}
