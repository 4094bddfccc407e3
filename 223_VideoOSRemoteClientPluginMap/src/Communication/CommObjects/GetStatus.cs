/*
 * Status query for a single string ID; the constructor takes requestID before id.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetStatus : RequestObject
    {
        private string _id;
        internal string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        internal GetStatus(int requestID, string id)
        {
            _id = id;
            _requestID = requestID;
        }
    }
}
