/*
 * Fetches one RecordingServer by its string id within the request context.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IRecordingServerProxy
    {
        RecordingServer QueryRecordingServer(IGeminiRequestContext requestContext, string recordingServerId);
    }
}
