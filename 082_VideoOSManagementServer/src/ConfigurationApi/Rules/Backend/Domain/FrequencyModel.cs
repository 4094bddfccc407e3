/*
 * Holds a recurrence frequency type and count. Parameters starts empty and is read-only, so
 * entries can be added but the dictionary cannot be replaced.
 */
using System.Collections.Generic;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain
{
  public class FrequencyModel
  {
    public FrequencyType FrequencyType { get; set; }

    public int Frequency { get; set; }

    public Dictionary<string, RuleParameter> Parameters { get; } = new Dictionary<string, RuleParameter>();
  }
}
