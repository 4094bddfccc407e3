/*
 * A request for CommServerCalls.GetObject. Its ID, type and owner ID are settable strings.
 * OldMapId and OldServerId are read-only, so they can be set only through the constructor.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects
{
    internal class GetObject : RequestObject
    {
        private string _id;
        private string _type;
        private string _ownerID;
        private string _oldMapId;
        private Guid _oldServerId;

        internal string ID
        {
            get { return _id; }
            set { _id = value; }
        }
        internal string Type
        {
            get { return _type; }
            set { _type = value; }
        }
        internal string OwnerID
        {
            get { return _ownerID; }
            set { _ownerID = value; }
        }
        internal string OldMapId
        {
            get { return _oldMapId; }
        }
        internal Guid OldServerId
        {
            get { return _oldServerId; }
        }

        /// <summary>
        /// The request ID comes fourth, between the owner ID and the old map ID.
        /// </summary>
        internal GetObject(string id, string type, string ownerID, int requestID, string oldMapId, Guid oldServerId)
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
