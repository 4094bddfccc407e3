/*
 * Chooses the DataTemplate for the selected tab's content, for use on a ContentControl under a
 * VideoOSTabControlBase. Resolution runs in a fixed order. A VideoOSTabControlItemBase selection
 * supplies its own ContentTemplate. Any other selected object has the property named by
 * ItemContentTemplatePropertyName read from it. If the chosen source yields null, the tab
 * control's ContentTemplate is used, then FallbackTemplate. AddPropertyListeners registers
 * listeners on every value in that chain for the current selection type.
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
    internal class ItemContentTemplateExtension : BindingMarkupExtensionBase<ItemContentTemplateExtension.State, DataTemplate>
    {
        /// <summary>
        /// Last step of the resolution chain. It is returned only when something is selected and
        /// neither the item nor the tab control provides a template.
        /// </summary>
        public DataTemplate FallbackTemplate
        {
            get; set;
        }

        protected internal override void InitState(State state)
        {
            // Throws InvalidCastException when the target element is not a ContentControl.
            state.ContentControl = (ContentControl) state.TargetFrameworkElement;
            state.VideoOsTabControl = state.ContentControl.FindAncestor<VideoOSTabControlBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            AddPropertyListener(state, "SelectedItem", state.VideoOsTabControl, true);
            if (state.VideoOsTabControl.SelectedItem is VideoOSTabControlItemBase)
            {
                AddPropertyListener(state, "ContentTemplate", state.VideoOsTabControl.SelectedItem, false);
                // The tab control's ContentTemplate is watched in both branches because
                // ResolveValue falls back to it whenever the item-level value is null.
                AddPropertyListener(state, "ContentTemplate", state.VideoOsTabControl, false);
            }
            else if (state.VideoOsTabControl.SelectedItem != null)
            {
                AddPropertyListener(state, "ItemContentTemplatePropertyName", state.VideoOsTabControl, true);
                // A whitespace or empty property name skips the listener on the selected object,
                // leaving only the tab-control-level template listeners.
                if (!String.IsNullOrWhiteSpace(state.VideoOsTabControl.ItemContentTemplatePropertyName))
                {
                    AddPropertyListener(state, state.VideoOsTabControl.ItemContentTemplatePropertyName, state.VideoOsTabControl.SelectedItem, false);
                }
                AddPropertyListener(state, "ContentTemplate", state.VideoOsTabControl, false);
            }
        }

        protected internal override DataTemplate GetDefaultValue()
        {
            return null;
        }

        protected internal override DataTemplate ResolveValue(State state)
        {
            DataTemplate resolvedValue = GetDefaultValue();
            // With nothing selected the null default is returned even if FallbackTemplate is set.
            if (state.VideoOsTabControl.SelectedItem != null)
            {
                var videoOsTabControlItem = state.VideoOsTabControl.SelectedItem as VideoOSTabControlItemBase;
                if (videoOsTabControlItem != null)
                {
                    resolvedValue = videoOsTabControlItem.ContentTemplate;
                }
                else
                {
                    resolvedValue = state.VideoOsTabControl.SelectedItem.ResolvePropertyValue(state.VideoOsTabControl.ItemContentTemplatePropertyName, false, resolvedValue, BindingFlags.Instance | BindingFlags.Public);
                }
                // Worked order: an item with ContentTemplate null under a tab control whose
                // ContentTemplate is T yields T. If both are null, FallbackTemplate is returned,
                // which may itself be null.
                if (resolvedValue == null)
                {
                    resolvedValue = state.VideoOsTabControl.ContentTemplate;
                }
                if (resolvedValue == null)
                {
                    resolvedValue = FallbackTemplate;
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
