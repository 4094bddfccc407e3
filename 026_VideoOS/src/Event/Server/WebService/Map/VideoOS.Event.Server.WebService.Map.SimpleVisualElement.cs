/*
 * Holds a lighter visual element record: identity, owner and relation as TypeID objects, plus a
 * name and a timestamp, all serialized. It has no bounds or display XML, which VisualElement
 * carries. The three TypeID members are references, so objects built from the same TypeID
 * instances share them.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="SimpleVisualElement", Namespace="http://videoos.net/2/CentralServerMapCommand")]
    public class SimpleVisualElement : object, IExtensibleDataObject
    {
        
        private TypeID IdField;
        
        private string NameField;
        
        private TypeID RelationIdField;
        
        /// <summary>
        /// Serialized, but the four-argument constructor does not set it, so it stays
        /// default(DateTime) unless assigned through the property.
        /// </summary>
        private System.DateTime TimestampField;
        
        private TypeID VisualOwnerIdField;
        
        private ExtensionDataObject extensionDataField;
        
        public virtual ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual TypeID Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual TypeID RelationId
        {
            get
            {
                return this.RelationIdField;
            }
            set
            {
                this.RelationIdField = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual System.DateTime Timestamp
        {
            get
            {
                return this.TimestampField;
            }
            set
            {
                this.TimestampField = value;
            }
        }
        
        [DataMemberAttribute()]
        public virtual TypeID VisualOwnerId
        {
            get
            {
                return this.VisualOwnerIdField;
            }
            set
            {
                this.VisualOwnerIdField = value;
            }
        }

        /// <summary>
        /// For code that fills the members one by one; all TypeID members and the name start null.
        /// </summary>
        public SimpleVisualElement()
        {
        }

        /// <summary>
        /// Stores the TypeID references as given rather than copying them, so changing a passed
        /// TypeID later also changes what this element holds. The fields are written directly,
        /// bypassing any overriding setter. In the parameter order, visualOwnerId comes before
        /// relationId.
        /// </summary>
        public SimpleVisualElement(TypeID id, TypeID visualOwnerId, TypeID relationId, string name)
        {
            this.IdField = id;
            this.VisualOwnerIdField = visualOwnerId;
            this.RelationIdField = relationId;
            this.NameField = name;
        }
    }
}
