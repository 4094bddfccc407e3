/*
 * Converts a whole access control system manager definition to and from an XML string. The
 * definition holds name, description, plugin id, enabled state, key/value properties,
 * personalized-login flags, and five nested configuration objects, among them the rule and
 * surveillance item mapping data. One serializer handles the nested objects too, so it is built
 * with the known types of both the system configuration and the rule configuration. After reading,
 * a missing Properties list is replaced by an empty one. Failures follow the same pattern as the
 * nested classes: null on read, log and rethrow on write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses
{
    /// <remarks>
    /// This class is for internal use only. Serialized object sent to this client does not correspond to any publicly available documentation.
    /// </remarks>
    [DataContract(Namespace = "")]
    public class SystemManagerSerializeData : IExtensibleDataObject
    {        
        internal static SystemManagerSerializeData Deserialize(string serializedObject)
        {
            if (string.IsNullOrEmpty(serializedObject))
            {
                return null;
            }
            try
            {
                using (StringReader stringReader = new StringReader(serializedObject))
                using (XmlReader reader = XmlReader.Create(stringReader))
                {
                    var result = (SystemManagerSerializeData)_serializer.ReadObject(reader);
                    // The serializer doesn't run constructors, and this class has no constructor
                    // that creates the list anyway, so XML without a Properties element would
                    // leave it null. Filling it in means callers can enumerate Properties on any
                    // successfully deserialized object.
                    if (result.Properties == null)
                        result.Properties = new List<Property>();
                    return result;
                }
            }
            catch (SerializationException exception)
            {
                EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to deserialize system manager: " + exception.Message);                    
                return null;
            }
        }

        
        internal static string Serialize(SystemManagerSerializeData obj)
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
                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    _serializer.WriteObject(writer, obj);
                }
                return sb.ToString();
            }
            catch (SerializationException exception)
            {
                EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to serialize system manager: " + exception.Message);
                throw;
            }
        }

        /// <summary>
        /// The nested rule and configuration objects are written by this serializer, not by their
        /// own classes' serializers. That means it needs both KnownTypes arrays. Without them,
        /// derived types inside the nested lists would fail to serialize.
        /// </summary>
        private static DataContractSerializer _serializer = new DataContractSerializer(typeof(SystemManagerSerializeData), ACConfigurationSerializeData.KnownTypes.Concat(RuleConfigurationSerializeData.KnownTypes).ToArray());

        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public Guid PluginId { get; set; }        
        [DataMember]
        public bool Enabled { get; set; }
        /// <summary>
        /// An ordered list of string pairs, so duplicate keys are kept as separate entries.
        /// </summary>
        [DataMember]
        public List<Property> Properties { get; set; }
        [DataMember]
        public ACConfigurationSerializeData AccessControlSystemConfiguration { get; set; }
        [DataMember]
        public CategoryMappingConfigurationSerializeData AccessControlCategoryMappingConfiguration { get; set; }
        [DataMember]
        public SurveillanceItemMappingSerializeData AccessControlSurveillanceItemMappingConfiguration { get; set; }
        [DataMember]
        public OperationableInstanceConfigurationSerializeData AccessControlOperationableInstanceConfiguration { get; set; }
        /// <summary>
        /// Holds the same data RuleConfigurationSerializeData serializes on its own. Here it is
        /// written inline as a child element, not as a separate string.
        /// </summary>
        [DataMember]
        public RuleConfigurationSerializeData AccessControlRuleConfiguration { get; set; }
        [DataMember]
        public bool PersonalizedLoginSupported { get; set; }
        [DataMember]
        public bool PersonalizedLoginEnabled { get; set; }

        /// <summary>
        /// Because this class implements IExtensibleDataObject, elements read from the XML that
        /// match no data member are stored here and written back out by Serialize.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }                

        [DataContract(Namespace = "")]
        public class Property
        {
            [DataMember]
            public string Key { get; set; }

            [DataMember]
            public string Value { get; set; }
        }
    }
}
