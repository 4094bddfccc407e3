/*
 * Same shape as MapServiceFault but under a different contract namespace, and with ErrorReason as
 * a plain string instead of a MapFaultType, so any reason text can be carried without converting
 * it to that type.
 */
namespace VideoOS.Event.Server.WebService.Map
{
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="MapServiceFault2", Namespace="http://videoos.net/2/EventServerMapCommand")]
    public class MapServiceFault2 : object, IExtensibleDataObject
    {
        private string ErrorDescriptionField;
        /// <summary>
        /// Free-form text; nothing here checks it against MapFaultType.
        /// </summary>
        private string ErrorReasonField;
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
        public string ErrorReason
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
        /// Both arguments are stored as given, null included. As with MapServiceFault, there is no
        /// parameterless constructor.
        /// </summary>
        public MapServiceFault2(string errorDescription, string errorReason)
        {
            this.ErrorDescriptionField = errorDescription;
            this.ErrorReasonField = errorReason;
        }
    }
}
