/*
 * Supplies the collection of actions that a small horizontal action list shows for a primary tab
 * control item. InitState caches the target list and its nearest VideoOSTabControlPrimaryBase
 * ancestor. AddPropertyListeners and ResolveValue then both branch on the list's current
 * DataContext. A VideoOSTabControlPrimaryItem gives its Actions directly. Any other non-null
 * object is read by reflection through the property named in the tab control's
 * ItemActionsPropertyName.
 */
using System.Collections.Generic;
using System.Reflection;
using VideoOS.Platform.UI.Extensions;
using VideoOS.Platform.UI.Utils;

namespace VideoOS.Platform.UI.Controls.TabControls.Internal.Primary
{
    internal class ItemActionsExtension : BindingMarkupExtensionBase<ItemActionsExtension.State, ICollection<VideoOSActionBase>>
    {
        #region InnerTypes

        /// <summary>
        /// Per-target references that InitState fills and that AddPropertyListeners and
        /// ResolveValue read.
        /// </summary>
        internal class State : StateBase
        {
            public VideoOSActionListHorizontalSmall VideoOSActionListHorizontalSmall { get; set; }
            public VideoOSTabControlPrimaryBase VideoOsTabControlPrimary { get; set; }
        }

        #endregion InnerTypes

        #region Implementation of BindingMarkupExtensionBase<State, ICollection<VideoOSActionBase>>

        protected internal override void InitState(State state)
        {
            // The cast throws InvalidCastException for any other element type, so the extension
            // must be applied to a VideoOSActionListHorizontalSmall.
            state.VideoOSActionListHorizontalSmall = (VideoOSActionListHorizontalSmall)state.TargetFrameworkElement;
            // The owning tab control is needed only for user-defined data objects, which name
            // their actions property through ItemActionsPropertyName.
            state.VideoOsTabControlPrimary =
                state.VideoOSActionListHorizontalSmall.FindAncestor<VideoOSTabControlPrimaryBase>(true);
        }

        protected internal override void AddPropertyListeners(State state)
        {
            // DataContext is listened to first and in every case, because its current value
            // decides which of the branches below adds further listeners.
            AddPropertyListener(state, nameof(VideoOSActionListHorizontalSmall.DataContext),
                state.VideoOSActionListHorizontalSmall, true);

            // Assuming DataContext is a flat object. If this is not the case then this whole thing does not work.
            if (state.VideoOSActionListHorizontalSmall.DataContext is VideoOSTabControlPrimaryItem)
            {
                // DataContext is 'VideoOSTabControlPrimaryItem' 
                AddPropertyListener(state, nameof(VideoOSTabControlPrimaryItem.Actions),
                    state.VideoOSActionListHorizontalSmall.DataContext, false);
            }
            else
            {
                // A null DataContext adds no further listener, which matches ResolveValue
                // returning null in that case.
                if (state.VideoOSActionListHorizontalSmall.DataContext != null)
                {
                    // DataContext is user defined object
                    AddPropertyListener(state, nameof(VideoOSTabControlPrimaryBase.ItemActionsPropertyName),
                        state.VideoOsTabControlPrimary, true);

                    // The property name itself is always listened to; the data object is listened
                    // to only once a non-blank name says which property to watch.
                    if (!string.IsNullOrWhiteSpace(state.VideoOsTabControlPrimary.ItemActionsPropertyName))
                    {
                        AddPropertyListener(state, state.VideoOsTabControlPrimary.ItemActionsPropertyName,
                            state.VideoOSActionListHorizontalSmall.DataContext, false);
                    }
                }
            }
        }

        /// <summary>
        /// Null stands for no actions; ResolveValue starts from it and keeps it when DataContext is
        /// null.
        /// </summary>
        protected internal override ICollection<VideoOSActionBase> GetDefaultValue()
        {
            return null;
        }

        protected internal override ICollection<VideoOSActionBase> ResolveValue(State state)
        {
            var value = GetDefaultValue();

            if (state.VideoOSActionListHorizontalSmall.DataContext != null)
            {
                // DataContext is 'VideoOSTabControlPrimaryItem' instance of standard object
                
                if (state.VideoOSActionListHorizontalSmall.DataContext is VideoOSTabControlPrimaryItem item)
                {
                    value = item.Actions;
                }
                else
                {
                    // For example, a user object with a public instance property Commands and
                    // ItemActionsPropertyName set to "Commands" yields that property's collection,
                    // with the null default passed along.
                    value = state.VideoOSActionListHorizontalSmall.DataContext
                        .ResolvePropertyValue(state.VideoOsTabControlPrimary.ItemActionsPropertyName, false, value,
                            BindingFlags.Public | BindingFlags.Instance);
                }
            }

            return value;
        }

        #endregion
    }
}
