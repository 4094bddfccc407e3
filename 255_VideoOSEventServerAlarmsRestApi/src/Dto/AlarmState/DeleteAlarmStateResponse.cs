/*
 * Empty response type for removing an alarm state; it has no fields.
 */
namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmState {
  public class DeleteAlarmStateResponse {
  }
}
