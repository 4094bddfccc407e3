/*
 * Turns one camera node of a view tree into a data service entity keyed by Name, copying the
 * node's type, name, item id and camera id, with both ids stored as strings.
 */
using System;
using System.Data.Services.Common;
using VideoOS.Mobile.Portable.ViewGroupItem;

namespace VideoOS.Mobile.Server.Service
{
    [DataServiceKey("Name")]
    public class CameraModel
    {
        // Fields
        private ViewItemType _type;

        public int DataTypeInt
        {
            get { return (int)_type; }
        }

        public string DataTypeString
        {
            // Indexes the shared name table by the enum's integer value, so a type outside 0 to 2
            // throws.
            get { return CommonModelType.szDataItemTypeStrings[(int)_type]; }
        }

        public string Name { get; set; }

        public string Id { get; set; }

        // Constructor
        public CameraModel(IViewGroupTree ViewTree)
        {
            _type = ViewTree.ItemType;
            Name = ViewTree.ItemName;
            Id = ViewTree.ItemId.ToString();
            CameraId= ViewTree.CameraId.ToString();
        }

        public String CameraId { get; set; }
    }
}
