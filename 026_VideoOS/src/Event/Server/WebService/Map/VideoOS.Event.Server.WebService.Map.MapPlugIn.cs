/*
 * Carries one map plug-in as a data contract: a Guid identifier, a Guid kind, a display name, raw
 * icon bytes and the array of MapPlugInType entries the plug-in offers. Every member except
 * ExtensionData is a DataMember, so all of them are serialized. ExtensionData holds any elements
 * the serializer received but this contract does not define, so they can be written back on a
 * round trip. The properties are virtual, so a subclass can override them.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;
    
    
    [DataContractAttribute(Name="MapPlugIn", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server.WebService.Map")]
    public class MapPlugIn : object, IExtensibleDataObject
    {
        
        private ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Raw image bytes; the array is stored and returned as the same reference it was given, so
        /// callers share it with this object.
        /// </summary>
        private byte[] IconField;
        
        private System.Guid IDField;
        
        private System.Guid KindField;
        
        private MapPlugInType[] MapPlugInTypesField;
        
        private string NameField;
        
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
        public virtual byte[] Icon
        {
            get
            {
                return this.IconField;
            }
            set
            {
                this.IconField = value;
            }
        }

        [DataMemberAttribute()]
        public virtual System.Guid ID
        {
            get
            {
                return this.IDField;
            }
            set
            {
                this.IDField = value;
            }
        }

        [DataMemberAttribute()]
        public virtual System.Guid Kind
        {
            get
            {
                return this.KindField;
            }
            set
            {
                this.KindField = value;
            }
        }

        [DataMemberAttribute()]
        public virtual MapPlugInType[] MapPlugInTypes
        {
            get
            {
                return this.MapPlugInTypesField;
            }
            set
            {
                this.MapPlugInTypesField = value;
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

        /// <summary>
        /// For code that fills the members one by one; the data contract serializer creates objects
        /// without calling constructors, so nothing set here affects deserialized instances.
        /// </summary>
        public MapPlugIn()
        {
        }

        /// <summary>
        /// Writes the fields directly rather than through the virtual properties, so a subclass
        /// override of a setter does not run during construction.
        /// </summary>
        public MapPlugIn(System.Guid id, string name, byte[] icon, System.Guid kind, MapPlugInType[] mapPlugInTypes)
        {
            this.IDField = id;
            this.NameField = name;
            this.IconField = icon;
            this.KindField = kind;
            this.MapPlugInTypesField = mapPlugInTypes;
        }
    }
}
