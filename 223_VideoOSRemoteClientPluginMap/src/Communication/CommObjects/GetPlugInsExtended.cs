/*
 * Extended plug-in list request that adds a Kinds Guid array and a Language string, both of which
 * can be set. Its fields and constructor order (request ID, kinds, language) mirror
 * GetPlugInItemsExtended.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetPlugInsExtended : RequestObject
    {
        private System.Guid[] _kinds;
        internal System.Guid[] Kinds
        {
            get { return _kinds; }
            set { _kinds = value; }
        }

        private string _language;
        internal string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        internal GetPlugInsExtended(int requestId, System.Guid[] kinds, string language)
        {
            _requestID = requestId;
            _kinds = kinds;
            _language = language;
        }
    }
}
