/*
 * Sorts a server id for system dashboard rules into "System" or "RecordingServer", and validates a
 * value by comparing that result with the expected type. The management server id is fetched once
 * through the server information proxy and then kept on the instance.
 */
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Rules.Interfaces;
using System;
using System.Collections.Generic;


namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
  internal class SystemDashboardServerParameterValueValidator : IValueValidator
  {
    private readonly IRecordingServerProxy _recordingServerProxy;
    private readonly IServerInformationProxy _serverInformationProxy;
    /// <summary>
    /// Guid.Empty means the id has not been fetched yet. GetItemType fills it on the first call.
    /// </summary>
    private Guid _managementServerId = Guid.Empty;

    public SystemDashboardServerParameterValueValidator(IRecordingServerProxy recordingServerProxy, IServerInformationProxy serverInformationProxy)
    {
      _recordingServerProxy = recordingServerProxy;
      _serverInformationProxy = serverInformationProxy;
    }

    public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, Domain.RuleParameter> parameters)
    {

      if (_managementServerId == Guid.Empty)
      {
        // This runs on the first call even when itemId is empty, and later calls reuse the cached
        // value.
        _managementServerId = new Guid(_serverInformationProxy.GetServerInformation(requestContext).Id);
      }

      // "Internal" server is the system (the "whole" system itself, it doesn't have a specifc item)
      if (string.IsNullOrEmpty(itemId) || (Guid.TryParse(itemId, out Guid guid) && (SourceGuid.Server.Equals(guid) || _managementServerId.Equals(guid))))
      {
        return "System";
      }

      // Any Recording Server and Any Source are treated the same for a SD server.
      if ((Guid.TryParse(itemId, out guid) && SourceGuid.AnySource.Equals(guid)) ||
          _recordingServerProxy.QueryRecordingServer(requestContext, itemId) != null)
      {
        return "RecordingServer";
      }

      return null;
    }

    public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, Domain.RuleParameter> parameters)
    {
      if (expectedType == null)
        return false;
      // The comparison is exact and case-sensitive, and the parameters are not passed on.
      return GetItemType(requestContext, value.ToString(), null) == expectedType;
    }

  }
}
