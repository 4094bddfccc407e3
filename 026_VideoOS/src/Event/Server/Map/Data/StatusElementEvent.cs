/*
 * Reports a map status for an event item: Disabled by default, Ok once the item is found in
 * ItemStatus and is not Unknown, with alarm counts copied only when the rights include
 * AlarmReadRights.
 */
using System;
using System.Collections.Generic;
using VideoOS.Event.Server.Items;

namespace VideoOS.Event.Server.Map.Data
{
    public class StatusElementEvent : StatusElement
    {
        private ItemStatus _itemStatus;

        /// <summary>
        /// Builds an element directly from its values with an empty server id, instead of loading
        /// it from storage.
        /// </summary>
        public StatusElementEvent(string id, string ownerId, Guid type, ItemStatus itemStatus) : base(id, ownerId, type, Guid.Empty)
        {
            _itemStatus = itemStatus;
        }

        public StatusElementEvent(IVisualElementStorage visualElementStorage, ItemStatus itemStatus) : base(visualElementStorage)
        {
            _itemStatus = itemStatus;
        }

        public override void UpdateState(HashSet<string> rights)
        {
            if (rights == null)
            {
                throw new ArgumentNullException("rights");
            }
            base.UpdateState(rights);

            // Disabled remains when the item is missing or Unknown, and the alarm counts are then
            // not touched here.
            State = VisualElementStateTypes.Disabled;

            // The lookup uses the converted form of Id, not Id itself.
            string id = StatusElement.ConvertGuidString(Id);

            BaseItem item = _itemStatus.Item(id);
            if (item != null)
            {
                if (!item.Unknown)
                {
                    State = VisualElementStateTypes.Ok;

                    if (rights.Contains("AlarmReadRights"))
                    {
                        NewAlarms = item.NewAlarms;
                        InProgressAlarms = item.InProgressAlarms;
                    }
                }
            }
        }
    }
}
