/*
 * Holds an immutable pair of a display name and a flag marking the entry that starts custom
 * interval entry in the interval combo box model.
 */
using System.Globalization;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.UI.SelectIntervalComboBoxControl
{
    internal class SelectIntervalOption
    {
        private readonly string _displayName;
        private readonly bool _isCustomInterval;

        public SelectIntervalOption(string name, bool isCustomInterval)
        {
            _displayName = name;
            _isCustomInterval = isCustomInterval;
        }

        public string DisplayName => _displayName;

        public bool IsCustomInterval => _isCustomInterval;

        /// <summary>
        /// Gives a readable form showing only the display name, formatted with the invariant
        /// culture.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[DisplayName: {0}]", DisplayName);
        }
    }
}
