using System;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// The tag of a tree view item that sorts by its shortcut, then by its display name.
    /// </summary>
    public interface IComparableTreeViewItemTag : IComparable<IComparableTreeViewItemTag>
    {
        string DisplayName { get; }

        string Shortcut { get; }
    }
}
