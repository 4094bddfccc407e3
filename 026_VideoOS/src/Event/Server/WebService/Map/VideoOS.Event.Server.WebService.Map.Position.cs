/*
 * Holds a placement as four doubles: latitude, longitude, altitude and angle, all serialized. No
 * units or ranges are checked, so any double, NaN included, is stored.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="Position", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class Position : object, IExtensibleDataObject
    {
        
        protected double _altitude;
        
        protected double _angle;
        
        protected ExtensionDataObject _extensionData;
        
        protected double _latitude;
        
        protected double _longitude;
        
        public virtual ExtensionDataObject ExtensionData
        {
            get
            {
                return this._extensionData;
            }
            set
            {
                this._extensionData = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual double Altitude
        {
            get
            {
                return this._altitude;
            }
            set
            {
                this._altitude = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual double Angle
        {
            get
            {
                return this._angle;
            }
            set
            {
                this._angle = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual double Latitude
        {
            get
            {
                return this._latitude;
            }
            set
            {
                this._latitude = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual double Longitude
        {
            get
            {
                return this._longitude;
            }
            set
            {
                this._longitude = value;
            }
        }

        /// <summary>
        /// Leaves all four values at 0.
        /// </summary>
        public Position()
        {
        }

        /// <summary>
        /// Copies the four values into a new instance, so later changes to either object do not
        /// affect the other. The argument must not be null, since its properties are read with no
        /// check. Values go through the virtual setters, so a subclass override runs for each one.
        /// ExtensionData is not copied.
        /// </summary>
        public Position(Position position)
        {
            this.Latitude = position.Latitude;
            this.Longitude = position.Longitude;
            this.Altitude = position.Altitude;
            this.Angle = position.Angle;
        }
    }
}
