/*
 * A WPF menu item that shows a display name as its header and also carries a separate update key
 * string, exposed read-only through UpdateKey.
 */
using System.Windows.Controls;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class AlarmUpdateMenuItem : MenuItem
    {
        private readonly string _updateKey;

        public AlarmUpdateMenuItem(string displayName, string updateKey)
        {
            this.Header = (object)displayName;
            _updateKey = updateKey;
        }

        public string UpdateKey
        {
            get { return _updateKey; }
        }

    }
}
