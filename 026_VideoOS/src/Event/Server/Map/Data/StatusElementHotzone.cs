/*
 * Computes a hotzone's state by folding the current states of its child status elements. When the
 * caller holds "AlarmReadRights" it also sums their alarm counts. Child states are read as they
 * stand, so the result follows whatever the children were last updated to.
 */
using System;


namespace VideoOS.Event.Server.Map.Data
{
    public class StatusElementHotzone : StatusElement
    {

        public StatusElementHotzone(string ID, string ownerID, Guid type) : 
            base(ID, ownerID, type, Guid.Empty)
        {
        }


        public StatusElementHotzone(IVisualElementStorage visualElementStorage) :
            base(visualElementStorage)
        {
        }

        public override void UpdateState(System.Collections.Generic.HashSet<string> rights)
        {
            base.UpdateState(rights);
            // Precedence is Error over Warning over Unknown over Ok, so with no children the
            // result stays Ok.
            State = VisualElementStateTypes.Ok; // default to Ok, we now want this to reflect reality
            foreach (IStatusElement child in _children.Values)
            {
                if (child.State.Equals(VisualElementStateTypes.Error))
                {
                    State = VisualElementStateTypes.Error;
                    // Nothing outranks Error, so the loop stops at the first one.
                    break;
                }
                else
                {
                    if (child.State.Equals(VisualElementStateTypes.Disabled) ||
                        child.State.Equals(VisualElementStateTypes.Warning))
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



            if (rights.Contains("AlarmReadRights"))
            {
                foreach (IStatusElement child in _children.Values)
                {
                    // Counts are added onto the values left by base.UpdateState.
                    NewAlarms += child.NewAlarms;
                    InProgressAlarms += child.InProgressAlarms;
                }
            }
        }
    }
}
