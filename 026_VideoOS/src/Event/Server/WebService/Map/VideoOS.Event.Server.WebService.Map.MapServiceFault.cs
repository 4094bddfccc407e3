/*
 * Carries a map service error as a data contract: a text description and an ErrorReason of type
 * MapFaultType. Both are serialized, and ExtensionData keeps any elements this contract does not
 * define.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class MapServiceFault : object, IExtensibleDataObject
    {
        private string ErrorDescriptionField;
        private MapFaultType ErrorReasonField;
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
        public string ErrorDescription
        {
            get
            {
                return this.ErrorDescriptionField;
            }
            set
            {
                this.ErrorDescriptionField = value;
            }
        }

        [DataMemberAttribute()]
        public MapFaultType ErrorReason
        {
            get
            {
                return this.ErrorReasonField;
            }
            set
            {
                this.ErrorReasonField = value;
            }
        }

        /// <summary>
        /// The only constructor takes both values. There is no parameterless constructor; the data
        /// contract serializer does not need one, since it creates objects without calling
        /// constructors, but code that builds a fault must supply both values.
        /// </summary>
        public MapServiceFault(string errorDescription, MapFaultType errorReason)
        {
            this.ErrorDescriptionField = errorDescription;
            this.ErrorReasonField = errorReason;
        }
    }
}
