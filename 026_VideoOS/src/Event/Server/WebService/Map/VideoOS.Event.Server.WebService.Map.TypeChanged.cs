/*
 * Pairs a changed flag with a timestamp, both serialized, with ExtensionData keeping any elements
 * this contract does not define.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="TypeChanged", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class TypeChanged : object, IExtensibleDataObject
    {
        
        protected bool _changed;

        protected ExtensionDataObject _extensionData;

        protected System.DateTime _timestamp;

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
        public virtual bool Changed
        {
            get
            {
                return this._changed;
            }
            set
            {
                this._changed = value;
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

        /// <summary>
        /// Leaves Changed false and Timestamp at default(DateTime).
        /// </summary>
        public TypeChanged()
        {
        }

        /// <summary>
        /// Timestamp comes first, unlike the field order. Both values are set through the virtual
        /// properties, so a subclass override runs here. For example, new TypeChanged(t, false)
        /// gives Changed false and Timestamp t.
        /// </summary>
        public TypeChanged(System.DateTime timestamp, bool changed)
        {
            this.Timestamp = timestamp;
            this.Changed = changed;
        }
    }
}
