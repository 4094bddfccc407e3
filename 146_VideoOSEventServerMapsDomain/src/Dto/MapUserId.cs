/*
 * Holds account details as a data contract: names, a SID, location, a deletion flag, description,
 * distinguished name, two membership string arrays and a Guid type. Each of these is an
 * auto-property; only ExtensionData, which keeps incoming members not defined here, has an
 * explicit field. The parameterless constructor sets nothing, so strings and arrays start null,
 * Deleted starts false and Type starts as Guid.Empty.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
    using System.Runtime.Serialization;
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MapUserId", Namespace="http://videoos.net/2/VideoOS.Central.Server")]
    public partial class MapUserId : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string Name {
            get;
            set;
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string SID {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string Location {
            get;
            set;
        }
        
        /// <summary>
        /// A plain flag with default false; nothing here clears the other members when it is set.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual bool Deleted {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string Description {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string DisplayName {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string DistinguishedName {
            get;
            set;
        }
        
        /// <summary>
        /// MemberOf and Members are separate string arrays, each null until set; this class does
        /// not keep them in step with one another.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string[] MemberOf {
            get;
            set;
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual string[] Members {
            get;
            set;
        }
        
        /// <summary>
        /// Members are written in alphabetical order by name, so this Guid Type comes last on the
        /// wire.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual System.Guid Type {
            get;
            set;
        }

        public virtual global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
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

        public MapUserId() {
        }
    }
}
