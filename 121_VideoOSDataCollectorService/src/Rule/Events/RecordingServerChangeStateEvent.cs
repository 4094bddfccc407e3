/*
 * Carries whether the recording server is now running: true triggers OnRecordingServerUp on each
 * rule, false triggers OnRecordingServerDown.
 */
using VideoOS.DataCollector.Service.Common;

namespace VideoOS.DataCollector.Service.Rule.Events;

public class RecordingServerChangeStateEvent : BaseEvent
{
   public RecordingServerChangeStateEvent(bool up)
   {
      RecordingServerRunning = up;
   }

   public bool RecordingServerRunning { get; }
}
