/*
 * Empty response type for a bulk alarm change; it carries no fields.
 */
namespace VideoOS.EventServer.Alarms.RestApi.Dto.Alarm {
  public class BulkPatchAlarmResponse {
  }
}
