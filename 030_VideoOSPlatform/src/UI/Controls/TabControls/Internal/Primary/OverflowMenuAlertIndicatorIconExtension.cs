/*
 * Picks the icon for the overflow menu button: a double chevron, or its badged variant when any
 * item in the enclosing HeaderItemOverflowMenu carries an alert. An item's alert is the Alert of a
 * VideoOSTabControlPrimaryItem, or otherwise the property that the tab control's
 * ItemAlertPropertyName names. AddPropertyListeners watches the Items collection and the alert
 * source of each item present when it runs. ResolveValue scans those items in the same order and
 * uses the same per-item branch.
 */
using VideoOS.Platform.UI.Extensions;
using VideoOS.Platform.UI.Utils;

namespace VideoOS.Platform.UI.Controls.TabControls.Internal.Primary
{
    internal class OverflowMenuAlertIndicatorIconExtension : BindingMarkupExtensionBase<OverflowMenuAlertIndicatorIconExtension.State, VideoOSIconSourceBase>
    {
        #region State

        internal class State : StateBase
        {
            public VideoOSIcon Icon { get; set; }
            public HeaderItemOverflowMenu HeaderItemOverflowMenu { get; set; }
            public VideoOSTabControlPrimaryBase VideoOsTabControl { get; set; }
        }

        #endregion

        #region Overrides

        protected internal override void InitState(State state)
        {
            state.Icon = (VideoOSIcon) state.TargetFrameworkElement;
            // Both ancestors are looked up from the icon. Items is later read from the menu
            // without a null check, so the icon must live inside a HeaderItemOverflowMenu.
            state.HeaderItemOverflowMenu = state.TargetFrameworkElement.FindAncestor<HeaderItemOverflowMenu>(true);
            state.VideoOsTabControl = state.TargetFrameworkElement.FindAncestor<VideoOSTabControlPrimaryBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            AddPropertyListener(state, nameof(state.HeaderItemOverflowMenu.Items), state.HeaderItemOverflowMenu, true);

            // A null Items leaves only the collection listener, and ResolveValue then returns the
            // plain icon.
            if (state.HeaderItemOverflowMenu.Items != null)
            {
                foreach (var item in state.HeaderItemOverflowMenu.Items)
                {
                    if (item is VideoOSTabControlPrimaryItem videoOsTabControlPrimaryItem)
                    {
                        AddPropertyListener(state, nameof(videoOsTabControlPrimaryItem.Alert), item, false);
                    }
                    else
                    {
                        // Unlike the text extensions, this branch does not check
                        // ItemAlertPropertyName for a blank value before listening on it.
                        AddPropertyListener(state, state.VideoOsTabControl.ItemAlertPropertyName, item, false);
                    }
                }
            }
        }

        protected internal override VideoOSIconSourceBase GetDefaultValue()
        {
            return NormalIcon;
        }

        protected internal override VideoOSIconSourceBase ResolveValue(State state)
        {
            // For example, with three items where only the second has a non-null alert, the scan
            // sets AlertIcon at the second item and stops, so the third is never read. With no
            // items, or no alerts, NormalIcon stays.
            var value = GetDefaultValue();

            if (state.HeaderItemOverflowMenu.Items != null)
            {
                foreach (var item in state.HeaderItemOverflowMenu.Items)
                {
                    if (item is VideoOSTabControlPrimaryItem videoOsTabControlPrimaryItem)
                    {
                        if (videoOsTabControlPrimaryItem.Alert != null)
                        {
                            value = AlertIcon;
                            break;
                        }
                    }
                    else
                    {
                        if (item.ResolvePropertyValue<VideoOSAlert>(state.VideoOsTabControl.ItemAlertPropertyName) != null)
                        {
                            value = AlertIcon;
                            break;
                        }
                    }
                }
            }

            return value;
        }

        #endregion

        #region Variables

        /// <summary>
        /// Both icon sources are static, so every instance of this extension returns the same two
        /// objects.
        /// </summary>
        private static VideoOSIconBuiltInSource NormalIcon = new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Chevron_Double_Down };
        private static VideoOSIconBuiltInSource AlertIcon = new VideoOSIconBuiltInSource() { Icon = VideoOSIconBuiltInSource.Icons.Chevron_Double_Down_With_Badge_Combined };

        #endregion
    }
}
