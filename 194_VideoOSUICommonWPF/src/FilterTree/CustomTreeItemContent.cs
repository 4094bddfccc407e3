using System;
using System.Collections.Generic;
using System.Drawing;

namespace VideoOS.UI.Common.WPF.FilterTree
{
    /// <summary>
    /// An entry of the tree's first level that stands for an action of its owner (such as "Other..."), not for
    /// a thing of the tree.
    /// </summary>
    public class CustomTreeItemContent : IFilterTreeItemContent
    {
        public CustomTreeItemContent(string name, Guid id)
        {
            Name = name;
            Id = id;
        }

        public Image Icon => null;
        public Guid Id { get; }
        public string Name { get; }
        public IFilterTreeItemContent Parent => null;
        public IFilterTreeItemContent TopLevelParent => null;
        public bool IsCustomItem => true;
        public IEnumerable<IFilterTreeItemContent> Children => null;
    }
}
