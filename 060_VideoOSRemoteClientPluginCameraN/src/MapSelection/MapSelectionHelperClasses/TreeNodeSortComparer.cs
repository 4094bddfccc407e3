using System.Collections.Generic;
using VideoOS.Shared;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.Shared.Internal;
using System;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapSelection.MapSelectionHelperClasses
{
    /// <summary>
    /// Class for sorting camera tree view, send in as a custom comparer to list sort.
    /// </summary>
    internal class TreeNodeSortComparer : IComparer<TreeViewItemData>
    {
        /// <summary>
        /// The implementation of IComparer returning int value based on the order to sort.
        /// </summary>
        public int Compare(TreeViewItemData x, TreeViewItemData y)
        {
            // Null entries are rejected outright, so a list being sorted must hold no nulls.
            if (x == null)
                throw new ArgumentNullException();
            if (y == null)
                throw new ArgumentNullException();

            // Maps rank above camera groups before the folder test, so a map with no subitems
            // still sorts ahead of a camera group that has some.
            if (x.Identifier is CameraGroup && y.Identifier is MapId)
                return 1; // maps on top of camera groups

            if (y.Identifier is CameraGroup && x.Identifier is MapId)
                return -1; // maps on top of camera groups

            // A node with a null or empty SubItems list counts as a leaf, so an empty folder sorts
            // among the leaves.
            bool xIsFolder = x.SubItems != null && x.SubItems.Count > 0; // it is a folder since it has subitems
            bool yIsFolder = y.SubItems != null && y.SubItems.Count > 0;

            if (xIsFolder != yIsFolder)
                return xIsFolder ? -1 : 1; // folders first

            // A header that is not a string becomes null here and is passed on to the logical
            // compare as null.
            string xHeader = x.Header as string;
            string yHeader = y.Header as string;

            // Logical compare orders embedded numbers by value, so "Cam 2" sorts before "Cam 10".
            return VideoOS.Universal.Utilities.Comparison.StringLogicalComparer.Compare(xHeader, yHeader);
        }
    }
}
