/*
 * A request passed to CommServerCalls.GetAllObjectIdsOnVisualElement. It holds a settable element
 * ID, and the base class stores its request ID.
 */
namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects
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
