using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace VideoOS.RemoteClient.Application.Data.ViewLayouts
{
    /// <summary>
    /// Contains all the views loaded from the server. 
    /// </summary>
    public class ViewLayoutsManager
    {
        #region Static variables

        /// <summary>
        /// Static, so all the application shares one registry; nothing here locks, so callers must
        /// keep access on one thread.
        /// </summary>
        private static IList _viewLayouts;
        private static Dictionary<Guid, ViewLayoutGroup> _viewLayoutGroups;

        #endregion

        #region Static constructor

        static ViewLayoutsManager()
        {
            _viewLayouts = null;
            _viewLayoutGroups = new Dictionary<Guid, ViewLayoutGroup>();

            _viewLayouts = new ArrayList();
        }

        #endregion

        #region Public Static methods

        /// <summary>
        /// Duplicates are not rejected; lookups return the first one added.
        /// </summary>
        public static void Add(ViewLayoutBase layout)
        {
            _viewLayouts.Add(layout);
        }

        public static void AddRange(List<ViewLayoutBase> layouts)
        {
            foreach (ViewLayoutBase layout in layouts)
            {
                _viewLayouts.Add(layout);
            }
        }

        public static void Clear()
        {
            _viewLayouts.Clear();
        }

        public static void AddLayoutGroup(ViewLayoutGroup layoutGroup)
        {
            // Dictionary.Add throws if a group with the same Id is already registered.
            _viewLayoutGroups.Add(layoutGroup.Id, layoutGroup);
        }

        public static void ClearLayoutGroups()
        {
            _viewLayoutGroups.Clear();
        }

        #endregion

        #region Public Static properties

        /// <summary>
        /// Returns the live list, so callers can change the registry directly.
        /// </summary>
        public static IList ViewLayouts
        {
            get { return _viewLayouts; }
        }

        public static Dictionary<Guid, ViewLayoutGroup> ViewLayoutGroups
        {
            get { return _viewLayoutGroups; }
        }

        /// <summary>
        /// Gets a ViewLayout with a specified id.
        /// </summary>
        /// <param name="id">Id to search ViewLayout for</param>
        /// <param name="viewLayout">Out parameter returning a ViewLayout</param>
        /// <returns>True if there was a ViewLayout with that Id</returns>
        public static bool TryGetViewLayout(Guid id, out ViewLayoutBase viewLayout)
        {
            // Matches CustomId, which for custom layouts is the server layout Id and for fixed
            // layouts their type Guid.
            foreach (ViewLayoutBase layout in _viewLayouts)
            {
                if (layout.CustomId == id)
                {
                    viewLayout = layout;
                    return true;
                }
            }

            viewLayout = null;

            return false;
        }

        /// <summary>
        /// Attempts to find a match between the viewLayoutArray parameter and the
        /// viewlayout arrays in the different layouts. The first layout found with a full match
        /// is returned by the method. If no layout is found null is returned.
        /// </summary>
        /// <param name="viewLayoutArray">The viewLayoutArray parameter to match.</param>
        /// <returns>Returns either a ViewLayoutBase containing a match or null if no match is found.</returns>
        public static ViewLayoutBase FindMatchingViewLayout(Rectangle[] viewLayoutArray)
        {
            // Returns the first layout whose cells match in count and in order; the same cells in
            // another order do not match. A null argument or a layout with a null array throws.
            foreach (ViewLayoutBase viewLayout in _viewLayouts)
            {
                if (viewLayoutArray.Length == viewLayout.ViewLayoutArray.Length)
                {
                    bool equal = true;

                    for (int i = 0; i < viewLayout.ViewLayoutArray.Length; i++)
                    {
                        if (viewLayoutArray[i] != viewLayout.ViewLayoutArray[i])
                        {
                            equal = false;
                            break;
                        }
                    }

                    if (equal)
                    {
                        return viewLayout;
                    }
                }
            }
            return null;
        }

        #endregion
    }
}
