using System;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Maps.Domain.Status
{
	/// <summary>
	/// Class to hold status for an element of type Device
	/// </summary>
    public class StatusElementDevice : StatusElement
    {
        private IItemRepository _itemStatus;

		/// <summary>
		/// StatusElement constructor
		/// </summary>
		/// <param name="ID">ID for the element</param>
		/// <param name="ownerID">ID for the element owner (usually the map id)</param>
		/// <param name="type">The actual type. Refer to <see cref="VisualElementTypes"/> for types and type names</param>
		/// <param name="itemStatus">ItemStatus for looking up information on items</param>
		public StatusElementDevice(string ID, string ownerID, Guid type, IItemRepository itemStatus)
            : base(ID, ownerID, type, Guid.Empty)
        {
            _itemStatus = itemStatus;
        }

        /// <summary>
        /// StatusElement constructor
        /// </summary>
        /// <param name="visualElementStorage">The VisualElementStorage that contains the information</param>
        /// <param name="itemStatus">ItemStatus for looking up information on items</param>
        public StatusElementDevice(IVisualElementStorage visualElementStorage, IItemRepository itemStatus)
            : base(visualElementStorage)
        {
            _itemStatus = itemStatus;
        }

        #region Overrides from StatusElement
		/// <summary>
		/// Update state information for this instance
		/// </summary>
		/// <param name="rights">Rights the user has for this element</param>
        public override void UpdateState(System.Collections.Generic.HashSet<string> rights)
        {
            base.UpdateState(rights);

            // Set default values
            State = VisualElementStateTypes.Disabled;

            // The id is normalised so that the repository lookup matches the guid text form.
            string itemId = ConvertGuidString(Id);
            BaseItem foundItem = _itemStatus.GetItem(itemId);

            //If not known, return disabled
            if (foundItem == null || foundItem.Unknown)
            {
                return;
            }

            // Check if a suppress state have been defined, if so, return Ok and don't read actual state
            if (foundItem.HasSuppressStatusItem())
            {
                // Suppression reports Ok regardless of the real state.
                State = VisualElementStateTypes.Ok;
            }
            else
              if (foundItem.Enabled.HasValue)
            {
                // A missing Enabled value, or a missing Error state on an enabled device, leaves
                // the state at Disabled.
                if (foundItem.Enabled.Value && !foundItem.Unknown)
                {
                    // No suppress state have been configured. Set the actual state.

                    bool? errorState = foundItem.GetState("Error");
                    if (errorState.HasValue)
                    {
                        if (!errorState.Value)
                        {
                            State = VisualElementStateTypes.Ok;
                        }
                        else
                        {
                            State = VisualElementStateTypes.Error;
                        }
                    }

                }
            }

            // The alarm counts are only copied with read rights; otherwise they remain at the zero
            // from the base class.
            if (rights.Contains("AlarmReadRights"))
            {
                NewAlarms = foundItem.NewAlarms;
                InProgressAlarms = foundItem.InProgressAlarms;
            }
        }
        #endregion


    }
}
