/*
 * Parameterless visualization request; only the inherited request ID is set.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetVisualization : RequestObject
    {
        internal GetVisualization(int requestID)
        {
            _requestID = requestID;
        }
    }
}
