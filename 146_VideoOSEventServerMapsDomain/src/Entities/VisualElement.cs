/*
 * Data contract for a full visual element: its own, owner and relation TypeIDs, display XML text,
 * a name, its Bounds and a timestamp. The copy constructor deep-copies the ids and bounds. The
 * other constructor stores the given references as they are.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    [DataContract(Name = "VisualElement", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class VisualElement : System.Runtime.Serialization.IExtensibleDataObject
    {
        [DataMember]
        public virtual TypeID ID { get; set; }
        [DataMember]
        public virtual TypeID VisualOwnerID { get; set; }
        [DataMember]
        public virtual TypeID RelationID { get; set; }
        [DataMember]
        public virtual String DisplayXML { get; set; }
        [DataMember]
        public virtual String Name { get; set; }
        [DataMember]
        public virtual Bounds Bounds { get; set; }
        [DataMember]
        public virtual DateTime Timestamp { get; set; }

        // IExtensibleDataObject member
        public virtual ExtensionDataObject ExtensionData { get; set; }


        public VisualElement() : base() { }

        /// <summary>
        /// Timestamp is not a parameter and stays at DateTime.MinValue until it is set.
        /// </summary>
        public VisualElement(TypeID ID, TypeID visualOwnerID, TypeID relationID,
                             String displayXML, String name, Bounds bounds)
            : base()
        {
            this.ID = ID;
            this.VisualOwnerID = visualOwnerID;
            this.RelationID = relationID;
            this.DisplayXML = displayXML;
            this.Name = name;
            this.Bounds = bounds;
        }

        /// <summary>
        /// Each TypeID and the Bounds are copied into new objects, so edits to them on the copy do
        /// not reach the source; null ones stay null, and the strings are shared.
        /// </summary>
        public VisualElement(VisualElement visualElement)
        {
            this.ID = null;
            if (visualElement.ID != null)
                ID = new TypeID(visualElement.ID);
            this.VisualOwnerID = null;
            if (visualElement.VisualOwnerID != null)
                VisualOwnerID = new TypeID(visualElement.VisualOwnerID);
            this.RelationID = null;
            if (visualElement.RelationID != null)
                RelationID = new TypeID(visualElement.RelationID);
            this.DisplayXML = visualElement.DisplayXML;
            this.Name = visualElement.Name;
            this.Bounds = null;
            if (visualElement.Bounds != null)
                Bounds = new Bounds(visualElement.Bounds);
        }
    }
}
