/*
 * Data contract for a point with latitude, longitude, altitude and angle as doubles; ExtensionData
 * keeps unknown members through serialization round trips.
 */
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    [DataContract(Name = "Position", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class Position : System.Runtime.Serialization.IExtensibleDataObject
    {
        // IExtensibleDataObject member
        private ExtensionDataObject _extensionData;

        [DataMember]
        public virtual double Latitude { get; set; }
        [DataMember]
        public virtual double Longitude { get; set; }
        [DataMember]
        public virtual double Altitude { get; set; }
        [DataMember]
        public virtual double Angle { get; set; }

        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        public Position() : base() { }

        /// <summary>
        /// Copies the four numeric values into a new, independent instance; the source must not be
        /// null.
        /// </summary>
        public Position(Position position)
        {
            Latitude = position.Latitude;
            Longitude = position.Longitude;
            Altitude = position.Altitude;
            Angle = position.Angle;
        }
    }
}
