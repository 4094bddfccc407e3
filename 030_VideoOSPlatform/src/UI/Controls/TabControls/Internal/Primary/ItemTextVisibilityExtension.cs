/*
 * Decides whether a tab item's text block is shown. It is collapsed by default and visible only
 * when the item's text is non-blank. The text comes from a VideoOSTabControlPrimaryItem's Text, or
 * otherwise from the property that the ancestor tab control's ItemTextPropertyName names, read off
 * the DataContext. InitState finds the text block and its tab control once. AddPropertyListeners
 * then watches the DataContext and whichever text source that DataContext uses, and ResolveValue
 * takes the same branch to read the text.
 */
using System.Windows;
using VideoOS.Platform.UI.Extensions;
using VideoOS.Platform.UI.Utils;

namespace VideoOS.Platform.UI.Controls.TabControls.Internal.Primary
{
    internal class ItemTextVisibilityExtension : BindingMarkupExtensionBase<ItemTextVisibilityExtension.State, Visibility>
    {
        #region State

        internal class State : StateBase
        {
            public VideoOSTextBlockBase VideoOsTextBlock { get; set; }
            public VideoOSTabControlPrimaryBase VideoOsTabControl { get; set; }
        }

        #endregion

        #region Overrides

        protected internal override void InitState(State state)
        {
            // The extension must target a VideoOSTextBlockBase, because this direct cast throws
            // otherwise.
            state.VideoOsTextBlock = (VideoOSTextBlockBase) state.TargetFrameworkElement;
            // The ItemTextPropertyName branches read this ancestor without a null check, so a text
            // block bound to a non-primary item must sit inside such a tab control.
            state.VideoOsTabControl = state.VideoOsTextBlock.FindAncestor<VideoOSTabControlPrimaryBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            AddPropertyListener(state, nameof(state.VideoOsTextBlock.DataContext), state.VideoOsTextBlock, true);

            // Primary items expose Text directly, so only that property needs watching. A null
            // DataContext leaves only the DataContext listener above.
            if (state.VideoOsTextBlock.DataContext is VideoOSTabControlPrimaryItem videoOsTabControlPrimaryItem)
            {
                AddPropertyListener(state, nameof(videoOsTabControlPrimaryItem.Text), state.VideoOsTextBlock.DataContext, false);
            }
            else if (state.VideoOsTextBlock.DataContext != null)
            {
                // The name itself is watched as well as the item property it names. The item
                // listener is added only while that name is non-blank.
                AddPropertyListener(state, nameof(state.VideoOsTabControl.ItemTextPropertyName), state.VideoOsTabControl, true);
                if (!string.IsNullOrWhiteSpace(state.VideoOsTabControl.ItemTextPropertyName))
                {
                    AddPropertyListener(state, state.VideoOsTabControl.ItemTextPropertyName, state.VideoOsTextBlock.DataContext, false);
                }
            }
        }

        protected internal override Visibility GetDefaultValue()
        {
            return Visibility.Collapsed;
        }

        protected internal override Visibility ResolveValue(State state)
        {
            // For example, a plain DataContext whose named property holds "  " stays Collapsed,
            // while "Live" makes the text block Visible.
            var value = GetDefaultValue();

            if (state.VideoOsTextBlock.DataContext != null)
            {
                string text;
                if (state.VideoOsTextBlock.DataContext is VideoOSTabControlPrimaryItem videoOsTabControlPrimaryItem)
                {
                    text = videoOsTabControlPrimaryItem.Text;
                }
                else
                {
                    text = state.VideoOsTextBlock.DataContext.ResolvePropertyValue<string>(state.VideoOsTabControl.ItemTextPropertyName);
                }
                
                if (!string.IsNullOrWhiteSpace(text))
                {
                    value = Visibility.Visible;
                }
            }

            return value;
        }

        #endregion
    }
}
