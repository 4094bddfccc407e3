using System;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Maps.Domain.Status
{
	/// <summary>
	/// Class to hold status for an element of type Event
	/// </summary>
    public class StatusElementEvent : StatusElement
    {
        private IItemRepository _itemStatus;

		/// <summary>
		/// Element constructor
		/// </summary>
		/// <param name="id">ID for the element</param>
		/// <param name="ownerId">ID for the element owner (usually the map id)</param>
		/// <param name="type">The actual type. Refer to <see cref="VisualElementTypes"/> for types and type names</param>
		/// <param name="itemStatus">ItemStatus for looking up information on items</param>
		public StatusElementEvent(string id, string ownerId, Guid type, IItemRepository itemStatus)
            : base(id, ownerId, type, Guid.Empty)
        {
            _itemStatus = itemStatus;
        }

        /// <summary>
        /// StatusElement constructor
        /// </summary>
        /// <param name="visualElementStorage">The VisualElementStorage that contains the information</param>
        /// <param name="itemStatus">ItemStatus for looking up information on items</param>
        public StatusElementEvent(IVisualElementStorage visualElementStorage, IItemRepository itemStatus)
            : base(visualElementStorage)
        {
            _itemStatus = itemStatus;
        }

        #region Overrides from StatusElement

		/// <summary>
		/// Update status information
		/// </summary>
		/// <param name="rights">List of what the user has rights for</param>
		public override void UpdateState(System.Collections.Generic.HashSet<string> rights)
        {
            if (rights == null)
                throw new ArgumentNullException("rights");

            // The base update runs first, resetting the alarm counts to zero before the lookup.
            base.UpdateState(rights);

            // Set default values
            State = VisualElementStateTypes.Disabled;

            // The id is normalised so that the repository lookup matches the guid text form.
            string itemId = ConvertGuidString(Id);
            BaseItem foundItem = _itemStatus.GetItem(itemId);

            //If not known, return disabled
            if (foundItem == null || foundItem.Unknown)
            {
                // An unknown or missing event is shown as Disabled with zero alarms.
                return;
            }

			//Just show ok - No need to read actual state

            State = VisualElementStateTypes.Ok;

            // Any known event is Ok; alarms are copied only with read rights.
            if (rights.Contains("AlarmReadRights"))
            {
                NewAlarms = foundItem.NewAlarms;
                InProgressAlarms = foundItem.InProgressAlarms;
            }
        }
        #endregion
    }
}
