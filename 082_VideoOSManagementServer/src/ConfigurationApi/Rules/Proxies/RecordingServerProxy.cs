using VideoOS.Management.Server.BusinessObjects.Filtering;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to Recording Servers
    /// </summary>
    internal class RecordingServerProxy : IRecordingServerProxy
    {
        /// <summary>
        /// Query recording server by id.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="recordingServerId">The recording server identifier.</param>
        /// <returns>The recording server.</returns>
        public RecordingServer QueryRecordingServer(IGeminiRequestContext requestContext, string recordingServerId)
        {
            // The recording server id is passed unchanged to the business layer lookup.
            return RecordingServer.QueryRecordingServer(requestContext, recordingServerId);
        }
    }
}
