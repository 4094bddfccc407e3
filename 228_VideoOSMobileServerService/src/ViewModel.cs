/*
 * Represents one view as a data service entity keyed by Name, gathering at construction every
 * camera node found beneath it so CamerasCount can report how many there are.
 */
using System.Collections.Generic;
using System.Data.Services.Common;
using VideoOS.Mobile.Portable.ViewGroupItem;

namespace VideoOS.Mobile.Server.Service
{
    [DataServiceKey("Name")]
    public class ViewModel
    {
        private ViewItemType _type;
        public int DataTypeInt
        {
            get { return (int)_type; }
        }

        public string DataTypeString
        {
            get { return CommonModelType.szDataItemTypeStrings[(int)_type]; }
        }

        public string Name { get; set; }

        public string Id { get; set; }

        public int CamerasCount
        {
            get { return _subItems.Count; }
        }

        private List<CameraModel> _subItems = new List<CameraModel>();

        public ViewModel(IViewGroupTree ViewTree)
        {
            _type = ViewTree.ItemType;
            Name = ViewTree.ItemName;
            Id = ViewTree.ItemId.ToString();

            FindCameras(ViewTree);
        }

        /// <summary>
        /// Non-camera members such as groups are searched recursively, while a camera's own members
        /// are not. For example, a view holding a group of two cameras plus one direct camera gives
        /// a count of 3.
        /// </summary>
        private void FindCameras(IViewGroupTree ViewTree)
        {
            foreach (var tree in ViewTree.GetMembersList())
            {
                switch (tree.ItemType)
                {
                    case ViewItemType.Camera:
                        _subItems.Add(new CameraModel(tree));
                        break;
                    default:
                        FindCameras(tree);
                        break;
                }
            }
        }
    }

}
