/*
 * Provides the label text for a VideoOSTextBlockBase inside a VideoOSTabControlBase. A
 * VideoOSTabControlItemBase DataContext contributes its Text. Any other non-null DataContext has
 * the public property named by the tab control's ItemTextPropertyName read from it. InitState
 * stores the text block and its tab-control ancestor. AddPropertyListeners registers listeners on
 * the DataContext and on whichever text source the current branch uses. ResolveValue evaluates
 * that branch and returns null when there is no DataContext.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using VideoOS.Platform.UI.Extensions;
using VideoOS.Platform.UI.Utils;

namespace VideoOS.Platform.UI.Controls.TabControls.Internal
{
    internal class ItemTextExtension : BindingMarkupExtensionBase<ItemTextExtension.State, String>
    {
        protected internal override void InitState(State state)
        {
            // Unlike the sibling extensions, the target must be a VideoOSTextBlockBase; any other
            // element makes the cast throw InvalidCastException.
            state.VideoOsTextBlock = (VideoOSTextBlockBase)state.TargetFrameworkElement;
            state.VideoOsTabControl = state.VideoOsTextBlock.FindAncestor<VideoOSTabControlBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            // Watched unconditionally because the DataContext's type chooses between the Text
            // property and the configured property name.
            AddPropertyListener(state, "DataContext", state.VideoOsTextBlock, true);
            if (state.VideoOsTextBlock.DataContext is VideoOSTabControlItemBase)
            {
                AddPropertyListener(state, "Text", state.VideoOsTextBlock.DataContext, false);
            }
            else if (state.VideoOsTextBlock.DataContext != null)
            {
                AddPropertyListener(state, "ItemTextPropertyName", state.VideoOsTabControl, true);
                // A blank ItemTextPropertyName adds no listener on the data object.
                if (!String.IsNullOrWhiteSpace(state.VideoOsTabControl.ItemTextPropertyName))
                {
                    AddPropertyListener(state, state.VideoOsTabControl.ItemTextPropertyName, state.VideoOsTextBlock.DataContext, false);
                }
            }
        }

        protected internal override String GetDefaultValue()
        {
            // The default is null rather than an empty string, so a missing DataContext yields
            // null text.
            return null;
        }

        protected internal override String ResolveValue(State state)
        {
            String resolvedValue = GetDefaultValue();
            if (state.VideoOsTextBlock.DataContext != null)
            {
                var videoOsTabControlItem = state.VideoOsTextBlock.DataContext as VideoOSTabControlItemBase;
                if (videoOsTabControlItem != null)
                {
                    resolvedValue = videoOsTabControlItem.Text;
                }
                else
                {
                    // Reads the configured public instance property, with the null default passed
                    // in.
                    resolvedValue = state.VideoOsTextBlock.DataContext.ResolvePropertyValue(state.VideoOsTabControl.ItemTextPropertyName, false, resolvedValue, BindingFlags.Instance | BindingFlags.Public);
                }
            }
            return resolvedValue;
        }

        internal class State : StateBase
        {
            public VideoOSTextBlockBase VideoOsTextBlock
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
