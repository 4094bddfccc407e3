/*
 * Relays keyboard input reported by the main form to subscribers of three events. Key-down and
 * key-up go through SuppressKeySignal. It holds back plain keys while Common.Utilities reports a
 * text-input control as focused, but always passes Alt or Ctrl combinations and F1 to F12. Key
 * presses are held back whenever such a control has focus, with no exception for modifiers. The
 * Signal methods are the entry points. The private Fire methods raise each event only when a
 * handler is attached.
 */
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Common;

namespace VideoOS.RemoteClient.Application.Controllers.ApplicationController
{
    public class KeyboardEvents : IKeyboardEvents
    {
        public event KeyEventHandler KeyDownEvent;
        public event KeyEventHandler KeyUpEvent;
        public event KeyPressEventHandler KeyPressEvent;

        /// <summary>
        /// Same logic as SignalKeyUp.
        /// </summary>
        /// <param name="e">Keyargs for the key down event</param>
        public virtual void SignalKeyDown(KeyEventArgs e)
        {
            // Example: Ctrl+S with a text box focused still raises KeyDownEvent, because Control
            // short-circuits the check, while S alone is dropped.
            if(!SuppressKeySignal(e))
                FireKeyDownEvent(e);
        }

        /// <summary>
        /// This function is called by the mainform to signal a key up, and is distributed to all subscribers
        /// when called.
        /// </summary>
        /// <param name="e">Keyargs for the key up event</param>
        public virtual void SignalKeyUp(KeyEventArgs e)
        {
            if (!SuppressKeySignal(e))
                FireKeyUpEvent(e);
        }

        /// <summary>
        /// Unlike key down and key up, this path is not virtual and makes no exception for modifier
        /// or function keys. KeyPressEventArgs carries only the character, so the focus test is the
        /// whole decision.
        /// </summary>
        public void SignalKeyPress(KeyPressEventArgs e)
        {
            if (!Common.Utilities.IsInputControlFocused())
                FireKeyPressEvent(e);
        }

        private void FireKeyDownEvent(KeyEventArgs e)
        {
            // The null-conditional invoke makes signalling with no subscribers a no-op instead of
            // a NullReferenceException.
            KeyDownEvent?.Invoke(this, e);
        }

        private void FireKeyUpEvent(KeyEventArgs e)
        {
            KeyUpEvent?.Invoke(this, e);
        }

        private void FireKeyPressEvent(KeyPressEventArgs e)
        {
            KeyPressEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Check to see if we need to suppress the key signal, and not pass it on
        /// </summary>
        private bool SuppressKeySignal(KeyEventArgs keyEventArgs)
        {
            // Do not suppress key signal if the key is not a character, and if it is a special, function key (ctrl-s, F1, F2, F3, F4, ...)
            if (keyEventArgs.Alt || keyEventArgs.Control ||
                keyEventArgs.KeyCode == Keys.F1 || keyEventArgs.KeyCode == Keys.F2 ||
                keyEventArgs.KeyCode == Keys.F3 || keyEventArgs.KeyCode == Keys.F4 ||
                keyEventArgs.KeyCode == Keys.F5 || keyEventArgs.KeyCode == Keys.F6 ||
                keyEventArgs.KeyCode == Keys.F7 || keyEventArgs.KeyCode == Keys.F8 ||
                keyEventArgs.KeyCode == Keys.F9 || keyEventArgs.KeyCode == Keys.F10 ||
                keyEventArgs.KeyCode == Keys.F11 || keyEventArgs.KeyCode == Keys.F12)
                return false;

            // Suppress the key signal because a control that supports text input have focuse at the moment..
            return Common.Utilities.IsInputControlFocused();
        }
    }
}
