/*
 * Resolves the content to display for the selected tab of the ancestor VideoOSTabControlBase, for
 * use on a ContentControl. A VideoOSTabControlItemBase selection contributes its Data. Any other
 * selected object has the public property named by ItemDataPropertyName read from it. The
 * listeners registered in AddPropertyListeners follow the same split: the selection, then either
 * the item's Data or the property name and the property it names. ResolveValue walks those
 * branches and falls back to the selected object itself when they produce null.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using VideoOS.Platform.UI.Extensions;
using VideoOS.Platform.UI.Utils;

namespace VideoOS.Platform.UI.Controls.TabControls.Internal
{
    internal class ItemContentExtension : BindingMarkupExtensionBase<ItemContentExtension.State, Object>
    {
        protected internal override void InitState(State state)
        {
            // Throws InvalidCastException if the target is not a ContentControl; the tab control
            // found here is the one every later listener and resolve call reads from.
            state.ContentControl = (ContentControl)state.TargetFrameworkElement;
            state.VideoOsTabControl = state.ContentControl.FindAncestor<VideoOSTabControlBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            // SelectedItem is always watched, since the type of each newly selected object decides
            // which branch below applies.
            AddPropertyListener(state, "SelectedItem", state.VideoOsTabControl, true);
            if (state.VideoOsTabControl.SelectedItem is VideoOSTabControlItemBase)
            {
                AddPropertyListener(state, "Data", state.VideoOsTabControl.SelectedItem, false);
            }
            else if (state.VideoOsTabControl.SelectedItem != null)
            {
                AddPropertyListener(state, "ItemDataPropertyName", state.VideoOsTabControl, true);
                // A blank ItemDataPropertyName adds no listener on the selected object, though the
                // name itself is still watched above.
                if (!String.IsNullOrWhiteSpace(state.VideoOsTabControl.ItemDataPropertyName))
                {
                    AddPropertyListener(state, state.VideoOsTabControl.ItemDataPropertyName, state.VideoOsTabControl.SelectedItem, false);
                }
            }
        }

        protected internal override Object GetDefaultValue()
        {
            return null;
        }

        protected internal override Object ResolveValue(State state)
        {
            Object resolvedValue = GetDefaultValue();
            // No selection returns the null default, so the ContentControl shows nothing.
            if (state.VideoOsTabControl.SelectedItem != null)
            {
                var videoOsTabControlItem = state.VideoOsTabControl.SelectedItem as VideoOSTabControlItemBase;
                if (videoOsTabControlItem != null)
                {
                    resolvedValue = videoOsTabControlItem.Data;
                }
                else
                {
                    resolvedValue = state.VideoOsTabControl.SelectedItem.ResolvePropertyValue(state.VideoOsTabControl.ItemDataPropertyName, false, resolvedValue, BindingFlags.Instance | BindingFlags.Public);
                }
                // Applies after either branch. For example, a VideoOSTabControlItemBase whose Data
                // is null yields the item object itself as content, instead of null.
                if (resolvedValue == null)
                {
                    resolvedValue = state.VideoOsTabControl.SelectedItem;
                }
            }
            return resolvedValue;
        }

        internal class State : StateBase
        {
            public ContentControl ContentControl
            {
                get; set;
            }

            public VideoOSTabControlBase VideoOsTabControl
            {
                get; set;
            }
        }
    }
}
