/*
 * Recognizes an id as a video wall when the video wall proxy finds it. Validation compares that
 * type name with the expected type.
 */
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
  internal class VideoWallParameterValueValidator : IValueValidator
  {
    private readonly IVideoWallProxy _videoWallProxy;

    public VideoWallParameterValueValidator(IVideoWallProxy videoWallProxy)
    {
      _videoWallProxy = videoWallProxy;
    }

    public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, Domain.RuleParameter> parameters = null)
    {
      // Any non-null query result gives "VideoWall", and a miss gives null, which fails Validate
      // for any expectedType.
      return _videoWallProxy.QueryVideoWall(requestContext, itemId) == null ? null : "VideoWall";
    }

    public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, Domain.RuleParameter> parameters = null)
    {
      if (expectedType == null)
        return false;

      // The parameters are not passed on, and GetItemType does not use them anyway. The match
      // ignores case, so "videowall" also passes.
      return string.Equals(GetItemType(requestContext, value.ToString()), expectedType, StringComparison.OrdinalIgnoreCase);
    }
  }
}
