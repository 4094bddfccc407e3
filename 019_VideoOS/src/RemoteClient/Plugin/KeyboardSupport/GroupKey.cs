/*
 * Composite key of a keyboard combination and a shortcut group, used as the Hashtable key for
 * bindings. Two values are equal only when both parts match, so F3 in Live and F3 in Playback are
 * separate entries. The hash adds the two parts' hash codes, which keeps equal keys on equal
 * hashes. Both operators delegate to Equals.
 */
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
    public struct GroupKey
    {
        private Keys _key;
        private KeyboardShortcutGroup _group;

        public GroupKey(Keys key, KeyboardShortcutGroup group)
        {
            _key = key;
            _group = group;
        }

        public Keys Key => _key;

        public KeyboardShortcutGroup Group => _group;

        public override bool Equals(object obj)
        {
            if (obj is GroupKey)
            {
                GroupKey groupKeyObj = (GroupKey)obj;
                return _group == groupKeyObj._group && _key == groupKeyObj._key;
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            return _key.GetHashCode() + _group.GetHashCode();
        }

        public static bool operator ==(GroupKey left, GroupKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(GroupKey left, GroupKey right)
        {
            return !(left == right);
        }
    }
}
