/*
 * Asks for status details of one object, identified by a string ID and a type Guid, with a
 * Language string for the response. All three can be set; the constructor order is requestID, id,
 * type, language.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetStatusDetails : RequestObject
    {
        private string _id;
        internal string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        private System.Guid _type;
        internal System.Guid Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private string _language;
        internal string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        internal GetStatusDetails(int requestID, string id, System.Guid type, string language)
        {
            _requestID = requestID;
            _id = id;
            _type = type;
            _language = language;
        }
    }
}
