/*
 * Renames one object, holding ID, OwnerID, the new Name and a TimeStamp, all of which can be set,
 * plus a ForceUpdate flag.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class UpdateNameObject : RequestObject
    {
        private string _ID;
        internal string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        private string _ownerID;
        internal string OwnerID
        {
            get { return _ownerID; }
            set { _ownerID = value; }
        }

        private string _name;
        internal string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private System.DateTime _timeStamp;
        internal System.DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        /// <summary>
        /// ForceUpdate has only a getter, so it is fixed once the object is constructed, unlike the
        /// other four values.
        /// </summary>
        private bool _forceUpdate;
        internal bool ForceUpdate
        {
            get { return _forceUpdate; }
        }

        /// <summary>
        /// ID, OwnerID and Name are three consecutive string parameters, so misordering them
        /// compiles and puts values into the wrong properties. requestID comes last.
        /// </summary>
        internal UpdateNameObject(string id, string ownerID, string name, System.DateTime timeStamp, bool forceUpdate, int requestID)
        {
            _ID = id;
            _ownerID = ownerID;
            _name = name;
            _timeStamp = timeStamp;
            _forceUpdate = forceUpdate;
            _requestID = requestID;
        }
    }
}
