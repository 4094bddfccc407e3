/*
 * Accepts a value as a time when its text parses exactly as hours and minutes, optionally with
 * seconds, in the invariant culture. The validator reports no item type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
  internal class TimeParameterValueValidator : IValueValidator
  {
    public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType = null, IDictionary<string, VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain.RuleParameter> parameters = null)
    {
      // For example, "9:05" and "09:05:30" parse, while "25:00" fails because hours must be 0 to
      // 23. The expectedType and parameters are ignored.
      string[] validTimeFormats = { "hh\\:mm", "h\\:mm", "hh\\:mm\\:ss", "h\\:mm\\:ss" };
      return TimeSpan.TryParseExact(value.ToString(), validTimeFormats, CultureInfo.InvariantCulture, out var result);
    }

    public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain.RuleParameter> parameters)
    {
      return null;
    }
  }
}
