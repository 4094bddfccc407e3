using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Input;

namespace VideoOS.UI.Common.WPF.Utils.FormIntegration
{
    /// <summary>
    /// Raises the key presses of the WPF content of an <see cref="ElementHost"/> as Windows Forms key events, which the
    /// hosting form does not get from WPF. A listener that handles the key marks the WPF key press handled too.
    /// </summary>
    public class FormWPFKeyboardHandling
    {
        private UIElement _child;

        public FormWPFKeyboardHandling(ElementHost elementHost)
        {
            Attach(elementHost.Child);
            elementHost.ChildChanged += (sender, e) => Attach(elementHost.Child);
        }

        public event System.Windows.Forms.KeyEventHandler KeyDown;

        /// <summary>
        /// The Windows Forms form of a WPF key event: the key (the system key where Alt is held) with the modifiers
        /// held now.
        /// </summary>
        public static System.Windows.Forms.KeyEventArgs ConvertKeys(KeyEventArgs e)
        {
            var key = (System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(e.Key == Key.System ? e.SystemKey : e.Key);
            var modifiers = Keyboard.Modifiers;
            if ((modifiers & ModifierKeys.Shift) != 0)
            {
                key |= System.Windows.Forms.Keys.Shift;
            }

            if ((modifiers & ModifierKeys.Control) != 0)
            {
                key |= System.Windows.Forms.Keys.Control;
            }

            if ((modifiers & ModifierKeys.Alt) != 0)
            {
                key |= System.Windows.Forms.Keys.Alt;
            }

            return new System.Windows.Forms.KeyEventArgs(key);
        }

        private void Attach(UIElement child)
        {
            if (_child != null)
            {
                _child.KeyDown -= Child_KeyDown;
            }

            _child = child;
            if (_child != null)
            {
                _child.KeyDown += Child_KeyDown;
            }
        }

        private void Child_KeyDown(object sender, KeyEventArgs e)
        {
            var formsKeyEventArgs = ConvertKeys(e);
            KeyDown?.Invoke(this, formsKeyEventArgs);
            if (formsKeyEventArgs.Handled)
            {
                e.Handled = true;
            }
        }
    }
}
