/*
 * Immutable entry in the interval combo box: a display name plus a flag marking the entry that
 * opens the custom range editor.
 */
using System.Globalization;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock.SelectIntervalComboBoxControl
{
    public class SelectIntervalOption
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
        /// Debug-friendly text. The combo box model matches options by DisplayName, not by this
        /// string.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[DisplayName: {0}]", DisplayName);
        }
    }
}
