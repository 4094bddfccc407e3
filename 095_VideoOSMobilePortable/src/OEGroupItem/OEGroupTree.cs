using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.Portable.OEGroupItem
{
    /// <summary>
    /// This class implements IOEGroupTree and IOEGroupItem interfaces
    /// </summary>
    public class OEGroupTree : IOEGroupItem, IOEGroupTree
    {
        private List<IOEGroupItem> _list;

        public OEItemType ItemType { get; private set; }
        public string ItemName { get; private set; }
        public Guid ObjectId { get; private set; }
        public Guid CameraId { get; private set; }
        public Guid ServerId { get; private set; }
        /// <summary>
        /// Whether the user may trigger the output or event; false until set.
        /// </summary>
        public bool CanActivate { get; set; }

        #region Constuctors
        /// <summary>
        /// Default initializer, creates the root item
        /// </summary>
        public OEGroupTree()
        {
            // The root has type Root, the name "root" and empty ids.
            InitInternal(OEItemType.Root, "root", Guid.Empty, Guid.Empty, Guid.Empty);
        }

        /// <summary>
        /// Initializer for a sub item
        /// </summary>
        public OEGroupTree(OEItemType type, string name, Guid objId, Guid camID, Guid srvId)
        {
            InitInternal(type, name, objId, camID, srvId);
        }

        void InitInternal(OEItemType type, string name, Guid objId, Guid camID, Guid srvId)
        {
            _list = new List<IOEGroupItem>();
            ItemType = type;
            ItemName = name;
            ObjectId = objId;
            CameraId = camID;
            ServerId = srvId;
        }
        #endregion

        #region IOEGroupTree and IOEGroupItem implementation
        public int GetMembersCount()
        {
            return _list.Count;
        }

        public List<IOEGroupItem> GetMembersList()
        {
            // Returns a new list, so callers can change it without affecting the tree; the items
            // themselves are shared.
            List<IOEGroupItem> retList = new List<IOEGroupItem>();
            foreach (IOEGroupItem item in _list)
                retList.Add(item);
            return retList;
        }

        public void AddSubItem(IOEGroupItem subTree)
        {
            _list.Add(subTree);
        }

        /// <summary>
        /// True when a direct member of this tree has the given object id.
        /// </summary>
        public bool Contains(Guid objectId)
        {
            return _list.Any(x => (x as IOEGroupTree)?.ObjectId == objectId);
        }

        public void ClearSubItems()
        {
            _list.Clear();
        }

        public void SortItems()
        {
            // Every member must implement IOEGroupTree or the cast throws; OrderBy is stable, so
            // equal names keep their insertion order.
            _list = _list.OrderBy(x => ((IOEGroupTree)x).ItemName).ToList<IOEGroupItem>();
        }
        #endregion

    }
}
