/*
 * Empty response type for removing a suppression; it has no fields.
 */
namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSuppression {
  public class DeleteAlarmSuppressionResponse {
  }
}
