/*
 * Derives a device element's state and alarm counts from the device record that an ItemStatus
 * holds for it. UpdateState first runs the base update and then starts from Disabled. It raises
 * the state only when the record is found and known, and is either suppressed or enabled with an
 * "Error" state.
 */
using System;
using VideoOS.Event.Server.Items;


namespace VideoOS.Event.Server.Map.Data
{
    public class StatusElementDevice : StatusElement
    {
        /// <summary>
        /// Source of device records. Supplied by either constructor and read on each UpdateState.
        /// </summary>
        private ItemStatus _itemStatus;

        public StatusElementDevice(string ID, string ownerID, Guid type, ItemStatus itemStatus) : 
            base(ID, ownerID, type, Guid.Empty)
        {
            _itemStatus = itemStatus;
        }


        public StatusElementDevice(IVisualElementStorage visualElementStorage, ItemStatus itemStatus) : 
            base(visualElementStorage)
        {
            _itemStatus = itemStatus;
        }

        public override void UpdateState(System.Collections.Generic.HashSet<string> rights)
        {
            base.UpdateState(rights);

            // Disabled is the fallback: a missing or unknown record, a device that is not enabled,
            // an Enabled with no value, or no "Error" state all leave it here.
            State = VisualElementStateTypes.Disabled;

            string ID = ConvertGuidString(Id);

            var device = _itemStatus.Item(ID);
            if (device != null)
            {
                if (!device.Unknown)
                {
                    // A suppressed device shows Ok whatever its enabled or error state.
                    if (device.HasSuppressStatusItem())
                    {
                        State = VisualElementStateTypes.Ok;
                    }
                    else
                    {

                        if (device.Enabled.HasValue)
                        {
                            if (device.Enabled.Value)
                            {
                                if (!device.Unknown)
                                {
                                    // Example: an enabled device with Error false shows Ok; with
                                    // Error true it shows Error.
                                    bool? error = device.GetState("Error");
                                    if (error.HasValue)
                                    {
                                        if (!error.Value)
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
                        }
                    }


                    // Counts are assigned, not added, and only for a found, known device,
                    // suppressed ones included.
                    if (rights.Contains("AlarmReadRights"))
                    {
                        NewAlarms = device.NewAlarms;
                        InProgressAlarms = device.InProgressAlarms;
                    }
                }
            }
        }


    }
}
