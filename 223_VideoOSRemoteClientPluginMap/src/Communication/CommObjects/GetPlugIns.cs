/*
 * Parameterless plug-in list request holding only the inherited request ID.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetPlugIns : RequestObject
    {
        internal GetPlugIns(int requestID)
        {
            _requestID = requestID;
        }
    }
}
