/*
 * Status query for one string ID with a Language string for the translated result. The constructor
 * takes requestID, id, language; id and language are both strings, so swapping them compiles.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetStatusTranslated : RequestObject
    {
        private string _id;
        internal string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _language;
        internal string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        internal GetStatusTranslated(int requestID, string id, string language)
        {
            _id = id;
            _language = language;
            _requestID = requestID;
        }
    }
}
