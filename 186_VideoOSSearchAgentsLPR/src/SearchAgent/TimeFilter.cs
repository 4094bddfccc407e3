/*
 * Builds an AND group that requires event timestamps to be strictly between the two bounds.
 */
using System;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
  public class TimeFilter : IFilter
  {
    public SearchGroup Group { get; }

      public TimeFilter(DateTime from, DateTime to)
    {
      // Group stays null only when both bounds are the extremes. With from = MinValue and to =
      // noon, the group is timestamp > MinValue and < noon.
      if (from != DateTime.MinValue || to != DateTime.MaxValue)
      {
        Group = Filter.CreateGroup(LogicalOperator.And,
          Filter.CreateElement(Target.Timestamp, SearchOperator.GreaterThan, from),
          Filter.CreateElement(Target.Timestamp, SearchOperator.LessThan, to));
      }
    }
  }
}
