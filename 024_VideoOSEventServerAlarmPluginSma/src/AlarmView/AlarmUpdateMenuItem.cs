/*
 * A WPF menu item that shows the given display name as its header and keeps a separate update key,
 * exposed read-only, so the key travels with the item apart from its visible text.
 */
using System.Windows.Controls;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Menu item used for state and priority.
    /// </summary>
    public class AlarmUpdateMenuItem : MenuItem
    {
        private string _updateKey;

        public AlarmUpdateMenuItem(string displayName, string updateKey)
        {
            Header = displayName;
            _updateKey = updateKey;
        }

        public string UpdateKey
        {
            get { return _updateKey; }
        }
    }
}
