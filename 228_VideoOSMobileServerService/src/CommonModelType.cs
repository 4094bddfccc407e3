/*
 * Display names indexed by a view item type's integer value: 0 Group, 1 View, 2 Camera.
 */
namespace VideoOS.Mobile.Server.Service
{
    class CommonModelType
    {
        public static readonly string[] szDataItemTypeStrings = new string[]
            {
                "Group",
                "View",
                "Camera"
            };
    }
}
