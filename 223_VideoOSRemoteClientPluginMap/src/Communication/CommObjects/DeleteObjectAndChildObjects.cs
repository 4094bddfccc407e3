/*
 * Names the target of a deletion by a string ID and a visual owner ID rather than by a whole
 * visual element, and adds a recursive flag. The lower-case properties visualownerID and recursive
 * can be set. Constructor order is id, visualOwnerID, recursive, requestID; both IDs are strings,
 * so swapping them still compiles.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class DeleteObjectAndChildObjects : RequestObject
    {
        private string _id;
        internal string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _visualOwnerID;
        internal string visualownerID
        {
            get { return _visualOwnerID; }
            set { _visualOwnerID = value; }
        }

        private bool _recursive;
        internal bool recursive
        {
            get { return _recursive; }
            set { _recursive = value; }
        }

        internal DeleteObjectAndChildObjects(string id, string visualOwnerID, bool recursive, int requestID)
        {
            _id = id;
            _visualOwnerID = visualOwnerID;
            _recursive = recursive;
            _requestID = requestID;
        }
    }
}
