/*
 * Recognizes an id as a video wall preset when the preset proxy finds it. Validation compares that
 * type name with the expected type.
 */
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
  internal class VideoWallPresetParameterValueValidator : IValueValidator
  {
    private readonly IVideoWallPresetProxy _videoWallPresetProxy;

    public VideoWallPresetParameterValueValidator(IVideoWallPresetProxy videoWallPresetProxy)
    {
      _videoWallPresetProxy = videoWallPresetProxy;
    }

    public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, Domain.RuleParameter> parameters = null)
    {
      if (expectedType == null)
        return false;

      // Uses GetItemType below on the value's string form. The match ignores case, so
      // "videowallpreset" passes, and a null expectedType has already returned false.
      return string.Equals(GetItemType(requestContext, value.ToString(), parameters), expectedType, StringComparison.OrdinalIgnoreCase);
    }

    public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, Domain.RuleParameter> parameters = null)
    {
      // A non-null query result gives "VideoWallPreset", and a miss gives null. The parameters are
      // accepted but not used in the lookup.
      return _videoWallPresetProxy.QueryVideoWallPreset(requestContext, itemId) == null ? null : "VideoWallPreset";
    }
  }
}
