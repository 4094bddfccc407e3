using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Map
{
    /// <summary>
    /// The contract name and namespace fix the wire format; changing either breaks clients that use
    /// the existing schema.
    /// </summary>
    [DataContract(Name = "Bounds", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class Bounds : System.Runtime.Serialization.IExtensibleDataObject
    {
        public Bounds()
        {
        }

        /// <summary>
        /// Copy constructor. Each position is copied into a new Position, and a null position stays
        /// null. A null argument throws NullReferenceException. ExtensionData is not copied.
        /// </summary>
        public Bounds(Bounds bounds)
        {
            if (bounds.UpperLeftOrCenterPosition != null)
                UpperLeftOrCenterPosition = new Position(bounds.UpperLeftOrCenterPosition);
            if (bounds.LowerRightPosition != null)
                LowerRightPosition = new Position(bounds.LowerRightPosition);
            // Copied by value, so the copy carries the same GPS or corner meaning as the source.
            IsRealGPS = bounds.IsRealGPS;
        }

        #region IBounds Members

        /// <summary>
        /// Position of the upper left corner, or the center of the VisualElement.
        /// </summary>
        /// <value>The upper left or center position.</value>
        [DataMember]
        public virtual Position UpperLeftOrCenterPosition
        {
            get { return _upperLeftOrCenterPosition; }
            set { _upperLeftOrCenterPosition = value; }
        }

        /// <summary>
        /// Position of the lower right corner, or the center of the VisualElement.
        /// </summary>
        /// <value>The lower right or center position.</value>
        [DataMember]
        public virtual Position LowerRightPosition
        {
            get { return _lowerRightPosition; }
            set { _lowerRightPosition = value; }
        }


        /// <summary>
        /// Is the position real GPS.
        /// </summary>
        /// <value>True if the position are real GPS. False if VisualElement are placed with four corners.</value>
        [DataMember]
        public virtual bool IsRealGPS
        {
            // True means the positions are real GPS; false means the element is placed by its
            // corners.
            get { 
            return _isRealGPS; }
            set { _isRealGPS = value; }
        }

        #endregion

        #region Private fields
        protected Position _upperLeftOrCenterPosition;
        protected Position _lowerRightPosition;
        protected bool _isRealGPS;
        #endregion


        #region IExtensibleDataObject Members

        /// <summary>
        /// Holds members that were received but are not known to this contract, so they survive a
        /// read-and-write round trip through the serializer.
        /// </summary>
        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return _extensionData;
            }
            set
            {
                _extensionData = value;
            }
        }

        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;
        #endregion
    }
}
