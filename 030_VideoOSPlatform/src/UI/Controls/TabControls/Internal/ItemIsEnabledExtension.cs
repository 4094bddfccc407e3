/*
 * Decides whether a tab item's UserControl is enabled. It reads IsEnabled from a
 * VideoOSTabControlItemBase DataContext. For any other non-null DataContext, it reads the property
 * named by ItemIsEnabledPropertyName on the ancestor VideoOSTabControlBase. InitState captures the
 * control and that ancestor. AddPropertyListeners subscribes to the DataContext and to whichever
 * property the current branch depends on. ResolveValue produces the Boolean with the same
 * branching.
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
    internal class ItemIsEnabledExtension : BindingMarkupExtensionBase<ItemIsEnabledExtension.State, Boolean>
    {
        protected internal override void InitState(State state)
        {
            // Casting throws InvalidCastException if the target element is not a UserControl.
            state.UserControl = (UserControl) state.TargetFrameworkElement;
            state.VideoOsTabControl = state.UserControl.FindAncestor<VideoOSTabControlBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            // Subscribed in every case since replacing the DataContext can switch resolution
            // between the item type, a plain object and null.
            AddPropertyListener(state, "DataContext", state.UserControl, true);
            if (state.UserControl.DataContext is VideoOSTabControlItemBase)
            {
                AddPropertyListener(state, "IsEnabled", state.UserControl.DataContext, false);
            }
            else if (state.UserControl.DataContext != null)
            {
                AddPropertyListener(state, "ItemIsEnabledPropertyName", state.VideoOsTabControl, true);
                // The configured name is watched even when blank; only the listener on the data
                // object is skipped in that case.
                if (!String.IsNullOrWhiteSpace(state.VideoOsTabControl.ItemIsEnabledPropertyName))
                {
                    AddPropertyListener(state, state.VideoOsTabControl.ItemIsEnabledPropertyName, state.UserControl.DataContext, false);
                }
            }
        }

        protected internal override Boolean GetDefaultValue()
        {
            // Enabled by default, so a null DataContext leaves the item enabled.
            return true;
        }

        protected internal override Boolean ResolveValue(State state)
        {
            Boolean resolvedValue = GetDefaultValue();
            if (state.UserControl.DataContext != null)
            {
                var videoOsTabControlItem = state.UserControl.DataContext as VideoOSTabControlItemBase;
                if (videoOsTabControlItem != null)
                {
                    resolvedValue = videoOsTabControlItem.IsEnabled;
                }
                else
                {
                    // Reflection covers public instance properties only, and true is the default
                    // passed in with the name.
                    resolvedValue = state.UserControl.DataContext.ResolvePropertyValue(state.VideoOsTabControl.ItemIsEnabledPropertyName, false, resolvedValue, BindingFlags.Instance | BindingFlags.Public);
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
