/*
 * Data contract identifying an item by a string ID, a type GUID and a server GUID; ExtensionData
 * keeps unknown members through serialization round trips.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    [DataContract(Name = "TypeID", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class TypeID : System.Runtime.Serialization.IExtensibleDataObject
    {
        [DataMember]
        public virtual string ID { get; set; }

        [DataMember]
        public virtual Guid Type { get; set; }

        [DataMember]
        public virtual Guid ServerID { get; set; }
      
        // IExtensibleDataObject member
        public virtual ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves ID null and both GUIDs at their default.
        /// </summary>
        public  TypeID() : base() { }

        public TypeID(string ID, Guid type, Guid serverID)
        {
            this.ID = ID;
            this.Type = type;
            this.ServerID = serverID;
        }

        /// <summary>
        /// Copies the three fields into a new instance; the source must not be null.
        /// </summary>
        public TypeID(TypeID typeID)
        {
            ID = typeID.ID;
            Type = typeID.Type;
            ServerID = typeID.ServerID;
        }
    }
}
