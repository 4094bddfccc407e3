/*
 * Builds an OR group of Contains matches against ObjectData, each looking for a JSON-like fragment
 * with the label and a value. For example, the label Color with the value Red searches for
 * "Color":{"Value":"Red". When containSimilarElements is true, the value is wrapped in % markers.
 * An empty value list leaves Group null.
 */
using System.Collections.Generic;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
  public class VehiclePropertyFilter : IFilter
  {
    public SearchGroup Group { get; }

    public VehiclePropertyFilter(string propertyLabel, IList<string> propertyValues, bool containSimilarElements = false)
    {
      var elementList = new List<SearchElement>();
      var containSimilarElementsStringMarker = containSimilarElements ? "%" : "";
      foreach (var propertyValue in propertyValues)
      {
        var targetQuery = "ObjectData";
        var searchOperator = SearchOperator.Contains;
        var filterValue = $"\"{propertyLabel}\":{{\"Value\":\"{containSimilarElementsStringMarker}{propertyValue}{containSimilarElementsStringMarker}\"";
        var newElement = Filter.CreateElement(targetQuery, searchOperator, filterValue);
        elementList.Add(newElement);
      }

      if (elementList.Count > 0)
      {
        Group = Filter.CreateGroup(LogicalOperator.Or, elementList.ToArray());
      }
    }
  }
}
