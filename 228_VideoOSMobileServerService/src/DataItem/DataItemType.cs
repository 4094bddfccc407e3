namespace VideoOS.Mobile.Server.Service.DataItem
{
    internal class DataItemType
    {
        // Display names indexed by the view item type value
        public static readonly string[] szDataItemTypeStrings = {"Group", "View", "Camera"};
    }
}
