// Stand-in for the Active Directory object picker's COM interop: the picker's settings and its
// dialog, which off Windows has no directory to pick from, so the collection of picked objects
// stays empty.
using System.Collections;
using System.Collections.Generic;

namespace Interop.ObjectPicker
{
    public class CADObjectPickerClass
    {
        private readonly CADObjectColl _objects = new CADObjectColl();

        public uint ScopeFlags { get; set; }
        public uint ScopeTypeFlags { get; set; }
        public uint UplevelFilterFlags_Both { get; set; }
        public uint UplevelFilterFlags_Mixed { get; set; }
        public uint UplevelFilterFlags_Native { get; set; }
        public uint DownLevelFilterFlags { get; set; }
        public uint InitInfo_OptionFlags { get; set; }

        /// <summary>
        /// The objects picked in the last dialog.
        /// </summary>
        public object ADObjectsColl
        {
            get { return _objects; }
        }

        /// <summary>
        /// Shows the picker for the owner window; no directory is reachable, so nothing is picked.
        /// </summary>
        public void InvokeDialog(int hwndParent)
        {
            _objects.Clear();
        }
    }

    public class CADObjectColl : IEnumerable
    {
        private readonly List<CADObjectInfo> _items = new List<CADObjectInfo>();

        public int Count
        {
            get { return _items.Count; }
        }

        internal void Clear()
        {
            _items.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class CADObjectInfo
    {
        public string ADPath { get; set; }
        public string Name { get; set; }
        public string Class { get; set; }
    }
}
