/*
 * Groups actions into one context menu item that holds a sub-item for each contained action, in
 * collection order. Because the children build their items the same way, groups can nest.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.UI.Data
{
    public sealed class VideoOSActionGroup : VideoOSActionBase
    {
        public ICollection<VideoOSActionBase> Actions { get; } = new ObservableCollection<VideoOSActionBase>();

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal override VideoOSContextMenuItem AsContextMenuItem(
            VideoOSContextMenuItem.CheckedAppearances checkedAppearance =
                VideoOSContextMenuItem.CheckedAppearances.Marked)
        {
            var menuItem = base.AsContextMenuItem();

            foreach (var member in Actions)
            {
                // Children are built with the default checked appearance, because neither this
                // call nor the base call passes the group's checkedAppearance argument on.
                menuItem.Items.Add(member.AsContextMenuItem());
            }

            return menuItem;
        }
    }
}
