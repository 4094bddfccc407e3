/*
 * Sorts DragListData items by Name through StringLogicalComparer.Compare, which also decides ties
 * and null names.
 */
using System.Collections.Generic;
using VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup.CustomLayers;
using VideoOS.Universal.Utilities.Comparison;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup
{
    class BuildingsComparer<T> : IComparer<T> where T : DragListData
    {
        public int Compare(T obj1, T obj2)
        {
            return StringLogicalComparer.Compare(obj1.Name, obj2.Name);
        }
    }
}
