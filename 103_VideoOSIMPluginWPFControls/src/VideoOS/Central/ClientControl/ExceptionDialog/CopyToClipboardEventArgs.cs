using System;


namespace VideoOS.Central.ClientControl.ExceptionDialog
{
    /// <summary>
    /// Event data for a clipboard copy request. EventHandled starts false in both constructors, and
    /// handlers can set it to report that they dealt with the copy.
    /// </summary>
    public sealed class CopyToClipboardEventArgs : EventArgs
    {
        private string _clipboardText;
        private bool _eventHandled;

        public string ClipboardText
        {
            get
            {
                return _clipboardText;
            }
        }

        public bool EventHandled
        {
            get
            {
                return _eventHandled;
            }

            set
            {
                _eventHandled = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CopyToClipboardEventArgs"/> class.
        /// </summary>
        public CopyToClipboardEventArgs()
        {
            // The parameterless form carries an empty string, never null.
            _clipboardText = string.Empty;
            _eventHandled = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CopyToClipboardEventArgs"/> class.
        /// </summary>
        /// <param name="clipboardText">The clipboard text</param>
        public CopyToClipboardEventArgs(string clipboardText)
        {
            // Stored exactly as given, so a null argument stays null.
            _clipboardText = clipboardText;
            _eventHandled = false;
        }
    }
}
