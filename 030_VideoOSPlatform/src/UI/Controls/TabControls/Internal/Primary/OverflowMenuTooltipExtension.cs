/*
 * Supplies the tooltip for the overflow menu button. It is a localized default string, replaced by
 * the selected tab's text whenever the selected item is one of the overflow menu's items. The
 * target must be the HeaderItemOverflowMenu itself, and its ancestor VideoOSTabControlBase
 * provides SelectedItem and ItemTextPropertyName. The listeners cover the menu's Items, the
 * selection, and the selected item's text source. That text source is chosen with the same
 * primary-item or named-property branch that ResolveValue uses.
 */
using VideoOS.Platform.UI.Extensions;
using VideoOS.Platform.UI.Resources;
using VideoOS.Platform.UI.Utils;

namespace VideoOS.Platform.UI.Controls.TabControls.Internal.Primary
{
    internal class OverflowMenuTooltipExtension : BindingMarkupExtensionBase<OverflowMenuTooltipExtension.State, string>
    {
        #region State

        internal class State : StateBase
        {
            public HeaderItemOverflowMenu HeaderItemOverflowMenu { get; set; }
            public VideoOSTabControlBase VideoOsTabControl { get; set; }
        }

        #endregion

        #region Overrides

        protected internal override void InitState(State state)
        {
            state.HeaderItemOverflowMenu = (HeaderItemOverflowMenu) state.TargetFrameworkElement;
            state.VideoOsTabControl = state.HeaderItemOverflowMenu.FindAncestor<VideoOSTabControlBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            // Items is watched because the result depends on whether Items contains the selected
            // item.
            AddPropertyListener(state, nameof(state.HeaderItemOverflowMenu.Items), state.HeaderItemOverflowMenu, false);
            AddPropertyListener(state, nameof(state.VideoOsTabControl.SelectedItem), state.VideoOsTabControl, true);

            if (state.VideoOsTabControl.SelectedItem is VideoOSTabControlPrimaryItem videoOsTabControlPrimaryItem)
            {
                AddPropertyListener(state, nameof(videoOsTabControlPrimaryItem.Text), state.VideoOsTabControl.SelectedItem, false);
            }
            else if (state.VideoOsTabControl.SelectedItem != null)
            {
                AddPropertyListener(state, nameof(state.VideoOsTabControl.ItemTextPropertyName), state.VideoOsTabControl, true);
                if (!string.IsNullOrWhiteSpace(state.VideoOsTabControl.ItemTextPropertyName))
                {
                    AddPropertyListener(state, state.VideoOsTabControl.ItemTextPropertyName, state.VideoOsTabControl.SelectedItem, false);
                }
            }
        }

        protected internal override string GetDefaultValue()
        {
            return Strings.VideoOSTabControl_OverflowButtonTooltip;
        }

        protected internal override string ResolveValue(State state)
        {
            var value = GetDefaultValue();

            // For example, if the selected tab with text "Recordings" has been pushed into the
            // overflow menu, the tooltip becomes "Recordings". A tab still shown in the header
            // leaves the default string.
            if (state.HeaderItemOverflowMenu.Items != null && state.HeaderItemOverflowMenu.Items.Contains(state.VideoOsTabControl.SelectedItem))
            {
                if (state.VideoOsTabControl.SelectedItem is VideoOSTabControlPrimaryItem tab)
                {
                    // A primary item's Text is used as it is, even when null or blank.
                    value = tab.Text;
                }
                else
                {
                    // For non-primary items, the value is read by the configured property name,
                    // with the default tooltip passed in as the last argument.
                    value = state.VideoOsTabControl.SelectedItem.ResolvePropertyValue<string>(state.VideoOsTabControl.ItemTextPropertyName, false, value);
                }
            }

            return value;
        }

        #endregion
    }
}
