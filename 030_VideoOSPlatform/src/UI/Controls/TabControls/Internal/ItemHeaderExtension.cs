/*
 * Supplies the header text of a tab control item, for use as a binding on a text block inside a
 * tab control. InitState casts the target element to the text block and finds the enclosing tab
 * control; both are kept in the shared State for the other overrides. ResolveValue reads the
 * header from the text block's data context: the Header of a VideoOSTabControlItemBase item,
 * otherwise the property that the tab control's ItemHeaderPropertyName names, otherwise null.
 * AddPropertyListeners registers listeners on those same sources, so it has to change whenever
 * ResolveValue's lookup rules change.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using VideoOS.Platform.UI.Extensions;
using VideoOS.Platform.UI.Utils;

namespace VideoOS.Platform.UI.Controls.TabControls.Internal
{
    internal class ItemHeaderExtension : BindingMarkupExtensionBase<ItemHeaderExtension.State, string>
    {
        internal class State : StateBase
        {
            [SuppressMessage("Microsoft.Naming", "CA1720")]
            public VideoOSTextBlockBase VideoOsTextBlock { get; set; }

            [SuppressMessage("Microsoft.Naming", "CA1720")]
            public VideoOSTabControlBase VideoOsTabControl { get; set; }
        }

        protected override void InitState(State state)
        {
            // A direct cast, so a target that is not a VideoOSTextBlockBase throws
            // InvalidCastException here instead of resolving to null.
            state.VideoOsTextBlock = (VideoOSTextBlockBase) state.TargetFrameworkElement;
            state.VideoOsTabControl = state.VideoOsTextBlock.FindAncestor<VideoOSTabControlBase>();
        }

        protected override void AddPropertyListeners(State state)
        {
            // The data context is always listened to, because which of the branches below applies
            // depends on its current type.
            AddPropertyListener(state, nameof(FrameworkElement.DataContext), state.VideoOsTextBlock, true);

            // Tab item data contexts carry their own Header, so the tab control's property name
            // plays no part and is not listened to.
            if (state.VideoOsTextBlock.DataContext is VideoOSTabControlItemBase)
            {
                AddPropertyListener(state, nameof(VideoOSTabControlItemBase.Header),
                    state.VideoOsTextBlock.DataContext, false);
                return;
            }

            // A null data context needs no further listeners; ResolveValue then returns the null
            // default.
            if (state.VideoOsTextBlock.DataContext == null)
            {
                return;
            }

            // A plain data object uses the property that the tab control names; both that name and
            // the named property on the data object are listened to.
            AddPropertyListener(state, nameof(VideoOSTabControlBase.ItemHeaderPropertyName),
                state.VideoOsTabControl, true);

            if (!string.IsNullOrWhiteSpace(state.VideoOsTabControl.ItemHeaderPropertyName))
            {
                AddPropertyListener(state, state.VideoOsTabControl.ItemHeaderPropertyName,
                    state.VideoOsTextBlock.DataContext, false);
            }
        }

        protected override string GetDefaultValue()
        {
            return null;
        }

        protected override string ResolveValue(State state)
        {
            var result = GetDefaultValue();

            // The same precedence as AddPropertyListeners: a tab item's Header wins, even when it
            // is null.
            if (state.VideoOsTextBlock.DataContext is VideoOSTabControlItemBase tabControlItem)
            {
                return tabControlItem.Header;
            }

            // The named property is read by reflection over public instance members, with null as
            // the fallback. For example, ItemHeaderPropertyName "Name" on an object whose Name is
            // "Cameras" gives "Cameras".
            if (state.VideoOsTextBlock.DataContext != null)
            {
                result = state.VideoOsTextBlock.DataContext.ResolvePropertyValue<string>(
                    state.VideoOsTabControl.ItemHeaderPropertyName, false, result,
                    BindingFlags.Public | BindingFlags.Instance);
            }

            return result;
        }
    }
}
