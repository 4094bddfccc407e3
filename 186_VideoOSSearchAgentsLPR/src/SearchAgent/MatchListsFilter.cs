/*
 * Builds an OR group that matches events whose message equals any of the given match-list names;
 * with an empty collection, Group stays null.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
  public class MatchListsFilter : IFilter
  {
    public SearchGroup Group { get; }

    public MatchListsFilter(ICollection<string> matchLists)
    {
      if (matchLists.Count > 0)
      {
        var searchElements = new List<SearchElement>();
        matchLists.ToList().ForEach(matchList => searchElements.Add(Filter.CreateElement(Target.Message, SearchOperator.Equals, matchList)));
        Group = Filter.CreateGroup(LogicalOperator.Or, searchElements.ToArray());
      }
    }
  }
}
