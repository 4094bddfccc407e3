using VideoOS.Universal.Utilities.Comparison;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Used as tag to enable sorting of entries in a common way
    /// </summary>
    public class DefaultComparableTreeItemTag : IComparableTreeItemTag
    {
        private object _tag;
        private string _displayName;
        private string _shortcut;

        /// <summary>
        /// Create a new comparable tag
        /// <param name="tag">Item object itself</param>
        /// <param name="displayName">Displayed name</param>
        /// <param name="shortcut">Optional shortcut number</param>        
        /// </summary>
        public DefaultComparableTreeItemTag(object tag, string displayName, string shortcut = null)
        {
            _tag = tag;
            _displayName = displayName;
            _shortcut = shortcut;
        }

        ///<inheritdoc cref="IComparableTreeItemTag"/>
        public object Tag => _tag;

        ///<inheritdoc cref="IComparableTreeItemTag"/>
        public string DisplayName => _displayName;

        ///<inheritdoc cref="IComparableTreeItemTag"/>
        public string Shortcut => _shortcut;

        ///<inheritdoc cref="IComparableTreeItemTag"/>
        public int CompareTo(IComparableTreeItemTag other)
        {
            // Items with a shortcut sort before items without one; items with the same shortcut
            // are ordered by display name.
            if (string.IsNullOrEmpty(Shortcut))
            {
                if (!string.IsNullOrEmpty(other.Shortcut))
                {
                    return +1;
                }

                // Both tags are checked for being camera groups before their flags are compared,
                // so tags of different kinds fall through to the name comparison.
                var mygroupTag = Tag as CameraGroup;
                var othergroupTag = other.Tag as CameraGroup;
                if (mygroupTag != null && othergroupTag != null && mygroupTag.IsManagementServer != othergroupTag.IsManagementServer)
                {
                    // Among camera groups without shortcuts, the management server group goes
                    // after all other groups.
                    if (mygroupTag.IsManagementServer)
                    {
                        return +1;
                    }

                    return -1;
                }

                // Logical comparison orders embedded numbers by value, so "Cam 2" sorts before
                // "Cam 10".
                return StringLogicalComparer.Compare(DisplayName, other.DisplayName);
            }

            if (string.IsNullOrEmpty(other.Shortcut))
            {
                return -1;
            }

            // Shortcuts are also compared logically, so "9" comes before "10".
            var c = StringLogicalComparer.Compare(Shortcut, other.Shortcut);
            if (c != 0)
            {
                return c;
            }

            return StringLogicalComparer.Compare(DisplayName, other.DisplayName);
        }

        /// <summary>
        /// Display of comparable item
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return _displayName;
        }
    }
}
