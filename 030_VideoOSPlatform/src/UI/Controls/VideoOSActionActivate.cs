using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// An action that does something when activated: a button inline, a menu item in a menu.
    /// </summary>
    public sealed class VideoOSActionActivate : VideoOSActionBase
    {
        private Appearances __appearance = Appearances.ButtonTransparent;

        /// <summary>
        /// The button the action is shown as inline.
        /// </summary>
        public enum Appearances
        {
            ButtonPrimary,
            ButtonSecondary,
            ButtonTertiary,
            ButtonTransparent,
            ButtonText,
            ButtonHyperlink,
            ButtonAccent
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

        /// <summary>
        /// Raised when the action's button or menu item is clicked.
        /// </summary>
        public event EventHandler Activated;

        internal void RaiseActivatedEvent()
        {
            Activated?.Invoke(this, EventArgs.Empty);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal override object AsContextMenuItem()
        {
            var menuItem = (VideoOSContextMenuItem)base.AsContextMenuItem();
            menuItem.Click += ContextMenuItemOnClick;
            return menuItem;
        }

        private void ContextMenuItemOnClick(object sender, RoutedEventArgs e)
        {
            RaiseActivatedEvent();
        }
    }
}
