/*
 * Recognizes an id as a time profile when the time profile proxy finds it. Validation then matches
 * that type name against the expected type.
 */
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Rules.Interfaces;
using System;
using System.Collections.Generic;


namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
  internal class TimeProfileParameterValueValidator : IValueValidator
  {
    private readonly ITimeProfileProxy _timeProfileProxy;

    public TimeProfileParameterValueValidator(ITimeProfileProxy timeProfileProxy)
    {
      _timeProfileProxy = timeProfileProxy;
    }

    public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain.RuleParameter> parameters)
    {
      // Any non-null query result gives "TimeProfile", and a miss gives null. A null result can
      // never equal the non-null expectedType that Validate requires.
      return _timeProfileProxy.QueryTimeProfile(requestContext, itemId) == null ? null : "TimeProfile";
    }

    public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain.RuleParameter> parameters)
    {
      if (expectedType == null)
        return false;

      // The match ignores case, so an expectedType of "timeprofile" also passes. The parameters
      // are passed through to GetItemType, which does not use them.
      return string.Equals(GetItemType(requestContext, value.ToString(), parameters), expectedType, StringComparison.OrdinalIgnoreCase);
    }
  }
}
