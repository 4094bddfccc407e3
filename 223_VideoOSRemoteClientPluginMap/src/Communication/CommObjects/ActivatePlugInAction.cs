/*
 * Request object for a plug-in action call. It carries a type Guid, an item ID string and an
 * action ID string, plus the inherited request ID. All three values can be set after construction,
 * and the constructor takes the request ID first.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects
{
    internal class ActivatePlugInAction : RequestObject
    {
        private System.Guid _typeID;
        internal System.Guid TypeID
        {
            get { return _typeID; }
            set { _typeID = value; }
        }

        private string _itemID;
        internal string ItemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }

        private string _actionID;
        internal string ActionID
        {
            get { return _actionID; }
            set { _actionID = value; }
        }

        internal ActivatePlugInAction(int requestID, System.Guid typeID, string itemID, string actionID)
        {
            _requestID = requestID;
            _typeID = typeID;
            _itemID = itemID;
            _actionID = actionID;
        }
    }
}
