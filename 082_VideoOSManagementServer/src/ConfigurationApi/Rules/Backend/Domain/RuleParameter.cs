/*
 * Holds a named parameter as an array of strings, with Value as a single-value view of it and
 * IsEmpty as a blank check.
 */
using System.Linq;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain
{
  public class RuleParameter
  {
    public string[] Values { get; set; } = new string[0];

    public string Name { get; set; }

    public string Value
    {
      // Value reads the first element, or null when there is none; setting it to null stores an
      // empty array, and any other value becomes a one-element array.
      get => Values.Length == 0 ? null : Values.First();
      set => Values = value == null ? new string[0] : new[] { value };
    }

    /// <summary>
    /// For example, { " " } counts as empty, but { "", "" } does not, because a blank value is only
    /// checked when it is the sole element.
    /// </summary>
    public bool IsEmpty => !Values.Any() || (Values.Length == 1 && string.IsNullOrWhiteSpace(Values.First()));

    #region Plugin Only to make metadata somewhat readable

    public string ParameterToAppend { get; set; }

    public bool ExcludeFromDatabase { get; set; }

    public string XmlName { get; set; }

    #endregion
  }
}
