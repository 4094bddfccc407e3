using System;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// The tag of a tree item that sorts by its shortcut, then by its display name, and holds the item it shows.
    /// </summary>
    public interface IComparableTreeItemTag : IComparable<IComparableTreeItemTag>
    {
        object Tag { get; }

        string DisplayName { get; }

        string Shortcut { get; }
    }
}
