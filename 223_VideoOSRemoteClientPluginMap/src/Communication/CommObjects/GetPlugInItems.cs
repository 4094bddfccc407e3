/*
 * Parameterless request for plug-in items; only the inherited request ID is set.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetPlugInItems : RequestObject
    {
        internal GetPlugInItems(int requestID)
        {
            _requestID = requestID;
        }
    }
}
