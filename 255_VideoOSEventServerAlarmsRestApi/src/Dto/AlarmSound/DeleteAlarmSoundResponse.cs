/*
 * Empty response type for removing an alarm sound; it has no fields.
 */
namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSound {
  public class DeleteAlarmSoundResponse {
  }
}
