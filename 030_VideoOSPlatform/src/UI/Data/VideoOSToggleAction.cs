/*
 * Toggle action that stays in step with a checkable context menu item. Setting Toggled raises
 * PropertyChanged and then ToggledChanged. The item's Checked and Unchecked events write back into
 * Toggled.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.UI.Data
{
    public sealed class VideoOSToggleAction : VideoOSActionBase
    {
        private bool __toggled;

        public bool Toggled
        {
            get => __toggled;
            set
            {
                if (__toggled == value)
                {
                    return;
                }

                __toggled = value;
                OnPropertyChanged();
                // Runs after PropertyChanged, and only on a real change: setting the current value
                // raises neither event.
                ToggledChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ToggledChanged;

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal override VideoOSContextMenuItem AsContextMenuItem(VideoOSContextMenuItem.CheckedAppearances
            checkedAppearance = VideoOSContextMenuItem.CheckedAppearances.Marked)
        {
            var contextMenuItem = base.AsContextMenuItem();
            // The menu stays open when this item is clicked, and the item starts checked when
            // Toggled is true.
            contextMenuItem.StaysOpenOnClick = true;
            contextMenuItem.IsCheckable = true;
            contextMenuItem.IsChecked = Toggled;
            contextMenuItem.CheckedAppearance = checkedAppearance;
            // The handlers are attached after IsChecked is set, so the initial state does not
            // raise Checked back into Toggled. Later code changes to Toggled are not pushed to an
            // existing item.
            contextMenuItem.Checked += ContextMenuItemOnChecked;
            contextMenuItem.Unchecked += ContextMenuItemOnUnchecked;
            return contextMenuItem;
        }

        private void ContextMenuItemOnChecked(object sender, RoutedEventArgs e)
        {
            Toggled = true;
        }

        private void ContextMenuItemOnUnchecked(object sender, RoutedEventArgs e)
        {
            Toggled = false;
        }
    }
}
