/*
 * Clickable action that copies its destructive and stays-open flags to its menu item and raises
 * Selected when the item is clicked. Its change-notifying setters work like those of the base
 * class.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.UI.Data
{
    public sealed class VideoOSSelectAction : VideoOSActionBase
    {
        private bool _staysOpenOnClick;
        private bool __isDestructive;

        public bool StaysOpenOnClick
        {
            get => _staysOpenOnClick;
            set
            {
                if (_staysOpenOnClick == value)
                {
                    return;
                }

                _staysOpenOnClick = value;
                OnPropertyChanged();
            }
        }

        public event EventHandler Selected;

        public bool IsDestructive
        {
            get => __isDestructive;
            set
            {
                if (__isDestructive == value)
                {
                    return;
                }

                __isDestructive = value;
                OnPropertyChanged();
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal override VideoOSContextMenuItem AsContextMenuItem(
            VideoOSContextMenuItem.CheckedAppearances checkedAppearance =
                VideoOSContextMenuItem.CheckedAppearances.Marked)
        {
            var contextMenuItem = base.AsContextMenuItem();
            contextMenuItem.IsDestructive = IsDestructive;
            contextMenuItem.StaysOpenOnClick = StaysOpenOnClick;
            // Each call builds a new item and subscribes to that item's Click, so every item built
            // from this action raises the same Selected event.
            contextMenuItem.Click += ContextMenuItemOnClick;
            return contextMenuItem;
        }

        private void ContextMenuItemOnClick(object sender, RoutedEventArgs e)
        {
            // Raised with the action as sender and empty arguments; the menu item and its routed
            // arguments are not passed on.
            Selected?.Invoke(this, EventArgs.Empty);
        }
    }
}
