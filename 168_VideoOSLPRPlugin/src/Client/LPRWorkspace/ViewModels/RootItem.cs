/*
 * A selectable item that also holds child items, which the combo box uses as its select-all entry;
 * AddChild appends without checking for duplicates.
 */
using System.Collections.Generic;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;
using VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels
{
    public class RootItem : Item
    {
        private readonly List<Item> _children;
        public IEnumerable<Item> Children => _children;

        public RootItem()
        {
            _children = new List<Item>();
        }
        public void AddChild(Item child)
        {
            _children.Add(child);
        }
    }
}
