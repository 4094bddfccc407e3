/*
 * A request for CommServerCalls.GetAllObjectsOnVisualElement.
 */
namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects
{
    internal class OnVisualElementObject : RequestObject
    {
        private string _ID;

        internal string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// The ownerID argument becomes the ID property.
        /// </summary>
        internal OnVisualElementObject(string ownerID, int requestID)
		{
			_ID = ownerID;
			_requestID = requestID;
		}
    }
}
