/*
 * Requests icon bytes identified by two Guids, ItemType and IconID. The constructor takes
 * requestID first, then itemType, then iconID; both are Guids, so a swapped call still compiles
 * and sends the wrong pair.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class GetIconData : RequestObject
    {
        private System.Guid _itemType;
        internal System.Guid ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }

        private System.Guid _iconID;
        internal System.Guid IconID
        {
            get { return _iconID; }
            set { _iconID = value; }
        }

        internal GetIconData(int requestID, System.Guid itemType, System.Guid iconID)
        {
            _requestID = requestID;
            _itemType = itemType;
            _iconID = iconID;
        }
    }
}
