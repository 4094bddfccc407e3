using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Common.Integration.Definition.Plugin.Schema;

namespace VideoOS.Common.Integration.Definition.Plugin
{
    /// <summary>
    /// Holds the definitions of plugins, loaded from plugin definition xml schema data.
    /// This class is a simplification of the corresponding xml schema data, where the actual
    /// useful data is extracted and stored in a way that is easier to use.
    /// </summary>
    public class MainPluginDefinition
    {
        private definition _definition;

        /// <summary>
        /// Create the definition instance from xml schema data.
        /// </summary>
        /// <param name="definition"></param>
        public MainPluginDefinition(definition definition)
        {
            // The schema object is kept by reference and not copied. Later changes to it show up
            // in Base and in SaveAsXml.
            _definition = definition;
        }

        /// <summary>
        /// Retrieve the definition for a known plugin.
        /// </summary>
        /// <param name="id">Plugin Id as defined when a plugin implementation class is loaded.</param>
        /// <returns>PluginDefinition</returns>
        public PluginDefinition GetPluginDefinition(Guid id)
        {
            // A definition with no plugin elements deserializes with a null array. That case
            // returns null, the same as an id with no match.
            if (_definition.plugin == null)
            {
                return null;
            }
            foreach (definitionPlugin plugin in _definition.plugin)
            {
                // referenceid is parsed on every pass. A value that is not a GUID string throws
                // FormatException, even for a plugin listed before the match. If two plugins share
                // an id, the first one in document order is returned.
                if (new Guid(plugin.referenceid) == id)
                {
                    // A new wrapper is created on each call, but it refers to the same schema
                    // object, so changes through it reach SaveAsXml.
                    return new PluginDefinition(plugin);
                }
            }
            return null;
        }

        /// <summary>
        /// Generate a set of plugin definition objects from xml.
        /// </summary>
        /// <param name="Xml">definition of plugin in plugin definition xml schema</param>
        /// <returns>Instance of definition - or null if not able to parse.</returns>
        public static MainPluginDefinition LoadXml(string Xml)
        {
            XmlSerializer xs = new XmlSerializer(typeof(VideoOS.Common.Integration.Definition.Plugin.Schema.definition));
            StringReader st = new StringReader(Xml);

            definition definition = (definition)xs.Deserialize(st);
            // The conversion must run right after deserialization, so that callers only ever see
            // typed values in place of the raw XML nodes.
            InitDefinition(definition);
            return new MainPluginDefinition(definition);
        }

        /// <summary>
        /// Load schema file definition.
        /// </summary>
        /// <param name="filename">filename with complete path</param>
        /// <returns>Instance of MainPluginDefinition with definitions</returns>
        public static MainPluginDefinition LoadFromFile(string filename)
        {
            XmlSerializer xs = new XmlSerializer(typeof(VideoOS.Common.Integration.Definition.Plugin.Schema.definition));

            // FileShare.Read lets other readers open the file while it is being read.
            FileStream st = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            definition definition = (definition)xs.Deserialize(st);
            // The stream can be closed before conversion, because InitDefinition works only on the
            // object graph.
            st.Close();
            InitDefinition(definition);

            return new MainPluginDefinition(definition);
        }

        /// <summary>
        /// Return the source data used to generate all the plugin definitions, as a xml schema instance.
        /// </summary>
        public definition Base
        {
            get
            {
                // This returns the live object, so edits made through it are written by SaveAsXml.
                return _definition;
            }
        }

        /// <summary>
        /// Save all definitions as a single xml schema file.
        /// </summary>
        /// <returns>xml string</returns>
        public string SaveAsXml()
        {
            //don't allow multiple threads to run this code
            lock (this)
            {
                // The caller's culture is kept so that it can be put back once serialization is
                // done.
                System.Globalization.CultureInfo orgCurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

                // Always use the invariant culture when writing values...
                // This is the wire format of this messages
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

                XmlSerializer xs = new XmlSerializer(typeof(VideoOS.Common.Integration.Definition.Plugin.Schema.definition));
                MemoryStream st = new MemoryStream();
                xs.Serialize(st, _definition);

                // Reset back to original culture
                System.Threading.Thread.CurrentThread.CurrentCulture = orgCurrentCulture;
                // The buffered bytes are decoded as UTF-8 to produce the returned string.
                return System.Text.Encoding.UTF8.GetString(st.ToArray());
            }
        }

        /// <summary>
        /// Performs post-deserialization initialization - that is convert data in xml schema to useful information
        /// </summary>
        /// <param name="definition"></param>
        /// <exception cref="Exception">xsd:anytype fields not converted</exception>
        private static void InitDefinition(definition definition)
        {
            try
            {
                if (definition.plugin != null)
                {
                    foreach (definitionPlugin plugin in definition.plugin)
                    {
                        // Plugins without capabilities, and capability lists with no entries, are
                        // skipped.
                        if (plugin.capabilities != null && plugin.capabilities.capability != null)
                        {
                            foreach (capabilityType capability in plugin.capabilities.capability)
                            {
                                // Only data capabilities carry values to convert. Enumeration
                                // capabilities are left as deserialized.
                                if (capability.type == capabilityTypeType.data)
                                {
                                    InitCapabilityData(capability);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Convert a xsd:anytype to a datatype
        /// </summary>
        /// <param name="data">XmlElement[] instance with xsd:anytype data</param>
        /// <param name="t">Type to convert to</param>
        /// <param name="dt">Datatype to convert to</param>
        /// <returns>data</returns>
        private static object InitCapabilityData(object data, System.Type t, dataTypeDatatype dt)
        {
            // An xsd:anyType element deserializes as an XmlNode array, and only the first node's
            // Value is used. For example, "2.5" with a double datatype becomes 2.5, parsed with
            // the invariant culture so the decimal separator is always a dot. A value that is not
            // an array is returned unchanged.
            if (data is System.Array && data != null &&
                ((System.Xml.XmlNode[])data)[0].Value != null)
            {
                if (dt == dataTypeDatatype.base64binary)
                {
                    data = System.Convert.FromBase64String(((System.Xml.XmlNode[])data)[0].Value.ToString());
                }
                else
                {
                    data = System.Convert.ChangeType(((System.Xml.XmlNode[])data)[0].Value.ToString(),
                        t, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            return data;
        }

        /// <summary>
        /// Convert data types of schema data
        /// </summary>
        /// <param name="ct"></param>
        private static void InitCapabilityData(capabilityType ct)
        {
            if (ct.type == capabilityTypeType.data)
            {
                // A capability of type data is expected to hold a dataType element in Item. Any
                // other item type makes this cast throw InvalidCastException.
                dataType data = (dataType)ct.Item;
                // All four value fields are converted to the same system type, taken from the
                // capability's single datatype.
                System.Type t = SchemaTypeToType(data.datatype);
                data.defaultvalue = InitCapabilityData(data.defaultvalue, t, data.datatype);
                data.minvalue = InitCapabilityData(data.minvalue, t, data.datatype);
                data.maxvalue = InitCapabilityData(data.maxvalue, t, data.datatype);
                data.resolution = InitCapabilityData(data.resolution, t, data.datatype);
            }
        }

        /// <summary>
        /// Convert from schema data type to system types.
        /// </summary>
        /// <param name="dataType">schema data type</param>
        /// <returns>type</returns>
        public static Type SchemaTypeToType(dataTypeDatatype dataType)
        {
            Type type = null;

            // Each schema datatype maps to one system type. A datatype with no case here yields
            // null.
            switch (dataType)
            {
                case dataTypeDatatype.@int:
                    type = typeof(int);
                    break;
                case dataTypeDatatype.base64binary:
                    // base64binary maps to byte[], even though the schema carries it as text.
                    type = typeof(byte[]); //really schema spec is actually a byte array as string
                    break;
                case dataTypeDatatype.boolean:
                    type = typeof(bool);
                    break;
                case dataTypeDatatype.dateTime:
                    type = typeof(DateTime);
                    break;
                case dataTypeDatatype.@double:
                    type = typeof(double);
                    break;
                case dataTypeDatatype.@float:
                    type = typeof(float);
                    break;
                case dataTypeDatatype.@string:
                    type = typeof(string);
                    break;
            }
            return type;
        }

    }

    /// <summary>
    /// Definition of a single plugin, wrapping the corresponding xml schema data.
    /// </summary>
    public class PluginDefinition
    {
        private definitionPlugin _definitionPlugin;

        /// <summary>
        /// Create the plugin definition instance from xml schema data.
        /// </summary>
        /// <param name="definitionPlugin"></param>
        public PluginDefinition(definitionPlugin definitionPlugin)
        {
            _definitionPlugin = definitionPlugin;
        }

        /// <summary>
        /// Return the source data of this plugin definition, as a xml schema instance.
        /// </summary>
        public definitionPlugin Base
        {
            get
            {
                return _definitionPlugin;
            }
        }
    }
}
