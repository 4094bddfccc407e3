using System.Runtime.Serialization;

namespace VideoOS.EventServer.WebService.Action
{
    /// <summary>
    /// This error reporting object is serializable and returnable to the client,
    /// giving detailed error information as well as what happened etc.
    /// </summary>
    [DataContract(Name = "ActionServiceFault", Namespace = "http://videoos.net/2/CentralServerActionCommand")]
    public class ActionServiceFault : IExtensibleDataObject
    {
        /// <summary>
        /// Serialized through the ErrorDescription data member.
        /// </summary>
        private string _errorDescription;
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// Text description of the fault
        /// </summary>
        [DataMember]
        public string ErrorDescription
        {
            get { return _errorDescription; }
            set { _errorDescription = value; }
        }

        /// <summary>
        /// Keeps members unknown to this contract version so they survive a round trip.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="errorDescription">Text description of the fault.</param>
        public ActionServiceFault(string errorDescription)
        {
            _errorDescription = errorDescription;
        }
    }
}
