using System;
using VideoOS.EventServer.Maps.Domain.Entities;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.Maps.Domain.Status
{
	/// <summary>
	/// Class to hold status for an element of type Hotzone
	/// </summary>
    public class StatusElementHotzone : StatusElement
    {
		/// <summary>
		/// StatusElement constructor
		/// </summary>
		/// <param name="ID">ID for the element</param>
		/// <param name="ownerID">ID for the element owner (usually the map id)</param>
		/// <param name="type">The actual type. Refer to <see cref="VisualElementTypes"/> for types and type names</param>
		public StatusElementHotzone(string ID, string ownerID, Guid type)
            : base(ID, ownerID, type, Guid.Empty)
        {
        }

        /// <summary>
        /// StatusElement constructor
        /// </summary>
        /// <param name="visualElementStorage">The VisualElementStorage that contains the information</param>
        public StatusElementHotzone(IVisualElementStorage visualElementStorage)
            : base(visualElementStorage)
        {
        }

        #region Overrides from StatusElement
		/// <summary>
		/// Update status information
		/// </summary>
		/// <param name="rights">List of what the user has rights for</param>
		public override void UpdateState(System.Collections.Generic.HashSet<string> rights)
        {
            // Children are updated by the base class first, so their State can be read below
            // without throwing.
            base.UpdateState(rights);

            State = VisualElementStateTypes.Ok;

            //Apply rule:
            //All children are OK => Hot zone status is OK
            //At least one child is disabled or in warning => Hot zone status is Warning
            //At least one child is in error => Hot zone status is Error

            foreach (var child in Children)
            {
                // Error ends the scan at once. Warning wins over Unknown, and Unknown only
                // replaces Ok. With no children the zone stays Ok.
                if (child.State.Equals(VisualElementStateTypes.Error))
                {
                    State = VisualElementStateTypes.Error;
                    break;
                }
                else
                {
                    if (child.State.Equals(VisualElementStateTypes.Disabled) || (child.State.Equals(VisualElementStateTypes.Warning)))
                        State = VisualElementStateTypes.Warning;
                    else
                    {
                        if (!State.Equals(VisualElementStateTypes.Warning))
                        {
                            if (child.State.Equals(VisualElementStateTypes.Unknown))
                                State = VisualElementStateTypes.Unknown;
                        }
                    }
                }
                
            }

            // The alarms of all children are summed on top of the zeros set by the base class.
            // Unlike the state scan, this loop is not cut short by an Error.
            if (rights.Contains("AlarmReadRights"))
            {
                foreach (var child in Children)
                {
                    NewAlarms += child.NewAlarms;
                    InProgressAlarms += child.InProgressAlarms;
                }
            }
        }
        #endregion
    }
}
