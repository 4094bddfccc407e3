/*
 * Looks up one object by string ID, type and owner ID, and also carries an OldMapId string and an
 * OldServerId Guid. Type here is a string, unlike the Guid Type used by several other request
 * objects.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetObject : RequestObject
    {
        private string _id;
        internal string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _type;
        internal string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _ownerID;
        internal string OwnerID
        {
            get { return _ownerID; }
            set { _ownerID = value; }
        }

        /// <summary>
        /// OldMapId and OldServerId have only getters, so they are fixed at construction, while ID,
        /// Type and OwnerID can still be reassigned afterwards.
        /// </summary>
        private string _oldMapId;
        internal string OldMapId
        {
            get { return _oldMapId; }
        }

        private System.Guid _oldServerId;
        internal System.Guid OldServerId
        {
            get { return _oldServerId; }
        }

        internal GetObject(string id, string type, string ownerID, int requestID, string oldMapId, System.Guid oldServerId)
        {
            _id = id;
            _type = type;
            _ownerID = ownerID;
            _requestID = requestID;
            _oldMapId = oldMapId;
            _oldServerId = oldServerId;
        }
    }
}
