using System.Runtime.CompilerServices;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// An action that is on or off: a toggle button, switch or check box inline, a checkable menu
    /// item in a menu. <see cref="IsSelected"/> follows the control either way.
    /// </summary>
    public sealed class VideoOSActionSelect : VideoOSActionBase
    {
        private Appearances __appearance = Appearances.ToggleButtonIcon;
        private bool __isSelected;

        /// <summary>
        /// The control the action is shown as inline.
        /// </summary>
        public enum Appearances
        {
            CheckBox,
            ToggleButtonIcon,
            ToggleButtonSwitch
        }

        public Appearances Appearance
        {
            get => __appearance;
            set
            {
                if (__appearance != value)
                {
                    __appearance = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsSelected
        {
            get => __isSelected;
            set
            {
                if (__isSelected != value)
                {
                    __isSelected = value;
                    OnPropertyChanged();
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal override object AsContextMenuItem()
        {
            var menuItem = (VideoOSContextMenuItem)base.AsContextMenuItem();
            menuItem.IsCheckable = true;
            menuItem.StaysOpenOnClick = true;
            // Set before the handlers are attached, so the initial state does not feed back.
            menuItem.IsChecked = IsSelected;
            menuItem.Checked += ContextMenuItemOnChecked;
            menuItem.Unchecked += ContextMenuItemOnUnchecked;
            return menuItem;
        }

        private void ContextMenuItemOnChecked(object sender, RoutedEventArgs e)
        {
            IsSelected = true;
        }

        private void ContextMenuItemOnUnchecked(object sender, RoutedEventArgs e)
        {
            IsSelected = false;
        }
    }
}
