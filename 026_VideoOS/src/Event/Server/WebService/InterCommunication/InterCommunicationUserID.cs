/*
 * Data contract for a user or group record in inter-communication messages. Its properties are
 * virtual auto-properties, so subclasses can override them. Through IExtensibleDataObject, any
 * members this class does not declare are kept in ExtensionData and written back on
 * reserialization.
 */
namespace VideoOS.Event.Server.WebService.InterCommunication
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// The contract Name and Namespace must match the peer's contract, or the serializer will not
    /// bind the members.
    /// </summary>
    [DataContractAttribute(Name = "InterCommunicationUserID", Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class InterCommunicationUserID : IExtensibleDataObject
    {
        #region Protected

        /// <summary>
        /// Protected backing store for ExtensionData, which subclasses can reach directly.
        /// </summary>
        protected ExtensionDataObject _extensionData;

        #endregion

        #region Properties

        /// <summary>
        /// Without an explicit Order, DataContractSerializer writes these members in alphabetical
        /// order.
        /// </summary>
        [DataMemberAttribute()]
        public virtual string Name
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public virtual string SID
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public virtual string Location
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public virtual bool Deleted
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public virtual string Description
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public virtual string DisplayName
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public virtual string DistinguishedName
        {
            get;
            set;
        }

        /// <summary>
        /// Reference-type members such as these arrays stay null when the incoming message omits
        /// them.
        /// </summary>
        [DataMemberAttribute()]
        public virtual string[] MemberOf
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public virtual string[] Members
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public virtual Guid Type
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the unknown members captured during deserialization. Keeping it set lets a round
        /// trip keep data from newer contract versions.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        #endregion
    }
}
