/*
 * Adds nothing to AnalyticsSnapshot, so the request body has exactly its shape.
 */
namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmSnapshot
{
    public class PostAlarmSnapshotBody : Platform.EventsData.AnalyticsSnapshot
    {
    }
}
