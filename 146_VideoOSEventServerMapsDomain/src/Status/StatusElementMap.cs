/*
 * Rolls a map's status up from its child elements. After the base update, the map's state is the
 * worst child state: Error outranks Warning (which Disabled children also produce), Warning
 * outranks Unknown, and Ok is the result only when no child is worse. Alarm counts are summed over
 * all children.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Maps.Domain.Status
{
    public class StatusElementMap : StatusElement
    {
        public StatusElementMap(string ID, string ownerID, Guid type)
            : base(ID, ownerID, type, Guid.Empty)
        {
        }

        public StatusElementMap(IVisualElementStorage visualElementStorage)
            : base(visualElementStorage)
        {
        }

        public override void UpdateState(HashSet<string> rights)
        {
            base.UpdateState(rights);

            // The state is reset to Ok before the scan, so a state from an earlier update cannot
            // persist once the children recover.
            State = VisualElementStateTypes.Ok;
            // Update State
            foreach (var r in Children)
            {
                if (r.State.Equals(VisualElementStateTypes.Error))
                {
                    State = VisualElementStateTypes.Error;
                    // Nothing outranks Error, so the scan stops here, but the alarm loop below
                    // still visits every child.
                    break;
                }
                // A Disabled child counts as a Warning on the map, not as a separate state.
                if (r.State.Equals(VisualElementStateTypes.Disabled) || r.State.Equals(VisualElementStateTypes.Warning))
                {
                    State = VisualElementStateTypes.Warning;
                    continue;
                }
                // Once Warning is set, later Unknown children are skipped. So children [Warning,
                // Unknown] give Warning, and [Unknown, Warning] also give Warning because the
                // Warning overwrites Unknown.
                if (State.Equals(VisualElementStateTypes.Warning))
                {
                    continue;
                }
                if (r.State.Equals(VisualElementStateTypes.Unknown))
                {
                    State = VisualElementStateTypes.Unknown;
                }
            }

            // Update Alarm
            foreach (var r in Children)
            {
                // The sums start from whatever values these counts hold after base.UpdateState,
                // because this method does not zero them first.
                NewAlarms = NewAlarms + r.NewAlarms;
                InProgressAlarms = InProgressAlarms + r.InProgressAlarms;
            }
        }
    }
}
