/*
 * Decides whether an icon inside a primary tab control item is shown, by resolving the same icon
 * source that ItemIconSourceExtension uses. InitState caches the icon and its nearest
 * VideoOSTabControlPrimaryBase ancestor. The listeners are set up as for the icon source: on
 * DataContext, then on either the item's IconSource or the user-named property. ResolveValue
 * returns Visible only when it finds a non-null icon source, and Collapsed otherwise.
 */
using System.Reflection;
using System.Windows;
using VideoOS.Platform.UI.Extensions;
using VideoOS.Platform.UI.Utils;

namespace VideoOS.Platform.UI.Controls.TabControls.Internal.Primary
{
    internal class ItemIconVisibilityExtension : BindingMarkupExtensionBase<ItemIconVisibilityExtension.State, Visibility>
    {
        #region InnerTypes

        /// <summary>
        /// The icon and its owning tab control, set in InitState and shared by the other overrides.
        /// </summary>
        internal class State : StateBase
        {
            public VideoOSIcon VideoOSIcon { get; set; }
            public VideoOSTabControlPrimaryBase VideoOsTabControl { get; set; }
        }

        #endregion InnerTypes

        #region Implementation of BindingMarkupExtensionBase<State, Visibility>

        protected internal override void InitState(State state)
        {
            // The target element must be a VideoOSIcon, or this cast throws.
            state.VideoOSIcon = (VideoOSIcon)state.TargetFrameworkElement;
            state.VideoOsTabControl = state.VideoOSIcon.FindAncestor<VideoOSTabControlPrimaryBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            // The icon's DataContext is watched first, as it chooses between the item and
            // user-object branches.
            AddPropertyListener(state, nameof(VideoOSIcon.DataContext), state.VideoOSIcon, true);

            // Assuming DataContext is a flat object. If this is not the case then this whole thing does not work.
            if (state.VideoOSIcon.DataContext is VideoOSTabControlPrimaryItem)
            {
                // DataContext is 'VideoOSTabControlPrimaryItem'
                AddPropertyListener(state, nameof(VideoOSTabControlPrimaryItem.IconSource), state.VideoOSIcon.DataContext, false);
            }
            else
            {
                if (state.VideoOSIcon.DataContext != null)
                {
                    // For a non-null user object, the configured property name is watched on the
                    // tab control, because the name says which property holds the icon source.
                    AddPropertyListener(state, nameof(VideoOSTabControlPrimaryBase.ItemIconSourcePropertyName), state.VideoOsTabControl, true);

                    // The user object's property is watched only when ItemIconSourcePropertyName
                    // is not blank.
                    if (!string.IsNullOrWhiteSpace(state.VideoOsTabControl.ItemIconSourcePropertyName))
                    {
                        AddPropertyListener(state, state.VideoOsTabControl.ItemIconSourcePropertyName, state.VideoOSIcon.DataContext, false);
                    }
                }
            }
        }

        /// <summary>
        /// Collapsed is the result whenever no icon source is found, so the icon takes no layout
        /// space.
        /// </summary>
        protected internal override Visibility GetDefaultValue()
        {
            return Visibility.Collapsed;
        }

        protected internal override Visibility ResolveValue(State state)
        {
            var value = GetDefaultValue();

            if (state.VideoOSIcon.DataContext != null)
            {
                // Only interested in non-null icon source's
                VideoOSIconSourceBase iconSource;

                // DataContext is 'VideoOSTabControlPrimaryItem' instance of standard object
                if (state.VideoOSIcon.DataContext is VideoOSTabControlPrimaryItem item)
                {
                    // The item's IconSource is used as is; a null value leaves the icon collapsed.
                    iconSource = item.IconSource;
                }
                else
                {
                    // Here the typed overload is used with an explicit null default, because the
                    // default value returned by GetDefaultValue is a Visibility and not an icon
                    // source.
                    iconSource = state.VideoOSIcon.DataContext
                        .ResolvePropertyValue<VideoOSIconSourceBase>(state.VideoOsTabControl.ItemIconSourcePropertyName, false, null,
                            BindingFlags.Public | BindingFlags.Instance);
                }

                // For example, a null DataContext, an item whose IconSource is null, or a user
                // object whose named property is null all return Collapsed; any non-null source
                // returns Visible.
                if (iconSource != null)
                {
                    value = Visibility.Visible;
                }
            }

            return value;
        }

        #endregion
    }
}
