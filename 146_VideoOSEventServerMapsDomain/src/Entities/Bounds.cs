/*
 * Data contract for an area given by an upper-left-or-center position and a lower-right position,
 * plus an IsRealGPS flag; ExtensionData keeps unknown members through serialization round trips.
 */
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    [DataContract(Name = "Bounds", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class Bounds : System.Runtime.Serialization.IExtensibleDataObject
    {
        [DataMember]
        public virtual Position UpperLeftOrCenterPosition { get; set; }
        [DataMember]
        public virtual Position LowerRightPosition { get; set; }
        [DataMember]
        public virtual bool IsRealGPS { get; set; }

        // IExtensibleDataObject member
        public virtual ExtensionDataObject ExtensionData { get; set; }

        public Bounds() : base() { }

        /// <summary>
        /// Deep-copies both positions, so edits to the copy's positions do not reach the source; a
        /// null position stays null.
        /// </summary>
        public Bounds(Bounds bounds)
        {
            if (bounds.UpperLeftOrCenterPosition != null)
                this.UpperLeftOrCenterPosition = new Position(bounds.UpperLeftOrCenterPosition);
            if (bounds.LowerRightPosition != null)
                this.LowerRightPosition = new Position(bounds.LowerRightPosition);
            this.IsRealGPS = bounds.IsRealGPS;
        }
    }
}
