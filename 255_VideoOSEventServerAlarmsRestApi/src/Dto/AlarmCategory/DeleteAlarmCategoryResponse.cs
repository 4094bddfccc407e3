namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmCategory
{
    /// <summary>
    /// Response for the result of a delete alarm category
    /// </summary>
    public class DeleteAlarmCategoryResponse
    {
    }
}
