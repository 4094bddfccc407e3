using System;
using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Class containing copy to clipboard event data.
    /// </summary>
    public sealed class CopyToClipboardEventArgs : EventArgs
    {
        /// <summary>
        /// Left empty by the parameterless constructor; the other constructor stores its argument
        /// as given, so a null stays null.
        /// </summary>
        private string _clipboardText;
        private bool _eventHandled;

        /// <summary>
        /// The text being copied to clipboard
        /// </summary>
        public string ClipboardText { get { return _clipboardText; } }

        /// <summary>
        /// Has the event been handled.
        /// </summary>
        public bool EventHandled
        {
            get { return _eventHandled; }
            // Writable so a handler can mark the event handled; both constructors start it at
            // false.
            set { _eventHandled = value; }
        }

        /// <summary>
        /// Creates an empty clipboard event
        /// </summary>
        public CopyToClipboardEventArgs()
        {
            _clipboardText = string.Empty;
            _eventHandled = false;
        }

        /// <summary>
        /// Creates a clipboard event for the specified text.
        /// </summary>
        /// <param name="clipboardText">The text copied to the clipboard.</param>
        public CopyToClipboardEventArgs(string clipboardText)
        {
            _clipboardText = clipboardText;
            _eventHandled = false;
        }
    }
}
