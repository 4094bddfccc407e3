/*
 * Computes status for a map plug-in item. The state normally comes from the plug-in provider's
 * operational state for the item's Type and Id. When the item repository marks the item with a
 * suppress-status flag, the state is forced to Ok instead. Alarm counts are copied from the
 * repository item only when the caller's rights include "AlarmReadRights". Status detail text is
 * fetched from the provider in the requested language.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Maps.Domain.Status
{
    public class StatusElementMapPlugIn : StatusElement
    {
        private readonly IMapPlugInProvider _mapPlugInProvider;
        private readonly IItemRepository _itemStatus;

        public StatusElementMapPlugIn(string ID, string ownerID, Guid type, IMapPlugInProvider mapPlugInProvider, IItemRepository itemStatus)
            : base(ID, ownerID, type, Guid.Empty)
        {
            // Both dependencies are checked here so that a null one fails at construction with
            // ArgumentNullException, not later inside UpdateState or GetStatusDetails.
            _mapPlugInProvider = mapPlugInProvider ?? throw new ArgumentNullException(nameof(mapPlugInProvider));
            _itemStatus = itemStatus ?? throw new ArgumentNullException(nameof(itemStatus));
        }

        public StatusElementMapPlugIn(IVisualElementStorage visualElementStorage, IMapPlugInProvider mapPlugInProvider, IItemRepository itemStatus)
            : base(visualElementStorage)
        {
            _mapPlugInProvider = mapPlugInProvider ?? throw new ArgumentNullException(nameof(mapPlugInProvider));
            _itemStatus = itemStatus ?? throw new ArgumentNullException(nameof(itemStatus));
        }

        public override void UpdateState(HashSet<string> rights)
        {
            base.UpdateState(rights);
            // s is null when the repository has no item for this Id. In that case the suppression
            // check and the alarm copy below are both skipped, and the state comes only from the
            // provider.
            var s = _itemStatus.GetItem(Id);
            if (s != null && s.HasSuppressStatusItem())
            {
                State = VisualElementStateTypes.Ok;
            }
            else
            {
                // Any operational state not listed here, including an unrecognised value, falls to
                // the default and shows as Ok.
                switch (_mapPlugInProvider.GetItemOperationalState(Type, Id))
                {
                    case MapPluginOperationalState.Disabled:
                        State = VisualElementStateTypes.Disabled;
                        break;
                    case MapPluginOperationalState.Error:
                        State = VisualElementStateTypes.Error;
                        break;
                    case MapPluginOperationalState.Warning:
                        State = VisualElementStateTypes.Warning;
                        break;
                    default:
                        State = VisualElementStateTypes.Ok;
                        break;
                }
            }

            // Without the item or without the right, the alarm counts keep whatever
            // base.UpdateState left them with.
            if (s != null && rights.Contains("AlarmReadRights"))
            {
                NewAlarms = s.NewAlarms;
                InProgressAlarms = s.InProgressAlarms;
            }
        }

        /// <summary>
        /// The language string is passed through unchanged, so localisation is the provider's job.
        /// </summary>
        public override string GetStatusDetails(string language)
        {
            return _mapPlugInProvider.GetItemStatusDetails(Type, Id, language);
        }
    }
}
