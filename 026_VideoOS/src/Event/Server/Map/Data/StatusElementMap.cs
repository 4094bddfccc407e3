/*
 * Computes a map's state from the current states of its child status elements, with the hotzone's
 * precedence: Error over Warning over Unknown over Ok. It also sums the children's alarm counts.
 * Unlike the hotzone, the sums are taken whatever rights the caller holds.
 */
using System;


namespace VideoOS.Event.Server.Map.Data
{
    public class StatusElementMap : StatusElement
    {


        public StatusElementMap(string ID, string ownerID, Guid type) : base(ID, ownerID, type, Guid.Empty)
        {
        }

        public StatusElementMap(IVisualElementStorage visualElementStorage) : base(visualElementStorage)
        {
        }

        public override void UpdateState(System.Collections.Generic.HashSet<string> rights)
        {
            base.UpdateState(rights);
            State = VisualElementStateTypes.Ok; // default to Ok, we want this to reflect reality now
            foreach (IStatusElement child in _children.Values)
            {
                if (child.State.Equals(VisualElementStateTypes.Error))
                {
                    State = VisualElementStateTypes.Error;
                    // The first Error child decides the result, so later children are not
                    // examined.
                    break;
                }
                else
                {
                    if (child.State.Equals(VisualElementStateTypes.Disabled) || child.State.Equals(VisualElementStateTypes.Warning))
                    {
                        State = VisualElementStateTypes.Warning;
                    }
                    else if (!State.Equals(VisualElementStateTypes.Warning))
                    {
                        if (child.State.Equals(VisualElementStateTypes.Unknown))
                        {
                            State = VisualElementStateTypes.Unknown;
                        }
                    }
                }
            }




            // Sums are added onto the counts left by base.UpdateState, and the rights set is not
            // checked here.
            foreach (IStatusElement child in _children.Values)
            {
                NewAlarms += child.NewAlarms;
                InProgressAlarms += child.InProgressAlarms;
            }
        }
    }
}
