/*
 * Provides a binding value equal to the data of the item currently selected in the nearest
 * enclosing VideoOSDropDownBase. Setup finds the drop-down once. Property listeners are then
 * attached to the drop-down and the selected item, so that a change to what the value depends on
 * can prompt it to be resolved again. Resolution returns null when nothing is selected.
 */
using System;
using System.Reflection;
using System.Windows;
using VideoOS.Platform.UI.Extensions;
using VideoOS.Platform.UI.Utils;

namespace VideoOS.Platform.UI.Controls.DropDowns.Internal
{
    internal class SelectedItemCustomContentDataExtension : BindingMarkupExtensionBase<SelectedItemCustomContentDataExtension.State, object>
    {
        protected internal override void InitState(State state)
        {
            // The drop-down is located once from the target element. Later listeners and
            // resolution all use this stored reference.
            state.VideoOsDropDown = state.TargetFrameworkElement.FindAncestor<VideoOSDropDownBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            AddPropertyListener(state, nameof(state.VideoOsDropDown.SelectedItem), state.VideoOsDropDown, true);

            // A VideoOSDropDownItem carries its own Data, so only that property is watched.
            if (state.VideoOsDropDown.SelectedItem is VideoOSDropDownItem)
            {
                AddPropertyListener(state, nameof(VideoOSDropDownItem.Data), state.VideoOsDropDown.SelectedItem, false);
            }
            else if (state.VideoOsDropDown.SelectedItem != null)
            {
                // Any other item reads its data through the property named by
                // ItemDataPropertyName, so a change to that name is also watched.
                AddPropertyListener(state, nameof(state.VideoOsDropDown.ItemDataPropertyName), state.VideoOsDropDown, true);
                // A blank name gives no property to watch on the item.
                if (!String.IsNullOrWhiteSpace(state.VideoOsDropDown.ItemDataPropertyName))
                {
                    AddPropertyListener(state, state.VideoOsDropDown.ItemDataPropertyName, state.VideoOsDropDown.SelectedItem, false);
                }
            }
        }

        protected internal override object GetDefaultValue()
        {
            return null;
        }

        protected internal override object ResolveValue(State state)
        {
            object resolvedValue = GetDefaultValue();

            // With no selection, the value stays at the default, null.
            if (state.VideoOsDropDown.SelectedItem != null)
            {
                resolvedValue = GetItemData(state.VideoOsDropDown.SelectedItem, state.VideoOsDropDown.ItemDataPropertyName);
            }

            return resolvedValue;
        }

        private static object GetItemData(object item, string itemDataPropertyName)
        {
            VideoOSDropDownItem dropdownItem = item as VideoOSDropDownItem;
            if (dropdownItem != null)
            {
                return dropdownItem.Data;
            }

            // Reads the named public instance property through reflection on the item. The caller
            // never passes a null item.
            return item.ResolvePropertyValue<object>(itemDataPropertyName, false, item, BindingFlags.Instance | BindingFlags.Public);
        }

        internal class State : StateBase
        {
            public VideoOSDropDownBase VideoOsDropDown { get; set; }
        }
    }
}
