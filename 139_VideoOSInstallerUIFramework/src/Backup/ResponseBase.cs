/*
 * Holds the token shared by all responses and lists the backup response subclasses as known types,
 * so a data contract serializer can read them where ResponseBase is declared. For types that
 * serialize by hand, the protected Serialize and Deserialize pair writes and reads the token under
 * the key Token as a string, so both sides must use the same key and format.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Installer.UI.Framework.Backup
{
    /// <summary>
    /// Base class for command responses sent from the VideoOS Server to the connected client.
    /// Responses are normally sent as a reply to a <see cref="CommandBase"/> command.
    ///
    /// Special attention should be given when creating a sub class of this class, since the
    /// attribute KnownTypeAttribute needs to contain an entry with all known subclasses. These normally
    /// only exists for exchange formats. Never inherit from these exchange classes.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Common.Integration.Command")]
    [KnownType(typeof(BackupConfigStatusResponse))]
    [KnownType(typeof(BackupConfigCompletedResponse))]
    [KnownType(typeof(BackupConfigAbortedResponse))]
    [KnownType(typeof(BackupConfigFailedResponse))]
    public abstract class ResponseBase
    {
        #region Properties
        /// <summary>
        /// Gets or sets the token. Token is set to correspond with the token property in the command this is a response to. This
        /// enables the Proxy+Gateway to determine the exact sender of this response.
        /// </summary>
        /// <value>
        /// The token.
        /// </value>
        [DataMember]
        public Guid Token { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseBase" /> class.
        /// </summary>
        public ResponseBase()
        {
            // Starts as Guid.Empty until a caller copies in the token of the command being
            // answered.
            Token = Guid.Empty;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Handles the serialization deserialization (advanced handling instead of use of DataMember and DataContract)
        /// The call to this method normally takes place in the constructor taking a SerializationInfo and a StreamingContext as parameters.
        /// </summary>
        /// <param name="info"></param>
        protected void Deserialize(SerializationInfo info)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // GetString throws SerializationException when there is no Token entry, and the Guid
            // constructor throws FormatException for text that is not a Guid.
            this.Token = new Guid(info.GetString("Token"));
        }

        /// <summary>
        /// Handles the serialization serialization (advanced handling instead of use of DataMember and DataContract)
        /// The call to this method should be placed first inside a GetObjectData method (to serialize all data in base members first).
        /// </summary>
        /// <param name="info"></param>
        protected void Serialize(SerializationInfo info)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            // Stored as the default hyphenated text, which the Guid constructor in Deserialize
            // parses back to the same value.
            info.AddValue("Token", this.Token.ToString());
        }
        #endregion
    }
}
