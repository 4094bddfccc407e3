/*
 * Read-only row of display text for one key binding (the key text, group text, action name and
 * parameter), plus the GroupKey it came from so the row can be traced back to its entry in an
 * assignment table.
 */
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
    public class AssignedKeyData
    {
        private GroupKey _assignedKey;
        private string _key;
        private string _groupText;
        private string _actionDisplayName;
        private string _actionParameter;

        public string Key => _key;

        public string GroupText => _groupText;

        public string ActionDisplayName => _actionDisplayName;

        public string ActionParameter => _actionParameter;

        public GroupKey AssignedKey => _assignedKey;

        public AssignedKeyData(string key, string groupText, string actionDisplayName, string actionParameter, GroupKey assignedKey)
        {
            _key = key;
            _groupText = groupText;
            _actionDisplayName = actionDisplayName;
            _actionParameter = actionParameter;
            _assignedKey = assignedKey;
        }

    }
}
