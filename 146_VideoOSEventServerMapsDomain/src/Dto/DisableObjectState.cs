/*
 * Wraps an array of DisableAlarmItem values as a data contract that MapObjectState carries as its
 * Disable member. Items is the only serialized member, and ExtensionData holds unrecognised
 * incoming members so they round-trip.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="DisableObjectState", Namespace="http://videoos.net/2/MapServerMapCommand")]
    public partial class DisableObjectState : object, global::System.Runtime.Serialization.IExtensibleDataObject {

        private VideoOS.EventServer.Common.Domain.Items.DisableAlarmItem[] _items;
        
        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public virtual VideoOS.EventServer.Common.Domain.Items.DisableAlarmItem[] Items {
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

	    public DisableObjectState() {}	    

        /// <summary>
        /// Stores the given array reference as is; a null or empty array is kept unchanged.
        /// </summary>
        public DisableObjectState(VideoOS.EventServer.Common.Domain.Items.DisableAlarmItem[] items)
        {
            Items = items;
        }

        /// <summary>
        /// Shares the source's array instead of copying it, so changing an element through one
        /// instance shows in the other; a null source throws NullReferenceException.
        /// </summary>
        public DisableObjectState(DisableObjectState disableObjectState)
        {
            Items = disableObjectState.Items;
        }
    }
}
