/*
 * Mirrors a view group tree as nested DataItem nodes for the data service. It copies each node's
 * type, name, id and camera id and recurses into the node's members.
 */
using System.Collections.Generic;
using System.Data.Services.Common;
using System.Linq;
using VideoOS.Mobile.Portable.ViewGroupItem;

namespace VideoOS.Mobile.Server.Service.DataItem
{
    /// <summary>
    /// View group tree node exposed by the data service.
    /// </summary>
    [DataServiceKey("Name")]
    public class DataItem
    {
        private ViewItemType _type;
        private List<DataItem> _subItems = new List<DataItem>();

        public DataItem(IViewGroupItem iViewGroup)
        {
            // An input that is not a ViewGroupTree yields a node with null Name, Id, CameraId and
            // SubItems, no children and the default item type.
            var viewGroupTree = iViewGroup as ViewGroupTree;
            if (viewGroupTree != null)
            {
                _type = viewGroupTree.ItemType;
                Name = viewGroupTree.ItemName;
                Id = viewGroupTree.ItemId.ToString();
                CameraId = viewGroupTree.CameraId.ToString();
                foreach (IViewGroupItem member in viewGroupTree.GetMembersList())
                {
                    _subItems.Add(new DataItem(member));
                }
                SubItems = _subItems.AsQueryable();
            }
        }

        public int DataTypeInt
        {
            get { return (int)_type; }
        }

        public string DataTypeString
        {
            // Indexes szDataItemTypeStrings by the enum value, so type 1 gives "View"; values
            // outside 0 to 2 throw IndexOutOfRangeException.
            get { return DataItemType.szDataItemTypeStrings[(int)_type]; }
        }

        public string Name { get; set; }

        public string Id { get; set; }

        public string CameraId { get; set; }

        public IQueryable<DataItem> SubItems { get; private set; }

        public int SubItemsCount
        {
            get { return _subItems.Count; }
        }
    }
}
