/*
 * Describes one visual element with the three TypeID references of SimpleVisualElement plus a
 * Bounds object and a display XML string, all serialized. One constructor builds an element from
 * separate values and keeps the passed references. A copy constructor gives the copy new TypeID
 * and Bounds objects, so it can be changed without affecting the source. VisualElementChange wraps
 * one of these with a deleted flag and relies on that copy constructor.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="VisualElement", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class VisualElement : object, IExtensibleDataObject
    {
        
        protected Bounds _bounds;
        
        /// <summary>
        /// Kept as an opaque string; nothing here parses or validates it.
        /// </summary>
        protected string _displayXML;
        
        protected TypeID _ID;
        
        protected string _name;
        
        protected TypeID _relationID;
        
        protected System.DateTime _timestamp;
        
        protected TypeID _visualOwnerID;
        
        protected ExtensionDataObject _extensionData;
        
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
        public virtual Bounds Bounds
        {
            get
            {
                return this._bounds;
            }
            set
            {
                this._bounds = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual string DisplayXML
        {
            get
            {
                return this._displayXML;
            }
            set
            {
                this._displayXML = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual TypeID ID
        {
            get
            {
                return this._ID;
            }
            set
            {
                this._ID = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual TypeID RelationID
        {
            get
            {
                return this._relationID;
            }
            set
            {
                this._relationID = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual System.DateTime Timestamp
        {
            get
            {
                return this._timestamp;
            }
            set
            {
                this._timestamp = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual TypeID VisualOwnerID
        {
            get
            {
                return this._visualOwnerID;
            }
            set
            {
                this._visualOwnerID = value;
            }
        }

        public VisualElement()
        {
        }

        /// <summary>
        /// Sets through the virtual properties and keeps the given references, so the TypeID and
        /// Bounds objects are shared with the caller. Timestamp is not a parameter and stays
        /// default(DateTime).
        /// </summary>
        public VisualElement(TypeID ID, TypeID visualOwnerID, TypeID relationID, string displayXML, string name, Bounds bounds)
        {
            this.ID = ID;
            this.VisualOwnerID = visualOwnerID;
            this.RelationID = relationID;
            this.DisplayXML = displayXML;
            this.Name = name;
            this.Bounds = bounds;
        }

        public VisualElement(VisualElement visualElement)
        {
            // Each reference member is first set to null and replaced only when the source has
            // one, so a null member in the source stays null in the copy instead of throwing. The
            // source itself must not be null.
            this.ID = null;
            if (visualElement.ID != null)
            {
                this.ID = new TypeID(visualElement.ID);
            }
            this.VisualOwnerID = null;
            if (visualElement.VisualOwnerID != null)
            {
                this.VisualOwnerID = new TypeID(visualElement.VisualOwnerID);
            }
            this.RelationID = null;
            if (visualElement.RelationID != null)
            {
                this.RelationID = new TypeID(visualElement.RelationID);
            }
            // Strings are taken as the same references; strings cannot be mutated, so the copy
            // still stays independent of the source.
            this.DisplayXML = visualElement.DisplayXML;
            this.Name = visualElement.Name;
            // When present, Bounds is duplicated through the Bounds constructor that takes a
            // Bounds. Timestamp is not copied and stays default(DateTime).
            this.Bounds = null;
            if (visualElement.Bounds != null)
            {
                this.Bounds = new Bounds(visualElement.Bounds);
            }
        }
    }
}
