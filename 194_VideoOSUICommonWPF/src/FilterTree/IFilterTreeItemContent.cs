using System;
using System.Collections.Generic;
using System.Drawing;

namespace VideoOS.UI.Common.WPF.FilterTree
{
    /// <summary>
    /// What a filter tree shows for one thing: its name and icon, and where it stands (its parent and,
    /// above that, its top-level parent, such as the system it belongs to).
    /// </summary>
    public interface IFilterTreeItemContent
    {
        Image Icon { get; }
        Guid Id { get; }
        string Name { get; }
        IFilterTreeItemContent Parent { get; }
        IFilterTreeItemContent TopLevelParent { get; }
        bool IsCustomItem { get; }
        IEnumerable<IFilterTreeItemContent> Children { get; }
    }
}
