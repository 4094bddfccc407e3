/*
 * Holds one string ID for a per-element query; the constructor's ownerID argument is what the ID
 * property returns.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class OnVisualElementObject : RequestObject
    {
        private string _ID;
        internal string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        internal OnVisualElementObject(string ownerID, int requestID)
        {
            _ID = ownerID;
            _requestID = requestID;
        }
    }
}
