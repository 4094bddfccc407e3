/*
 * Wraps an array of SuppressStatusItem values as a data contract that MapObjectState carries as
 * its SuppressStatus member, in the same shape as DisableObjectState. Items is the only serialized
 * member, and ExtensionData keeps unrecognised incoming members.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
	using VideoOS.EventServer.Common.Domain.Items;
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SuppressStatusObjectState", Namespace="http://videoos.net/2/MapServerMapCommand")]
    public partial class SuppressStatusObjectState : object, global::System.Runtime.Serialization.IExtensibleDataObject {

        private SuppressStatusItem[] _items;
        
        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual SuppressStatusItem[] Items {
            get {
                return this._items;
            }
            set {
                this._items = value;
            }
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
        
        public SuppressStatusObjectState() {}

        /// <summary>
        /// Stores the array reference as is; null is accepted.
        /// </summary>
        public SuppressStatusObjectState(SuppressStatusItem[] items)
        {
            Items = items;
        }

        /// <summary>
        /// The source's Items array is shared, not copied, so element edits through either instance
        /// show in both; a null argument throws NullReferenceException.
        /// </summary>
        public SuppressStatusObjectState(SuppressStatusObjectState disableObjectState)
        {
            Items = disableObjectState.Items;
        }
    }
}
