/*
 * Declares a single write that takes an alarm together with its base event and returns an updated
 * alarm line.
 */
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IAlarmCreateHandler
    {
        UpdatedAlarmLine Write(Alarm alarm, BaseEvent baseEvent);
    }
}
