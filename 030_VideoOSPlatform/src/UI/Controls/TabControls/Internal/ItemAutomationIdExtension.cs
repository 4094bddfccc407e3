/*
 * Supplies an automation id string for a UserControl that shows one tab item. If the control's
 * DataContext is a VideoOSTabControlItemBase, its AutomationId is used. For any other non-null
 * object, the public property named by the ancestor VideoOSTabControlBase's
 * ItemAutomationIdPropertyName is read. InitState caches the control and that ancestor in State.
 * AddPropertyListeners then registers listeners on exactly the values the current branch reads.
 * ResolveValue repeats the same branching to produce the string.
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
    internal class ItemAutomationIdExtension : BindingMarkupExtensionBase<ItemAutomationIdExtension.State, string>
    {
        protected internal override void InitState(State state)
        {
            // The cast throws InvalidCastException when the extension is applied to anything other
            // than a UserControl; both State fields are set here before the listener and resolve
            // steps use them.
            state.UserControl = (UserControl) state.TargetFrameworkElement;
            state.VideoOsTabControl = state.UserControl.FindAncestor<VideoOSTabControlBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            // Registered unconditionally because a new DataContext can move resolution between the
            // item-type branch, the property-name branch and the null case.
            AddPropertyListener(state, "DataContext", state.UserControl, true);
            if (state.UserControl.DataContext is VideoOSTabControlItemBase)
            {
                AddPropertyListener(state, "AutomationId", state.UserControl.DataContext, false);
            }
            else if (state.UserControl.DataContext != null)
            {
                // The property-name setting is watched as well as the data object, so renaming the
                // property is observed; a blank or whitespace name adds no listener on the data
                // object.
                AddPropertyListener(state, "ItemAutomationIdPropertyName", state.VideoOsTabControl, true);
                if (!String.IsNullOrWhiteSpace(state.VideoOsTabControl.ItemAutomationIdPropertyName))
                {
                    AddPropertyListener(state, state.VideoOsTabControl.ItemAutomationIdPropertyName, state.UserControl.DataContext, false);
                }
            }
        }

        protected internal override String GetDefaultValue()
        {
            return String.Empty;
        }

        protected internal override String ResolveValue(State state)
        {
            // With a null DataContext the empty-string default is returned rather than null.
            String resolvedValue = GetDefaultValue();
            if (state.UserControl.DataContext != null)
            {
                var videoOsTabControlItem = state.UserControl.DataContext as VideoOSTabControlItemBase;
                if (videoOsTabControlItem != null)
                {
                    resolvedValue = videoOsTabControlItem.AutomationId;
                }
                else
                {
                    // Reflection is restricted to public instance properties, and the empty-string
                    // default is passed along with the property name.
                    resolvedValue = state.UserControl.DataContext.ResolvePropertyValue(state.VideoOsTabControl.ItemAutomationIdPropertyName, false, resolvedValue, BindingFlags.Instance | BindingFlags.Public);
                }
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
