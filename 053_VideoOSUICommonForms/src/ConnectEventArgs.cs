/*
 * Event data for a connect attempt that can carry a message and the icon to show it with. The
 * parameterless form carries no message, so ShowMessage is false.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{
    internal sealed class ConnectEventArgs : EventArgs
    {
        string _message;
        MessageBoxIcon _icon;

        internal ConnectEventArgs()
        {
        }

        internal ConnectEventArgs(string message, MessageBoxIcon icon)
        {
            _message = message;
            _icon = icon;
        }
        public bool ShowMessage
        {
            get
            {
                // A null message and an empty message both mean there is nothing to show.
                return !String.IsNullOrEmpty(_message);
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
        }

        public MessageBoxIcon MessageBoxIcon
        {
            get
            {
                return _icon;
            }
        }
    }
}
