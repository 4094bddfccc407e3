/*
 * Holds one visual element ID string and the request ID for the request that lists object IDs on
 * that element.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetAllObjectIDsOnVisualElement : RequestObject
    {
        private string _ID;
        internal string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        internal GetAllObjectIDsOnVisualElement(string id, int requestID)
        {
            _ID = id;
            _requestID = requestID;
        }
    }
}
