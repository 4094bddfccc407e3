/*
 * Gives a map plug-in element its state from the plug-in manager's operational state for its Type
 * and Id. When the shared ItemStatus instance marks the item as suppressed, the state is Ok
 * instead. Alarm counts are copied from that ItemStatus record, and status details are asked of
 * the manager.
 */
using System;
using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.DRARIVEL.PlugIn;
using VideoOS.EventServer.DRARIVEL.Plugin.Data;


using MapPluginOperationalState = VideoOS.EventServer.Maps.Domain.Drarivel.MapPluginOperationalState;
namespace VideoOS.Event.Server.Map.Data
{
    public class StatusElementMapPlugIn : StatusElement
    {
        /// <summary>
        /// Supplied by both constructors; answers both the state and the detail queries.
        /// </summary>
        private IMapPlugInManager _mapPlugInManager;

        public StatusElementMapPlugIn(string ID, string ownerID, Guid type, IMapPlugInManager mapPlugInManager) : 
            base(ID, ownerID, type, Guid.Empty)
        {
            _mapPlugInManager = mapPlugInManager;
        }


        public StatusElementMapPlugIn(IVisualElementStorage visualElementStorage, IMapPlugInManager mapPlugInManager) : 
            base(visualElementStorage)
        {
            _mapPlugInManager = mapPlugInManager;
        }

        public override void UpdateState(System.Collections.Generic.HashSet<string> rights)
        {
            base.UpdateState(rights);

            // Unlike the device element, the raw Id is used for the lookup, with no conversion.
            var item = ItemStatus.getInstance().Item(Id);
            if (item != null && item.HasSuppressStatusItem())
            {
                State = VisualElementStateTypes.Ok;
            }
            else
            {
                // Queried only when the item is absent or not suppressed.
                var operationalState = _mapPlugInManager.GetItemOperationalState(Type, Id);
                switch (operationalState)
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
                    // Any operational state other than Disabled, Error or Warning shows as Ok.
                    default:
                        State = VisualElementStateTypes.Ok;
                        break;
                }
            }

            // Without a matching ItemStatus record, the counts stay as base.UpdateState left them.
            if (item != null && rights.Contains("AlarmReadRights"))
            {
                NewAlarms = item.NewAlarms;
                InProgressAlarms = item.InProgressAlarms;
            }
        }

        public override string GetStatusDetails(string language)
        {
            // The manager produces the details for the given language; this element adds nothing.
            return _mapPlugInManager.GetItemStatusDetails(Type, Id, language);
        }

    }
}
