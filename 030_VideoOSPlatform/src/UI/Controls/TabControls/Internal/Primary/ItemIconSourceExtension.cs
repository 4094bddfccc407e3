/*
 * Supplies the icon source for an icon inside a primary tab control item. InitState caches the
 * icon and its nearest VideoOSTabControlPrimaryBase ancestor. AddPropertyListeners and
 * ResolveValue branch on the icon's DataContext: a VideoOSTabControlPrimaryItem provides
 * IconSource directly. Any other non-null object is read by reflection through the property named
 * by the tab control's ItemIconSourcePropertyName.
 */
using System.Reflection;
using VideoOS.Platform.UI.Extensions;
using VideoOS.Platform.UI.Utils;

namespace VideoOS.Platform.UI.Controls.TabControls.Internal.Primary
{
    internal class ItemIconSourceExtension : BindingMarkupExtensionBase<ItemIconSourceExtension.State, VideoOSIconSourceBase>
    {
        #region InnerTypes

        /// <summary>
        /// References set by InitState for one target icon and read by the later overrides.
        /// </summary>
        internal class State : StateBase
        {
            public VideoOSIcon VideoOSIcon { get; set; }
            public VideoOSTabControlPrimaryBase VideoOsTabControl { get; set; }
        }

        #endregion InnerTypes

        #region Implementation of BindingMarkupExtensionBase<State, VideoOSIconSourceBase>

        protected internal override void InitState(State state)
        {
            // Only a VideoOSIcon target works here; another element type makes the cast throw.
            state.VideoOSIcon = (VideoOSIcon)state.TargetFrameworkElement;
            // The ancestor tab control carries ItemIconSourcePropertyName, which is needed when
            // DataContext is a user-defined object.
            state.VideoOsTabControl = state.VideoOSIcon.FindAncestor<VideoOSTabControlPrimaryBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            // The icon's DataContext is watched in all cases because it determines which further
            // listeners apply.
            AddPropertyListener(state, nameof(VideoOSIcon.DataContext), state.VideoOSIcon, true);

            // Assuming DataContext is a flat object. If this is not the case then this whole thing does not work.
            if (state.VideoOSIcon.DataContext is VideoOSTabControlPrimaryItem)
            {
                // DataContext is 'VideoOSTabControlPrimaryItem'
                AddPropertyListener(state, nameof(VideoOSTabControlPrimaryItem.IconSource),
                    state.VideoOSIcon.DataContext, false);
            }
            else
            {
                // No listener beyond DataContext is added when it is null, and ResolveValue then
                // returns null.
                if (state.VideoOSIcon.DataContext != null)
                {
                    // DataContext is user defined object
                    AddPropertyListener(state, nameof(VideoOSTabControlPrimaryBase.ItemIconSourcePropertyName),
                        state.VideoOsTabControl, true);

                    // The data object is watched only when a non-blank property name is
                    // configured; the name property itself is watched regardless.
                    if (!string.IsNullOrWhiteSpace(state.VideoOsTabControl.ItemIconSourcePropertyName))
                    {
                        AddPropertyListener(state, state.VideoOsTabControl.ItemIconSourcePropertyName,
                            state.VideoOSIcon.DataContext, false);
                    }
                }
            }
        }

        /// <summary>
        /// Null means no icon; ResolveValue returns it when DataContext is null.
        /// </summary>
        protected internal override VideoOSIconSourceBase GetDefaultValue()
        {
            return null;
        }

        protected internal override VideoOSIconSourceBase ResolveValue(State state)
        {
            var value = GetDefaultValue();

            if (state.VideoOSIcon.DataContext != null)
            {
                // DataContext is 'VideoOSTabControlPrimaryItem' instance of standard object
                
                if (state.VideoOSIcon.DataContext is VideoOSTabControlPrimaryItem item)
                {
                    value = item.IconSource;
                }
                else
                {
                    // Reads the public instance property named by ItemIconSourcePropertyName,
                    // passing null as the default value argument.
                    value = state.VideoOSIcon.DataContext
                        .ResolvePropertyValue(state.VideoOsTabControl.ItemIconSourcePropertyName, false, value,
                            BindingFlags.Public | BindingFlags.Instance);
                }
            }

            return value;
        }

        #endregion
    }
}
