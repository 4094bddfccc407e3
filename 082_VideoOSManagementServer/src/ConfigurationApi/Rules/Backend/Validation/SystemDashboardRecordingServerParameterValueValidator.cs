/*
 * Checks recording servers, also accepting the any-source id. GetItemType returns
 * "RecordingServer" when the id parses as SourceGuid.AnySource or when the recording server proxy
 * finds a server with that id, so one value can stand for every server or name a single one.
 * Validate compares that type with the expected type.
 */
using System;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using System.Collections.Generic;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class SystemDashboardRecordingServerParameterValueValidator : IValueValidator
    {
        private readonly IRecordingServerProxy _recordingServerProxy;

        public SystemDashboardRecordingServerParameterValueValidator(IRecordingServerProxy recordingServerProxy)
        {
            _recordingServerProxy = recordingServerProxy;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            // The || short-circuits, so the proxy is queried only when the id is not the
            // any-source GUID; a non-GUID id still reaches the proxy.
            if ((Guid.TryParse(itemId, out Guid guid) 
                && SourceGuid.AnySource.Equals(guid))
                || _recordingServerProxy.QueryRecordingServer(requestContext, itemId) != null)
                return "RecordingServer";

            return null;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            if (expectedType == null)
                return false;

            // Exact, case-sensitive match of the item type against expectedType.
            return GetItemType(requestContext, value.ToString(), null) == expectedType;
        }
    }
}
