/*
 * Forwards each batch of updated alarm lines to subscribers by raising an event that carries the
 * batch copied into an array.
 */
namespace VideoOS.EventServer.Alarms.Domain.FetchSession
{
  using System;
  using System.Linq;
  using System.Collections.Generic;

  using VideoOS.EventServer.Common.Domain.FetchSession;

  public class AlarmLineFetchUpdateController : IAlarmLineFetchUpdateController, ILineFetchUpdateController<UpdatedAlarmLine>
  {
    public void NewUpdateAlarms(IEnumerable<UpdatedAlarmLine> alarmLines)
    {
      LineFetchUpdateEvent.Invoke(this, new LineFetchUpdateEventArgs<UpdatedAlarmLine>(alarmLines.ToArray()));
    }

    /// <summary>
    /// Starts with an empty handler so raising the event works even when nothing has subscribed.
    /// </summary>
    public event EventHandler<LineFetchUpdateEventArgs<UpdatedAlarmLine>> LineFetchUpdateEvent = (a, b) => { };
  }
}
