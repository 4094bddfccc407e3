/*
 * Converts a list of mappings between access control operationable instances and related
 * surveillance items to and from an XML string. Each mapping pairs one instance Guid with a list
 * of FQIDs. One static DataContractSerializer is used both ways. Empty input or a read failure
 * gives null after logging, and a null object serializes to an empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using VideoOS.Platform;

namespace VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses
{
    /// <remarks>
    /// This class is for internal use only. Serialized object sent to this client does not correspond to any publicly available documentation.
    /// </remarks>
    [DataContract(Namespace = "")]
    public class SurveillanceItemMappingSerializeData
    {

        internal static SurveillanceItemMappingSerializeData Deserialize(string serializedObject)
        {
            // Empty and null input are treated alike and never reach the serializer.
            if (string.IsNullOrEmpty(serializedObject))
            {
                return null;
            }
            try
            {
                using (StringReader stringReader = new StringReader(serializedObject))
                using (XmlReader reader = XmlReader.Create(stringReader))
                {
                    return (SurveillanceItemMappingSerializeData)_serializer.ReadObject(reader);
                }
            }
            catch (SerializationException exception)
            {
                EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to deserialize surveillance item mapping: " + exception.Message);                    
                return null;
            }
        }


        /// <summary>
        /// Write failures are logged and then rethrown, unlike read failures, which become null.
        /// </summary>
        internal static string Serialize(SurveillanceItemMappingSerializeData obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            try
            {
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                // The writer is disposed before the builder is read so that buffered output is
                // flushed into it.
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    _serializer.WriteObject(writer, obj);
                }
                return sb.ToString();
            }
            catch (SerializationException exception)
            {
                EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to serialize surveillance item mapping: " + exception.Message);                    
                throw;
            }
        }

        /// <summary>
        /// No known types are passed because every member here has a concrete declared type.
        /// </summary>
        private static DataContractSerializer _serializer = new DataContractSerializer(typeof(SurveillanceItemMappingSerializeData));

        [DataMember]
        public List<SurveillanceItemMappingData> SurveillanceItemMappings { get; set; }

        public SurveillanceItemMappingSerializeData()
        {
            // Only objects built in code get this empty list. The serializer skips constructors,
            // so a deserialized object has a null list when the element is missing.
            SurveillanceItemMappings = new List<SurveillanceItemMappingData>();
        }

        [DataContract(Namespace = "")]
        public class SurveillanceItemMappingData
        {
            [DataMember]
            public Guid AccessControlOperationableInstanceId { get; set; }

            /// <summary>
            /// Not initialized by any constructor, so this is null unless it is set or read from
            /// the XML.
            /// </summary>
            [DataMember]
            public List<FQID> RelatedSurveillanceItems { get; set; }
        }
    }
}
