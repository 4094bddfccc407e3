/*
 * Parses search text into plate terms and combines them with AND. Bare words become Contains
 * matches on the object value, and quoted text becomes an Equals match. Blank input, or text with
 * no matches, leaves Group null.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
  public class ValueFilter : IFilter
  {
    public SearchGroup Group { get; }

    public ValueFilter(string value)
    {
      if (!string.IsNullOrWhiteSpace(value))
      {
        var elementList = new List<SearchElement>();

        // For the input ab "CD 12", the word alternative fails at the quote, so the quoted
        // alternative matches. The result is ab as Contains and CD 12 as Equals. An unclosed quote
        // is skipped, and the word after it is matched alone.
        var regEx = new Regex("(?<match>\\w+)|\\\"(?<match>[\\w\\s]*)\"");
        foreach (Match licensePlate in regEx.Matches(value))
        {
          var inputText = licensePlate.Value;
          if (HasQuotes(ref inputText))
          {
            elementList.Add(Filter.CreateElement(Target.ObjectValue, SearchOperator.Equals, inputText));
          }
          else
          {
            elementList.Add(Filter.CreateElement(Target.ObjectValue, SearchOperator.Contains, inputText));
          }
        }

        if (elementList.Count > 0)
        {
          Group = Filter.CreateGroup(LogicalOperator.And, elementList.ToArray());
        }
      }
    }

    /// <summary>
    /// Trims the term, then strips one pair of outer quotes and trims again, so " CD " becomes CD
    /// and the method returns true.
    /// </summary>
    private static bool HasQuotes(ref string inputText)
    {
      var hasQuotes = false;
      inputText = inputText.Trim();
      if (inputText.StartsWith("\"", System.StringComparison.OrdinalIgnoreCase) &&
          inputText.EndsWith("\"", System.StringComparison.OrdinalIgnoreCase))
      {
        inputText = inputText.Substring(1, inputText.Length - 2).Trim();
        hasQuotes = true;
      }

      return hasQuotes;
    }
  }
}
