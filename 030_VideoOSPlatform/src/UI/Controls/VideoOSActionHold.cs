using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Action containing a Button that will only change it's IsPressed property on mousedown and mouseup
    /// </summary>
    public sealed class VideoOSActionHold : VideoOSActionBase
    {
        private VideoOSActionHold.Appearances __appearance = VideoOSActionHold.Appearances.ButtonTransparent;
        private bool __isHeld = false;

        /// <summary>
        /// Declares possible appearances for a VideoOSActionHold.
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
       
        /// <summary>
        /// Specifies the appearance of the button. The appearance is defined by the parent theme.
        /// </summary>
        public VideoOSActionHold.Appearances Appearance
        {
            get { return __appearance; }
            set
            {
                if (__appearance != value)
                {
                    __appearance = value;
                    OnPropertyChanged("Appearance");
                }
            }
        }
        
        /// <summary>
        /// Is fired when the "pressed by mouse or keyboard" state changes
        /// </summary>
        public event EventHandler IsHeldChanged;
        
        /// <summary>
        /// Is true when the "pressed by mouse or keyboard" state changes to true.
        /// Is false when the "pressed by mouse or keyboard" state changes to false.
        /// </summary>
        public bool IsHeld
        {
            get { return __isHeld; }
            internal set
            {
                // Repeated reports of the same state are dropped, so listeners see only real
                // transitions and never two true or two false in a row.
                if (__isHeld == value)
                    return;
                __isHeld = value;
                // Bindings are notified before IsHeldChanged handlers run, so those handlers
                // already see the new value through IsHeld.
                OnPropertyChanged("IsHeld");
                IsHeldChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal override Object AsContextMenuItem()
        {
            // Each call builds a fresh menu item from the base and subscribes this action to it,
            // so every item produced keeps a reference back to this action.
            var contextMenuItem = (VideoOSContextMenuItem)base.AsContextMenuItem();
            // Staying open lets the user keep holding the item; a click that closed the menu would
            // end the hold as soon as it began.
            contextMenuItem.StaysOpenOnClick = true;
            contextMenuItem.IsPressedByMouseOrKeyboardChanged += ContextMenuItemOnIsPressedByMouseOrKeyboardChanged;
            return contextMenuItem;
        }

        private void ContextMenuItemOnIsPressedByMouseOrKeyboardChanged(object sender, RoutedEventArgs e)
        {
            var contextMenuItem = (VideoOSContextMenuItem)sender;
            // The item that raised the event sets the held state, so with several items the last
            // one to change wins.
            IsHeld = contextMenuItem.IsPressedByMouseOrKeyboard;
        }
    }
}
