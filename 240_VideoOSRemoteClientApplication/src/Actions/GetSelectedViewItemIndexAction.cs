using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Action "GetSelectedViewItemIndex" for the MeltaLio Smart Client
    /// </summary>
    public class GetSelectedViewItemIndexAction : ActionBase
    {
        /// <summary>
        /// Gets the unique identifier for this action.
        /// </summary>
        public override Guid Id => new Guid("F7BA65EB-D9E0-4279-90D2-C846FD9D6BF0");

        /// <summary>
        /// Gets a value indicating whether the plugin has a valid license.
        /// </summary>
        public override bool PluginLicenseOk => true;

        /// <summary>
        /// Gets the method information for this action.
        /// </summary>
        public override MethodInfo MethodInfo => GetType().GetMethod("GetSelectedViewItemIndex");

        /// <summary>
        /// Gets the action group that this action belongs to.
        /// </summary>
        public override IActionGroup Group => ActionGroupManager.ViewsGroup;

        /// <summary>
        /// Gets a value indicating whether this action is visible in the API.
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Returns the index of the selected view item
        /// </summary>
        /// <returns>zero-based index of selected view item</returns>
        public int GetSelectedViewItemIndex()
        {
            // Not being ready, not being on the views tab, having no selection and finding no
            // match all end in the same exception below.
            if (IsReady && SelectedWorkroom is ViewsTabWorkroom)
            {
                ViewItemBase vi = GetGlobalViewSelection.SelectedViewItem;
                if (vi != null)
                {
                    // The global selection can come from another window, so an item that is not in
                    // this workroom's selected view finds no match and throws.
                    View v = SelectedWorkroom.ViewSelector.SelectedView;
                    // Entries that are not ViewItemBase are skipped but still counted, so the
                    // index is the raw position in ViewItems; for example, a match at ViewItems[2]
                    // returns 2 even if ViewItems[1] is of another type.
                    for (int index = 0; index < v.ViewItems.Count; index++)
                    {
                        ViewItemBase item = v.ViewItems[index] as ViewItemBase;
                        if (item != null)
                        {
                            if (item.Id.Equals(vi.Id))
                            {
                                return index;
                            }
                        }
                    }
                }
            }

            // The message refers to a camera item even when the selected item holds other content.
            throw new InvalidOperationException("No valid camera item is selected!");
        }

        /// <summary>
        /// Gets a value indicating whether the action should be included in export.
        /// </summary>
        public bool IncludeInExport => true;
    }
}
