namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDefinitions
{
    /// <summary>
    /// Response for the result of a delete alarm
    /// </summary>
    public class DeleteAlarmDefinitionResponse
    {
    }
}
