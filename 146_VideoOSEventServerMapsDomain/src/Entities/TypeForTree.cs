/*
 * Data contract for one tree entry: its TypeID, its visual owner's TypeID, a name and an IsCyclic
 * flag, with a copy constructor for independent copies.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    [DataContract(Name = "TypeForTree", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class TypeForTree : System.Runtime.Serialization.IExtensibleDataObject
    {
        [DataMember]
        public virtual TypeID VisualOwnerID { get; set; }
        [DataMember]
        public virtual TypeID ID { get; set; }
        [DataMember]
        public virtual String Name { get; set; }
        [DataMember]
        public virtual Boolean IsCyclic { get; set; }

        // IExtensibleDataObject member
        public virtual ExtensionDataObject ExtensionData { get; set; }

        public TypeForTree() : base() { }

        /// <summary>
        /// Stores the TypeID references without copying, so the entry shares them with the caller.
        /// </summary>
        public TypeForTree(TypeID ID, TypeID visualOwnerID, String name, Boolean isCyclic)
            : base()
        {
            this.ID = ID;
            this.VisualOwnerID = visualOwnerID;
            this.Name = name;
            this.IsCyclic = isCyclic;
        }

        /// <summary>
        /// Deep-copies both TypeIDs, so edits to the copy's ids do not reach the source; a null id
        /// stays null, and the name and flag are copied as values.
        /// </summary>
        public TypeForTree(TypeForTree typeForTree)
        {
            if (typeForTree.ID != null)
                ID = new TypeID(typeForTree.ID);
            if (typeForTree.VisualOwnerID != null)
                VisualOwnerID = new TypeID(typeForTree.VisualOwnerID);
            Name = typeForTree.Name;
            IsCyclic = typeForTree.IsCyclic;
        }
    }
}
