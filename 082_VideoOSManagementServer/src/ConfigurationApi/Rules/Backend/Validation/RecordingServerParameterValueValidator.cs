/*
 * Accepts a recording server id when the recording server proxy finds it. GetItemType returns
 * "RecordingServer" for a found server and null otherwise.
 */
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class RecordingServerParameterValueValidator : IValueValidator
    {
        private readonly IRecordingServerProxy _recordingServerProxy;

        public RecordingServerParameterValueValidator(IRecordingServerProxy recordingServerProxy)
        {
            _recordingServerProxy = recordingServerProxy;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            var recordingServer = _recordingServerProxy.QueryRecordingServer(requestContext, itemId);
            return recordingServer != null ? "RecordingServer" : null;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            if (expectedType == null)
                return false;

            // A case-sensitive == comparison; since a null expected type was rejected above, an id
            // with no server behind it always fails.
            return GetItemType(requestContext, value.ToString(), null) == expectedType;
        }
    }
}
