using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
  /// <summary>
  /// Validate user defined events.
  /// </summary>
  internal class UserDefinedEventValueValidator : IValueValidator
  {
    private readonly IUserDefinedEventProxy _userDefinedEventProxy;
    private readonly ISiteProxy _siteProxy;

    /// <summary>
    /// Create instance of <see cref="VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation.UserDefinedEventValueValidator"/> implementation.
    /// </summary>
    /// <param name="userDefinedEventProxy">Used for quering for user defined events.</param>
    /// <param name="siteProxy">Used to check if user defined evetn is on remote site.</param>
    public UserDefinedEventValueValidator(IUserDefinedEventProxy userDefinedEventProxy, ISiteProxy siteProxy)
    {
      _userDefinedEventProxy = userDefinedEventProxy;
      _siteProxy = siteProxy;
    }

    /// <inheritdoc/>
    public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain.RuleParameter> parameters = null)
    {
      return _userDefinedEventProxy.QueryUserDefinedEvent(requestContext, itemId) == null ? null : "UserDefinedEvent";
    }

    /// <summary>
    /// Validate if user defined events are available.
    /// </summary>
    /// <typeparam name="T">Type of item to query.</typeparam>
    /// <param name="requestContext">Information about caller.</param>
    /// <param name="value">Id of item queried.</param>
    /// <param name="expectedType">Reference name of item type.</param>
    /// <param name="parameters">Additional parameters used during request (<see cref="VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain.RuleParameter"/>).</param>
    public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain.RuleParameter> parameters)
    {
      if (expectedType == null)
        return false;

      // Without a "SiteId" parameter the value is rejected outright.
      if (parameters != null && parameters.TryGetValue("SiteId", out VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain.RuleParameter site))
      {
        var homeSite = _siteProxy.QueryHomeSite(requestContext);
        // An event on another site cannot be looked up here, so it is accepted without checking. A
        // missing home site also counts as remote.
        if (!site.Value.Equals(homeSite?.Id, StringComparison.OrdinalIgnoreCase))
        {
          // Remote-site events skip the existence check entirely.
          return true;
        }
      }
      else
      {
        return false;
      }

      // Only home-site events reach this lookup against the local user-defined events.
      return string.Equals(GetItemType(requestContext, value.ToString(), null), expectedType, StringComparison.OrdinalIgnoreCase);
    }
  }
}
