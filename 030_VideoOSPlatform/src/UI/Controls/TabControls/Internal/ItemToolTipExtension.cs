/*
 * Computes a tooltip for a tab item's UserControl that is suppressed when it would just repeat the
 * item's text. A VideoOSTabControlItemBase DataContext supplies Text and ToolTip directly. Any
 * other non-null DataContext has both read through the property names ItemTextPropertyName and
 * ItemToolTipPropertyName on the ancestor VideoOSTabControlBase. AddPropertyListeners watches the
 * DataContext plus both sources in the current branch. Text is watched too, because a change to it
 * alone can turn the tooltip on or off in ResolveValue.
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
    internal class ItemToolTipExtension : BindingMarkupExtensionBase<ItemToolTipExtension.State, String>
    {
        protected internal override void InitState(State state)
        {
            // The cast throws InvalidCastException when the target is not a UserControl.
            state.UserControl = (UserControl) state.TargetFrameworkElement;
            state.VideoOsTabControl = state.UserControl.FindAncestor<VideoOSTabControlBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            AddPropertyListener(state, "DataContext", state.UserControl, true);
            if (state.UserControl.DataContext is VideoOSTabControlItemBase)
            {
                // Text is observed alongside ToolTip since the comparison in ResolveValue uses
                // both values.
                AddPropertyListener(state, "Text", state.UserControl.DataContext, false);
                AddPropertyListener(state, "ToolTip", state.UserControl.DataContext, false);
            }
            else if (state.UserControl.DataContext != null)
            {
                AddPropertyListener(state, "ItemTextPropertyName", state.VideoOsTabControl, true);
                // Each property name is checked separately; a blank one skips only its own
                // data-object listener.
                if (!String.IsNullOrWhiteSpace(state.VideoOsTabControl.ItemTextPropertyName))
                {
                    AddPropertyListener(state, state.VideoOsTabControl.ItemTextPropertyName, state.UserControl.DataContext, false);
                }
                AddPropertyListener(state, "ItemToolTipPropertyName", state.VideoOsTabControl, true);
                if (!String.IsNullOrWhiteSpace(state.VideoOsTabControl.ItemToolTipPropertyName))
                {
                    AddPropertyListener(state, state.VideoOsTabControl.ItemToolTipPropertyName, state.UserControl.DataContext, false);
                }
            }
        }

        protected internal override String GetDefaultValue()
        {
            return null;
        }

        protected internal override String ResolveValue(State state)
        {
            String resolvedValue = GetDefaultValue();
            if (state.UserControl.DataContext != null)
            {
                String text, itemToolTip;
                var videoOsTabControlItem = state.UserControl.DataContext as VideoOSTabControlItemBase;
                if (videoOsTabControlItem != null)
                {
                    text = videoOsTabControlItem.Text;
                    itemToolTip = videoOsTabControlItem.ToolTip;
                }
                else
                {
                    // Both reads pass null as the default and search public instance properties
                    // only.
                    text = state.UserControl.DataContext.ResolvePropertyValue<String>(state.VideoOsTabControl.ItemTextPropertyName, false, null, BindingFlags.Instance | BindingFlags.Public);
                    itemToolTip = state.UserControl.DataContext.ResolvePropertyValue<String>(state.VideoOsTabControl.ItemToolTipPropertyName, false, null, BindingFlags.Instance | BindingFlags.Public);
                }
                // object.Equals treats two nulls as equal and compares strings by value. For
                // example, text "Cameras" with tooltip "Cameras" gives null (no tooltip), tooltip
                // "All cameras" gives "All cameras", and both null gives null.
                resolvedValue = Equals(text, itemToolTip) ? null : itemToolTip;
            }
            return resolvedValue;
        }

        internal class State : StateBase
        {
            public UserControl UserControl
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
