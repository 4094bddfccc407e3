/*
 * Data contract that describes one server in a report: its id, name, address, state text and an
 * inclusion flag. All values are set through one constructor, and unknown incoming members are
 * kept in ExtensionData.
 */
namespace VideoOS.Event.Server.WebService.InterCommunication
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The contract name and namespace must match the peer's definition for the members to bind.
    /// </summary>
    [DataContractAttribute(Name = "IntercommunicationReportServer", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationReportServer : IExtensibleDataObject
    {
        private ExtensionDataObject _extensionData;

        [DataMemberAttribute()]
        public Guid Id
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public string Name
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public string Address
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public string State
        {
            get;
            set;
        }

        /// <summary>
        /// Deserialization leaves this false when the message omits it.
        /// </summary>
        [DataMemberAttribute()]
        public bool Included
        {
            get;
            set;
        }
        /// <summary>
        /// Keeps members the contract does not declare, so they survive reserialization.
        /// </summary>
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

        /// <summary>
        /// No parameterless constructor is needed, because DataContractSerializer creates instances
        /// without calling any constructor.
        /// </summary>
        public IntercommunicationReportServer(Guid id, string name, string address, string state, bool included)
        {
            Id = id;
            Name = name;
            Address = address;
            State = state;
            Included = included;
        }
    }
}
