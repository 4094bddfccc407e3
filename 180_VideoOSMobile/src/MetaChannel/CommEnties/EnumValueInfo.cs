/*
 * Converts between a flat list of allowed enum values and the generic ValueInfo pairs that
 * ConfigurationItem stores.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class EnumValueInfo
  {
    public const string EnumEntry = "EnumEntry";

    public List<string> Values;

    public EnumValueInfo()
    {
      Initialize();
    }
    public EnumValueInfo(IEnumerable<ValueInfo> infos)
    {
      Initialize();
      FromValueInfo(infos);
    }

    private void Initialize()
    {
      Values = new List<string>();
    }
    /// <summary>
    /// Each value becomes a pair named EnumEntry, so a FromValueInfo round trip gives back the same
    /// list in the same order.
    /// </summary>
    public List<ValueInfo> ToValueInfo()
    {
      var valueInfo = new List<ValueInfo>();
      foreach (var value in Values)
      {
        valueInfo.Add(new ValueInfo{Name = EnumEntry, Value = value});
      }
      return valueInfo;
    }
    /// <summary>
    /// Clears the existing values first. Pairs with any other name are skipped, so the list holds
    /// only EnumEntry values, duplicates and nulls included.
    /// </summary>
    public void FromValueInfo(IEnumerable<ValueInfo> infos)
    {
      Values.Clear();
      foreach (var info in infos)
      {
        if (info.Name == EnumEntry)
        {
          Values.Add(info.Value);
        }
      }
    }
  }
}
