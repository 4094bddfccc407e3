/*
 * Snapshot of one view tree node's type, name and id, with the type exposed both as its integer
 * value and as a readable name from CommonModelType.
 */
using VideoOS.Mobile.Portable.ViewGroupItem;

namespace VideoOS.Mobile.Server.Service
{
    public class CommonModel
    {
        // Fields
        private ViewItemType _type;

        // Constructor
        public CommonModel(ViewGroupTree ViewTree)
        {
            _type = ViewTree.ItemType;
            Name = ViewTree.ItemName;
            Id = ViewTree.ItemId.ToString();
        }

        // Public properties

        public int DataTypeInt
        {
            get { return (int)_type; }
        }

        public string DataTypeString 
        {
            // Throws when the type's integer value is not 0, 1 or 2.
            get { return CommonModelType.szDataItemTypeStrings[(int)_type]; }
        }

        public string Name { get; set; }

        public string Id { get; set; }
    }
}
