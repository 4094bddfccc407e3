/*
 * Carries a message id, an optional related FQID, a reason string, routing FQIDs and an arbitrary
 * data object across a DataContract transport. The data object is never sent directly. Setting
 * Data serializes it to XML in DataClassContent and stores its assembly-qualified type name in
 * DataClass. Reading Data on the receiving side resolves that type name, deserializes the XML once
 * and caches the result. ExtensionData keeps unknown members so that they survive a round trip.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using VideoOS.Platform.Data;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.IO;

namespace VideoOS.Platform.Messaging
{
    ///<summary>
    /// Use this message subclass for transmitting specific data to a client.
    /// The message can be instantiated with an ID that identifies specific operations etc. (message ids from the web documentation).
    /// And the message can be instantiated with a FQID relating to the object it is related to, e.g. could be a camera or a server.
    /// The DataClass can be set to any drarivel datastructure - like layouts etc.
    /// </summary>
    [System.Runtime.Serialization.KnownType(typeof(VideoOS.Platform.Data.Alarm))]
    [System.Runtime.Serialization.KnownType(typeof(VideoOS.Platform.Data.EventHeader))]
    [System.Runtime.Serialization.KnownType(typeof(VideoOS.Platform.Data.EventData))]
    [System.Runtime.Serialization.KnownType(typeof(VideoOS.Platform.Data.EventSource))]
    [System.Runtime.Serialization.KnownType(typeof(FQID))]
    [System.Runtime.Serialization.KnownType(typeof(ServerId))]
    [System.Runtime.Serialization.KnownType(typeof(FolderType))]
    [System.Runtime.Serialization.DataContract(Name = "ExternalMessage", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Messaging")]
    [Serializable]
    public sealed class ExternalMessage : IExtensibleDataObject
    {
        /// <summary>
        /// Serialized as a private field, so a received message keeps its id even though MessageId
        /// has no setter.
        /// </summary>
        [DataMember]
        private string _messageId;         // A specific message id from the set of predefined ids or newly invented
        [DataMember]
        private FQID _relatedFQID;          // An identifier (FQID) for the material (FQID) this message belongs to

        [DataMember]
        private string _reason;            // Optional reason string e.g. failure to execute an action

        /// <summary>
        /// Filled by the DataContractSerializer with members this type does not declare, so that
        /// they are written back out when the message is re-sent.
        /// </summary>
        private ExtensionDataObject extensionDataField;

        /// <summary>
        /// Not marked DataMember, so it never travels; only DataClass and DataClassContent carry
        /// the payload, and this field caches the object on each side.
        /// </summary>
        private object _deserializedData;      // Automatic deserialization store

        /// <summary>
        /// This is the only way to instantiate a new message - with a specific message id according to communication specification
        /// (for detailed definitions of these id's please refer to the web documentation)
        /// </summary>
        /// <param name="messageId">Which type of message is this - defines the meaning of the content</param>
        public ExternalMessage(string messageId)
        {
            // The other members stay null until set, and Data reads as null until a payload is
            // assigned.
            _messageId = messageId;
        }

        /// <summary>
        /// This is the only way to instantiate a new message - with a specific message id according to communication specification
        /// (for detailed definitions of these id's please refer to the web documentation)
        /// </summary>
        /// <param name="messageId">Which type of message is this - defines the meaning of the content</param>
        /// <param name="relatedFQID">Which information is this message related to?</param>
        public ExternalMessage(string messageId, FQID relatedFQID)
        {
            _messageId = messageId;
            _relatedFQID = relatedFQID;
        }

        /// <summary>
        /// ExtensionData belongs to the DataContract attribute, used to support capability to add more data fields later.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ExtensionDataObject ExtensionData
        {
            // Exposed so the serializer can round-trip members added by newer peers.
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }

        /// <summary>
        /// This is a service id that defines the content of the message.
        /// </summary>
        public string MessageId { get { return _messageId; } }

        /// <summary>
        /// This is an FQID that defines which material this message is related to.
        /// </summary>
        public FQID RelatedFQID { get { return _relatedFQID; } set { _relatedFQID = value; } }

        /// <summary>
        /// This defines the data content to be attached to the message. The mechanism handles serialization and deserialization across transport,
        /// so data can be of most types - however the typically used data structures are documented together with the various messages (in the web documentation).
        /// Reading the Data property attemps to deserialize the received message data. This reading can be attempted more than once without any risk.
        /// Likewise any further reading of the Data property will not trigger re-deserialization.
        /// </summary>
        public object Data
        {
            get
            {
                // A cached object is returned at once. A failed deserialization leaves the cache
                // null, so the next read tries again.
                if (_deserializedData == null)    // Catch no data and invalid data here
                {
                    // A null message (Data set to null) leaves both strings empty, so this test
                    // skips deserialization and the getter returns null.
                    if (DataClass != string.Empty && DataClassContent != null)   
                    {
                        // Try to deserialize incoming contents
                        StringReader stringReader = null;

                        try
                        {
                            // The XML produced by the setter is read back from memory.
                            stringReader = new StringReader(DataClassContent);      //not a typo. Resharper highlights the following line as a type cast operation

                            // DTD processing is prohibited and no resolver is set, so the received
                            // XML cannot pull in external entities or DTDs.
                            XmlReader reader = new XmlTextReader(stringReader) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                            // From here the XmlTextReader owns the string reader, so the finally
                            // block no longer disposes it.
                            stringReader = null;

                            // DataClass holds an assembly-qualified name written by the sender's
                            // setter, so the type can be resolved here when that assembly is
                            // loaded.
                            Type type = Type.GetType(DataClass);
                            // An unresolvable type name yields a null Data without logging, and
                            // nothing is cached.
                            if (type == null)
                                return null;

                            // The serializer is built for the exact runtime type that the sender
                            // recorded, mirroring the setter.
                            DataContractSerializer serializer = new DataContractSerializer(type);
                            _deserializedData = serializer.ReadObject(reader);
                            reader.Close();
                        }
                        catch (Exception ex)
                        {
                            // Errors are logged rather than thrown, so reading Data never throws
                            // for bad content; it simply returns null.
                            EnvironmentManager.Instance.Log(true, "ExtenalMessage.Deserialize", "Unable to deserialize class:" + DataClass + ", Exception:" + ex.Message);
                        }
                        finally
                        {
                            // This is only non-null if the XmlTextReader was never created.
                            if (stringReader != null)
                                stringReader.Dispose();
                        }
                    }
                }
                // This value is the cached object, or null when there was no payload or
                // deserialization failed.
                return _deserializedData;
            }
            set
            {
                // The local value is assigned first, so a sender reading Data back gets the same
                // object even if serialization below fails.
                _deserializedData = value;
                if (value != null)
                {
                    // The StringBuilder collects the XML text that becomes DataClassContent.
                    StringBuilder sb = new StringBuilder();
                    StringWriter stringWriter = new StringWriter(sb, System.Globalization.CultureInfo.InvariantCulture);
                    try
                    {
                        // For example, assigning an FQID stores FQID's assembly-qualified name
                        // here and its XML below; the receiver's getter uses both to rebuild an
                        // FQID.
                        DataClass = value.GetType().AssemblyQualifiedName;
                        using (XmlWriter writer = new XmlTextWriter(stringWriter))
                        {
                            // The XmlTextWriter now owns the string writer and disposes it with
                            // the using block, so the finally block must not dispose it again.
                            stringWriter = null;
                            // DataContract serialization of the runtime type means the value's
                            // type must be data-contract serializable.
                            System.Runtime.Serialization.DataContractSerializer dcs = new System.Runtime.Serialization.DataContractSerializer(value.GetType());
                            dcs.WriteObject(writer, value);
                            DataClassContent = sb.ToString();   // Pass on stream of data
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure is logged, not thrown. DataClass may already hold the new type
                        // name while DataClassContent keeps its previous text.
                        EnvironmentManager.Instance.Log(true, "ExternalMessage.Serialize", "Unable to serialize class:" + DataClass + ", Exception:" + ex.Message);
                    }
                    finally
                    {
                        // This is only non-null when the XmlTextWriter was never created.
                        if (stringWriter != null)
                            stringWriter.Dispose();
                    }
                }
                else
                {
                    // Empty strings rather than null make the getter's emptiness test skip
                    // deserialization for a cleared payload.
                    DataClass = string.Empty;
                    DataClassContent = string.Empty;
                }
            }
        }

        /// <summary>
        /// When the external application receives a message from the system, and a specific failure occurred, the failure may be indicated in this property.
        /// Transmitting applications, set's the reason - it has no critical function in vms, though.
        /// </summary>
        public string Reason
        {
            // This value has no effect on routing or on the payload; it is carried as a DataMember
            // for information only.
            get { return _reason; }
            set { _reason = value; }
        }

        /// <summary>
        /// Source endpoint for this message, typically set by server, showing who the sender is
        /// </summary>
        [DataMember] 
        public FQID SourceEndPoint { get; set; }

        /// <summary>
        /// Source end point type for this message, might be unknown if message has not yet passed through recording server
        /// </summary>
        [DataMember]
        public EndPointType SourceEndPointType { get; set; }
        
        /// <summary>
        /// is reserved for client SDKs ... not for 3rd party integrators to use. Application API's will check if it is set, and then use this for addressing purpose
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public FQID Source { get; set; }                  // 'object' in the device tree from which this message arises

        /// <summary>
        /// is reserved for client SDKs ... not for 3rd party integrators to use. Application API's will check if it is set, and then use this for addressing purpose
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public FQID Destination { get; set; }             // destination 'object' in the device tree from which this message shall trigger an operation

        /// <summary>
        /// is reserved for client SDKs ... not for 3rd party integrators to use.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DataClass { get; set; }            // type of data object stored in the data class below

        /// <summary>
        /// is reserved for client SDKs ... not for 3rd party integrators to use.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DataClassContent { get; set; }     // xml serialized message class
    }
}
