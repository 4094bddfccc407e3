/*
 * Has no properties, so it serializes as an empty JSON object.
 */
namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmDisables
{
    public class DeleteAlarmDisableResponse
    {
    }
}
