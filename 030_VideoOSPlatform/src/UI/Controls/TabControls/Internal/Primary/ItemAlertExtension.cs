/*
 * Supplies the alert that a badge inside a primary tab control item displays, following the same
 * steps as the other item extensions. InitState caches the badge and its nearest
 * VideoOSTabControlPrimaryBase ancestor. The listeners and the resolved value then depend on the
 * badge's DataContext. A VideoOSTabControlPrimaryItem gives its Alert property, and any other
 * non-null object is read through the property named by ItemAlertPropertyName.
 */
using System.Reflection;
using VideoOS.Platform.UI.Extensions;
using VideoOS.Platform.UI.Utils;

namespace VideoOS.Platform.UI.Controls.TabControls.Internal.Primary
{
    internal class ItemAlertExtension : BindingMarkupExtensionBase<ItemAlertExtension.State, VideoOSAlert>
    {
        #region InnerTypes

        /// <summary>
        /// Holds the badge and its owning tab control, set once in InitState and used by the later
        /// overrides.
        /// </summary>
        internal class State : StateBase
        {
            public VideoOSBadgeBase VideoOSBadge { get; set; }
            public VideoOSTabControlPrimaryBase VideoOsTabControlPrimary { get; set; }
        }

        #endregion InnerTypes

        #region Implementation of BindingMarkupExtensionBase<State, VideoOSAlert>

        protected internal override void InitState(State state)
        {
            // The target must be a VideoOSBadgeBase; any other element makes this cast throw.
            state.VideoOSBadge = (VideoOSBadgeBase)state.TargetFrameworkElement;
            // The tab control ancestor is where ItemAlertPropertyName is read for user-defined
            // data objects.
            state.VideoOsTabControlPrimary = state.VideoOSBadge.FindAncestor<VideoOSTabControlPrimaryBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            // Listening to the badge's DataContext comes first, as its value selects the branch
            // below.
            AddPropertyListener(state, nameof(VideoOSBadgeBase.DataContext), state.VideoOSBadge, true);

            // Assuming DataContext is a flat object. If this is not the case then this whole thing does not work.
            if (state.VideoOSBadge.DataContext is VideoOSTabControlPrimaryItem)
            {
                // DataContext is 'VideoOSTabControlPrimaryItem'
                AddPropertyListener(state, nameof(VideoOSTabControlPrimaryItem.Alert),
                    state.VideoOSBadge.DataContext, false);
            }
            else
            {
                // With a null DataContext nothing else is watched, and ResolveValue gives null.
                if (state.VideoOSBadge.DataContext != null)
                {
                    // DataContext is user defined object
                    AddPropertyListener(state, nameof(VideoOSTabControlPrimaryBase.ItemAlertPropertyName),
                        state.VideoOsTabControlPrimary, true);

                    // A blank ItemAlertPropertyName leaves only the name itself watched; a real
                    // name also watches that property on the data object.
                    if (!string.IsNullOrWhiteSpace(state.VideoOsTabControlPrimary.ItemAlertPropertyName))
                    {
                        AddPropertyListener(state, state.VideoOsTabControlPrimary.ItemAlertPropertyName,
                            state.VideoOSBadge.DataContext, false);
                    }
                }
            }
        }

        /// <summary>
        /// Null means the badge has no alert; it is kept when DataContext is null.
        /// </summary>
        protected internal override VideoOSAlert GetDefaultValue()
        {
            return null;
        }

        protected internal override VideoOSAlert ResolveValue(State state)
        {
            var value = GetDefaultValue();

            if (state.VideoOSBadge.DataContext != null)
            {
                // DataContext is 'VideoOSTabControlPrimaryItem' instance of standard object
                
                if (state.VideoOSBadge.DataContext is VideoOSTabControlPrimaryItem item)
                {
                    value = item.Alert;
                }
                else
                {
                    // Looks up the public instance property named by ItemAlertPropertyName on the
                    // user object, passing the null default to ResolvePropertyValue.
                    value = state.VideoOSBadge.DataContext
                        .ResolvePropertyValue(state.VideoOsTabControlPrimary.ItemAlertPropertyName, false, value,
                            BindingFlags.Public | BindingFlags.Instance);
                }
            }

            return value;
        }

        #endregion
    }
}
