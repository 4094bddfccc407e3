/*
 * Converts the list of user-defined categories to and from an XML string. Each category is an Id,
 * a Name and an AccessControlTypeString, all kept as plain values. A static DataContractSerializer
 * is used for both directions. Null or empty input reads as null, a read failure is logged and
 * returns null, a null object writes as an empty string, and a write failure is logged and
 * rethrown.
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
    [DataContract(Namespace = "")]
    public class UserDefinedCategoriesSerializeData
    {

        /// <summary>
        /// Returns null both when there is nothing to read and when reading fails, so callers can't
        /// tell the two cases apart from the result alone.
        /// </summary>
        internal static UserDefinedCategoriesSerializeData Deserialize(string serializedObject)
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
                    return (UserDefinedCategoriesSerializeData)_serializer.ReadObject(reader);
                }
            }
            catch (SerializationException exception)
            {
                EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to deserialize user defined categories: " + exception.Message);                    
                return null;
            }
        }


        /// <summary>
        /// The XML declaration is omitted and the writer is disposed before the builder is read, so
        /// the returned text is complete and starts at the root element.
        /// </summary>
        internal static string Serialize(UserDefinedCategoriesSerializeData obj)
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
                EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to serialize user defined categories: " + exception.Message);                    
                throw;
            }
        }

        /// <summary>
        /// Built once for the type. It needs no known types because every member has a concrete
        /// declared type.
        /// </summary>
        private static DataContractSerializer _serializer = new DataContractSerializer(typeof(UserDefinedCategoriesSerializeData));

        [DataMember]
        public List<UserDefinedCategory> UserDefinedCategories { get; set; }

        public UserDefinedCategoriesSerializeData()
        {
            // Applies only to objects created in code. A deserialized object gets its list from
            // the XML, or null if the element is absent.
            UserDefinedCategories = new List<UserDefinedCategory>();
        }

        [DataContract(Namespace = "")]
        public class UserDefinedCategory
        {
            [DataMember]
            public Guid Id { get; set; }
            [DataMember]
            public string Name { get; set; }
            [DataMember]
            public string AccessControlTypeString { get; set; }
        }
    }
}
