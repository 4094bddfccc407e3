/*
 * Picks the WPF data template for a toolbar item according to the item's runtime type. An item
 * wrapped in a content-holder view model is unwrapped to its inner toolbar item before matching.
 * The chosen template comes from one of the properties below. If that property was never assigned,
 * the selector throws NotSupportedException instead of returning null, so a missing template shows
 * up as an error rather than an empty slot.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;

namespace VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar
{
    public class ToolbarItemToTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each property must be assigned wherever the selector is declared. An unassigned one only
        /// fails once an item that maps to it is shown.
        /// </summary>
        public DataTemplate SimpleButtonTemplate { get; set; }
        public DataTemplate ToggleButtonTemplate { get; set; }
        public DataTemplate ViewSelectorTemplate { get; set; }
        public DataTemplate MenuItemTemplate { get; set; }
        public DataTemplate IconButtonTemplate { get; set; }
        public DataTemplate SplitButtonTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Content-holder toolbars wrap their items, so the type checks below must see the
            // inner ToolBarItem and not the wrapper.
            if (item is ContentHolderToolbar.ContentHolderToolBarItemViewModel typedItem)
            {
                item = typedItem.ToolBarItem;
            }

            // Case order matters: the first matching type wins, so a grouped item that also
            // implements a toggle or menu interface still gets the split button template. Anything
            // unmatched falls back to the simple button.
            switch (item)
            {
                case IGroupedWorkspaceToolBarItem _:
                    return SplitButtonTemplate ?? throw new System.NotSupportedException($"{nameof(SplitButtonTemplate)} is not defined");
                case IToggleToolbarItem _:
                    return ToggleButtonTemplate ?? throw new System.NotSupportedException($"{nameof(ToggleButtonTemplate)} is not defined");
                case WorkspaceToolBarItemViewSelector _:
                    return ViewSelectorTemplate ?? throw new System.NotSupportedException($"{nameof(ViewSelectorTemplate)} is not defined");
                case IMenuToolBarItem _:
                    return MenuItemTemplate ?? throw new System.NotSupportedException($"{nameof(MenuItemTemplate)} is not defined");
                case IIconButton _ :
                    return IconButtonTemplate ?? throw new System.NotSupportedException($"{nameof(IconButtonTemplate)} is not defined");
                default:
                    return SimpleButtonTemplate ?? throw new System.NotSupportedException($"{nameof(SimpleButtonTemplate)} is not defined");
            }
        }
    }
}
