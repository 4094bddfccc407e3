/*
 * Turns access-control configuration objects into strings for storage and back again. The element
 * configuration is stored as BinaryFormatter output, GZip-compressed and then Base64-encoded.
 * Reading it reverses those steps, and a type binder lets through only the types in an allow-list.
 * If that fails, the reader falls back to parsing the string as DataContract XML. The
 * category-mapping and operationable-instance classes use plain DataContract XML both ways. Every
 * class turns an empty input into null and a null object into an empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses
{
    /// <summary>
    /// Holds the full element list for one configuration. It is marked both DataContract and
    /// Serializable so that the binary path and the XML fallback path can each rebuild it.
    /// </summary>
    [DataContract(Namespace = "")]
    [Serializable]
    public class ACConfigurationSerializeData
    {
        /// <summary>
        /// Any exception on the binary path starts the XML attempt on the same original string.
        /// Failure there is logged and gives null. So callers get null for empty, unreadable or
        /// disallowed input and never get an exception.
        /// </summary>
        internal static ACConfigurationSerializeData Deserialize(string serializedObject)
        {
            if (string.IsNullOrEmpty(serializedObject))
                return null;

            try
            {
                // Base64 decoding happens inside the try. A non-Base64 string, such as raw XML,
                // throws FormatException here and goes straight to the XML fallback.
                using (var memStream = new MemoryStream(Convert.FromBase64String(serializedObject)))
                {
                    var decompressedStream = new MemoryStream();
                    using (var decompressionStream = new GZipStream(memStream, CompressionMode.Decompress))
                    {
                        // The whole decompressed payload is copied into an in-memory stream
                        // through this fixed-size buffer. BinaryFormatter then reads from a
                        // seekable stream that holds all of it.
                        var buffer = new byte[10485760];

                        // The loop ends when GZipStream has pulled every compressed byte from
                        // memStream. Each Read returns how many decompressed bytes it produced,
                        // and only that many are written.
                        while (memStream.Position != memStream.Length)
                        {
                            var offset = decompressionStream.Read(buffer, 0, buffer.Length);
                            decompressedStream.Write(buffer, 0, offset);
                        }
                    }
                    // The stream is rewound because the writes left its position at the end, and
                    // Deserialize reads from the current position.
                    decompressedStream.Seek(0, SeekOrigin.Begin);

                    var binaryFormatter = new BinaryFormatter();
                    // The binder checks every type named in the stream against the allow-list
                    // before any object of it is built. A type that is not listed throws, which
                    // leads to the XML fallback and then to null.
                    binaryFormatter.Binder = new BinaryFormaterTypeBinder(binaryFormatter.Binder, BinaryFormatterKnowntypes);
                    return (ACConfigurationSerializeData)(binaryFormatter.Deserialize(decompressedStream));

                }
            }
            catch (Exception ex1)
            {
                EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to deserialize binary access control configuration: " + ex1.Message);

                try
                {
                    EnvironmentManager.Instance.Log(false, "AccessControl", "Trying to fallback to XML format configuration.");

                    // The fallback reads the untouched input string as XML, which must hold an
                    // ACConfigurationSerializeData written by a DataContractSerializer with the
                    // same known types.
                    using (var stringReader = new StringReader(serializedObject))
                    using (var xmlReader = XmlReader.Create(stringReader))
                    {
                        var xmlDeserialized = (ACConfigurationSerializeData)_serializer.ReadObject(xmlReader);
                        EnvironmentManager.Instance.Log(false, "AccessControl", "Successfully loaded XML format configuration.");

                        return xmlDeserialized;
                    }
                }
                catch (Exception ex2)
                {
                    EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to deserialize XML access control configuration: " + ex2.Message);
                }

                // The method reaches here only when both formats have failed, and both failures
                // have already been logged.
                return null;
            }
        }

        /// <summary>
        /// Always writes the binary form, never XML. Only SerializationException is logged and
        /// rethrown; other exceptions reach the caller unlogged.
        /// </summary>
        internal static string Serialize(ACConfigurationSerializeData obj)
        {
            if (obj == null)
                return string.Empty;

            // ACElements must not be null, because Count is read here before the try block. With
            // three ACUnit and one ACServer, this logs "Total Elements: 4".
            EnvironmentManager.Instance.Log(false, "AccessControl",
                    string.Format($"Total Elements: {obj.ACElements.Count}"));

            // Grouping by runtime type name adds one log line per type. For the example above,
            // that is "ACUnit, Count: 3" and "ACServer, Count: 1".
            foreach (var acElement in obj.ACElements.GroupBy(g => g.GetType().Name))
            {
                var elementType = acElement.Key;
                var elementCount = acElement.Count();

                EnvironmentManager.Instance.Log(false, "AccessControl",
                    string.Format($"Elements Type: {elementType}, Count: {elementCount}"));
            }

            try
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    // The GZipStream is disposed before ToArray is called. Disposing writes out
                    // the last compressed block and the GZip footer, so reading earlier would give
                    // a truncated archive.
                    using (GZipStream zipStream = new GZipStream(memStream, CompressionLevel.Optimal))
                    {
                        var binaryFormatter = new BinaryFormatter();
                        binaryFormatter.Serialize(zipStream, obj);
                    }
                    return Convert.ToBase64String(memStream.ToArray());
                }
            }
            catch (SerializationException ex)
            {
                EnvironmentManager.Instance.Log(true, "AccessControl", ("Failed to serialize access control configuration: " + ex.Message));
                throw;
            }
        }

        [DataMember]
        public List<ACElement> ACElements { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        public ACConfigurationSerializeData()
        {

        }

        /// <summary>
        /// These types are passed to the DataContractSerializer so that the ACElements list may
        /// hold derived types such as ACUnit or ACZone. A new element subclass must be added here
        /// for XML, and to the list below for binary.
        /// </summary>
        internal static Type[] KnownTypes = new Type[]
        {
            typeof(ACElement),
            typeof(ACStateType),
            typeof(ACCommandType),
            typeof(ACEventType),
            typeof(ACUnitType),
            typeof(ACServerType),
            typeof(ACUnit),
            typeof(ACServer),
            typeof(ACZone),
            typeof(ACZoneType),
        };

        // These types are allowed to go arround via binary formatter
        // during the deserialization.
        // This is risky and allowing more types could be dangerous so
        // we only allow types we know.
        private static readonly IEnumerable<Type> BinaryFormatterKnowntypes = KnownTypes.Concat(new List<Type>()
        {
            typeof(ACConfigurationSerializeData),
            typeof(List<ACElement>),
            typeof(System.Collections.ObjectModel.ReadOnlyCollection<string>),
            typeof(System.Collections.ObjectModel.ReadOnlyCollection<ACProperty>),
            typeof(List<string>),
            typeof(List<ACProperty>),
            typeof(ACProperty),
            typeof(ACZone),
            typeof(ACZoneType),

        });

        /// <summary>
        /// One shared serializer instance, built once with KnownTypes and used by the XML fallback.
        /// </summary>
        private static DataContractSerializer _serializer = new DataContractSerializer(typeof(ACConfigurationSerializeData), KnownTypes);

    }

    /// <summary>
    /// Wraps a SerializationBinder and refuses any type whose assembly and full name do not exactly
    /// match an allowed Type.
    /// </summary>
    internal sealed class BinaryFormaterTypeBinder : System.Runtime.Serialization.SerializationBinder
    {
        private SerializationBinder WrappedBinder { get; }
        private IEnumerable<Type> AllowedTypes { get; }

        public BinaryFormaterTypeBinder(SerializationBinder wrappedBinder, IEnumerable<Type> allowedTypes)
        {
            WrappedBinder = wrappedBinder;
            AllowedTypes = allowedTypes;
        }

        /// <summary>
        /// Matching is ordinal on both the assembly full name and the type full name. For a generic
        /// such as List&lt;ACElement&gt;, the full name carries the assembly-qualified type
        /// arguments, so each concrete generic form has to be listed on its own.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            var allowedType = AllowedTypes.FirstOrDefault(t => t.Assembly.FullName.Equals(assemblyName, StringComparison.Ordinal) &&
                                                          t.FullName.Equals(typeName, StringComparison.Ordinal));

            if (allowedType == null)
            {
                throw new Exception("Disallowed type deserialization attempt! Type: " + typeName);
            }

            // An allowed type is passed on to the wrapped binder. BinaryFormatter starts with a
            // null Binder, so here the wrapped binder is null and the null result leaves the
            // formatter to resolve the type itself.
            return WrappedBinder?.BindToType(assemblyName, typeName);
        }
    }

    /// <summary>
    /// Stores which category ids belong to each access-control type id, as DataContract XML with no
    /// namespace.
    /// </summary>
    [DataContract(Namespace = "")]
    public class CategoryMappingConfigurationSerializeData
    {
        /// <summary>
        /// Only SerializationException is caught and turned into a logged null. Other exceptions,
        /// such as an XmlException from malformed markup, reach the caller.
        /// </summary>
        internal static CategoryMappingConfigurationSerializeData Deserialize(string serializedObject)
        {
            if (string.IsNullOrEmpty(serializedObject))
                return null;

            try
            {
                using (var stringReader = new StringReader(serializedObject))
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    return (CategoryMappingConfigurationSerializeData)_serializer.ReadObject(xmlReader);
                }
            }
            catch (SerializationException ex)
            {
                EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to deserialize category mapping configuration: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Writes into a StringBuilder with no XML declaration, so the result is a bare element
        /// string that Deserialize can read back.
        /// </summary>
        internal static string Serialize(CategoryMappingConfigurationSerializeData obj)
        {
            if (obj == null)
                return string.Empty;

            try
            {
                StringBuilder builder = new StringBuilder();
                // The XmlWriter is disposed before builder.ToString() is called, so all buffered
                // output has been flushed into the builder.
                using (XmlWriter xmlWriter =
                    XmlWriter.Create(builder, new XmlWriterSettings() { OmitXmlDeclaration = true }))
                {
                    _serializer.WriteObject(xmlWriter, obj);
                }

                return builder.ToString();

            }
            catch (SerializationException ex)
            {
                EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to serialize category mapping configuration: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// The empty list exists only for objects created in code. DataContractSerializer does not
        /// run this constructor, so a deserialized document with no CategoryMappings element leaves
        /// the property null.
        /// </summary>
        public CategoryMappingConfigurationSerializeData()
        {
            CategoryMappings = new List<CategoryMapping>();
        }
        [DataMember]
        public List<CategoryMapping> CategoryMappings { get; set; }

        private static DataContractSerializer _serializer = new DataContractSerializer(typeof(CategoryMappingConfigurationSerializeData));

        /// <summary>
        /// One entry links an access-control type id to its list of category ids. CategoryIds is
        /// not initialised and can be null.
        /// </summary>
        [DataContract(Namespace = "")]
        public class CategoryMapping
        {
            [DataMember]
            public Guid AccessControlTypeId { get; set; }
            [DataMember]
            public List<Guid> CategoryIds { get; set; }
            public CategoryMapping() { }
        }
    }

    /// <summary>
    /// Stores an enabled flag for each operationable instance id, as DataContract XML. The null and
    /// error handling works the same way as for the category mappings.
    /// </summary>
    [DataContract(Namespace = "")]
    public class OperationableInstanceConfigurationSerializeData
    {
        internal static OperationableInstanceConfigurationSerializeData Deserialize(string serializedObject)
        {
            if (string.IsNullOrEmpty(serializedObject))
                return null;

            try
            {
                using (var stringReader = new StringReader(serializedObject))
                using (var xmlReader = XmlReader.Create(stringReader))
                {
                    return (OperationableInstanceConfigurationSerializeData)_serializer.ReadObject(xmlReader);
                }
            }
            catch (SerializationException ex)
            {
                EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to deserialize operationable instance configuration: " + ex.Message);
                return null;
            }
        }

        internal static string Serialize(OperationableInstanceConfigurationSerializeData obj)
        {
            if (obj == null)
                return string.Empty;

            try
            {
                StringBuilder builder = new StringBuilder();
                using (XmlWriter xmlWriter =
                    XmlWriter.Create(builder, new XmlWriterSettings() { OmitXmlDeclaration = true }))
                {
                    _serializer.WriteObject(xmlWriter, obj);
                }

                return builder.ToString();

            }
            catch (SerializationException ex)
            {
                EnvironmentManager.Instance.Log(true, "AccessControl", "Failed to serialize operationable instance configuration: " + ex.Message);
                throw;
            }
        }


        /// <summary>
        /// Starts with an empty list for objects built in code. A deserialized object gets only
        /// what the XML holds.
        /// </summary>
        public OperationableInstanceConfigurationSerializeData()
        {
            OperationableInstanceConfiguration = new List<OperationableInstanceConfigurationData>();
        }
        [DataMember]
        public List<OperationableInstanceConfigurationData> OperationableInstanceConfiguration { get; set; }

        private static DataContractSerializer _serializer = new DataContractSerializer(typeof(OperationableInstanceConfigurationSerializeData));

        /// <summary>
        /// One entry pairs an operationable instance id with whether it is enabled.
        /// </summary>
        [DataContract(Namespace = "")]
        public class OperationableInstanceConfigurationData
        {
            [DataMember]
            public Guid AccessControlOperationableInstanceId { get; set; }
            [DataMember]
            public bool Enabled { get; set; }
            public OperationableInstanceConfigurationData() { }
        }
    }
}
