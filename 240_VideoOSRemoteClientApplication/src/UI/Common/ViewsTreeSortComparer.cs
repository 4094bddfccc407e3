using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common.resources;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.Universal.Utilities.Comparison;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Custom compare implementation for Views control tree
    /// </summary>
    class ViewsTreeSortComparer : IComparer<TreeViewItemData>
    {
        /// <summary>
        /// Reserved ViewGroup name on server
        /// </summary>
        internal static readonly string _serverViewGroupSharedName = "shared"; // Server has it's own name for "Shared", we must replace with localized name.

        /// <summary>
        /// Reserved ViewGroup name on server
        /// </summary>
        internal static readonly string _serverViewGroupPrivateName = "private"; // Server has it's own name for "Private", we must replace with localized name.

        /// <summary>
        /// Reserved ViewGroup name on server
        /// </summary>
        internal static readonly string _smartWallName = "smart walls"; // Server has it's own name for "Smart Walls", we must replace with localized name.

        private static string _clientViewGroupSharedName = Strings.ViewGroupShared;
        private static string _clientViewGroupPrivateName = Strings.ViewGroupPrivate;
        private static string _clientSmartWallName = OemResourceController.Instance.SmartWallName;

        private readonly IApplicationController _applicationController;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="applicationController">Application controller giving access to the configuration</param>
        public ViewsTreeSortComparer(IApplicationController applicationController)
        {
            _applicationController = applicationController;
        }

        /// <summary>
        /// Compare two entries
        /// </summary>
        /// <param name="x">First value</param>
        /// <param name="y">Second value</param>
        /// <returns>0 if equal</returns>
        public int Compare(TreeViewItemData x, TreeViewItemData y)
        {
            // Equal references, including both null, compare equal before the null checks below
            // run.
            if (x == y)
            {
                return 0;
            }

            if (x == null)
            {
                throw new ArgumentException();
            }

            if (y == null)
            {
                throw new ArgumentException();
            }

            object xTag = x.Identifier;
            object yTag = y.Identifier;
            int compareResult = 0;
            // Only pairs of the same broad kind are ordered; mixed kinds fall through with 0 and
            // keep no defined order.
            if ((xTag is ConfigurationItemBase && yTag is ConfigurationItemBase) || (xTag is VideoWall && yTag is VideoWall) || (xTag is Monitor && yTag is Monitor))
            {
                // View groups come first, then groups and video walls, then everything else; the
                // order of these checks sets that ranking.
                if (xTag is ViewGroup && !(yTag is ViewGroup)) // ViewGroup before anything
                {
                    return -1;
                }

                if (yTag is ViewGroup && !(xTag is ViewGroup)) // ViewGroup before anything
                {
                    return 1;
                }

                if (xTag is Group && !(yTag is Group) || xTag is VideoWall && !(yTag is VideoWall)) // Groups before Views or VideoWall
                {
                    return -1;
                }

                if (yTag is Group && !(xTag is Group) || yTag is VideoWall && !(xTag is VideoWall)) // Groups before Views or VideoWall
                {
                    return 1;
                }

                //
                // Sorting on Shortname when specified - same logic as in Workspace tree view
                //
                if (TreeNodeSortComparer.GetCompareTag(x) != null && TreeNodeSortComparer.GetCompareTag(y) != null)
                {
                    compareResult = TreeNodeSortComparer.GetCompareTag(x).CompareTo(TreeNodeSortComparer.GetCompareTag(y));
                }
                else
                {
                    if (xTag is ViewGroup && yTag is ViewGroup)
                    {
                        // A Smart Wall view group always goes last; if both are Smart Wall groups,
                        // x is still placed after y.
                        if (((ViewGroup)xTag).ViewGroupType == ViewGroup.ViewGroupTypes.SmartWall)
                        {
                            return 1;
                        }

                        if (((ViewGroup)yTag).ViewGroupType == ViewGroup.ViewGroupTypes.SmartWall)
                        {
                            return -1;
                        }

                        // Reserved server names are mapped to their localized client names first,
                        // so groups sort by the name the user sees.
                        compareResult = StringLogicalComparer.Compare(ViewGroupName(((ConfigurationItemBase)xTag).DisplayName), ViewGroupName(((ConfigurationItemBase)yTag).DisplayName));
                    }
                    else if (xTag is VideoWall && yTag is VideoWall)
                    {
                        compareResult = StringLogicalComparer.Compare(((VideoWall)xTag).Name, ((VideoWall)yTag).Name);
                    }
                    else
                    {
                        compareResult = StringLogicalComparer.Compare(((ConfigurationItemBase)xTag).DisplayName, ((ConfigurationItemBase)yTag).DisplayName);
                    }
                }

                //
                // Sorting items with same entry names
                //
                if (compareResult == 0)
                {
                    // For equal names, the item met first in the configuration's group list, then
                    // its view list, comes first, giving a stable order.
                    IList groups = _applicationController.Configuration.ViewGroupManager.GetAllGroups();
                    foreach (Group g in groups)
                    {
                        if (g == xTag)
                        {
                            return -1;
                        }

                        if (g == yTag)
                        {
                            return 1;
                        }
                    }

                    IList views = _applicationController.Configuration.ViewGroupManager.GetAllViews();
                    foreach (View v in views)
                    {
                        if (v == xTag)
                        {
                            return -1;
                        }

                        if (v == yTag)
                        {
                            return 1;
                        }
                    }
                }
            }

            // Stays 0 when neither item is found in the lists or the kinds differ.
            return compareResult;
        }

        /// <summary>
        /// Convert name used on server for reserved Views and Smart Wall groups to same name as used in client.
        /// </summary>
        /// <param name="originalViewGroupName">Name as used on server</param>
        /// <returns>Localized name</returns>
        public static string ViewGroupName(string originalViewGroupName)
        {
            // The match ignores case through invariant lowercasing, so "Shared" and "SHARED" both
            // map to the localized shared name.
            if (originalViewGroupName.ToLower(CultureInfo.InvariantCulture) == _serverViewGroupSharedName)
            {
                return _clientViewGroupSharedName;
            }

            if (originalViewGroupName.ToLower(CultureInfo.InvariantCulture) == _serverViewGroupPrivateName)
            {
                return _clientViewGroupPrivateName;
            }

            if (originalViewGroupName.ToLower(CultureInfo.InvariantCulture) == _smartWallName)
            {
                return _clientSmartWallName;
            }

            // Any other name is returned as it is; a null name throws on ToLower above.
            return originalViewGroupName;
        }
    }
}
