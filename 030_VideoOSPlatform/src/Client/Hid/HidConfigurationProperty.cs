namespace VideoOS.Platform.Client.Hid
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Text;

    /// <summary>
    /// Represents a configuration property that describes and contains a configured value for a single configurable HID trigger value.
    /// </summary>
    [DataContract]
    public abstract class HidConfigurationProperty
    {
        /// <summary>
        /// Get the id of of this HID configuration property. In most cases this is identical to the ID of the HID trigger that this property is used for.
        /// </summary>
        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>
        /// Gets the display name of this HID configuration. In most cases this is identical to the name of the HID trigger.
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Optional. Used to set a value that is displayed in a tooltip in the HID configuration editor.
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// Only types in this assembly can derive from this class, so the set of property kinds is
        /// closed. It matches the KnownTypes list in the serializer.
        /// </summary>
        internal HidConfigurationProperty(Guid id, string name)
        {
            // Only Id and Value are data members. Name, ToolTip, PlaceholderText and EnumOptions
            // are not written to the XML and come back null after deserialization, because
            // DataContractSerializer does not run constructors.
            Id = id;
            Name = name;
        }
    }

    /// <summary>
    /// Represents a configuration property that contains a string value for a HID trigger.
    /// </summary>
    [DataContract]
    public sealed class HidStringConfigurationProperty : HidConfigurationProperty
    {
        /// <summary>
        /// The string value configured for a HID trigger.
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Optional. Used to set a text that is displayed in the HID configuration editor until the string value is set.
        /// </summary>
        public string PlaceholderText { get; set; }

        /// <summary>
        /// Create a new instance of a HidStringConfigurationProperty.
        /// </summary>
        /// <param name="id">The id of this HID configuration property.</param>
        /// <param name="name">The display name of this HID configuration property.</param>
        public HidStringConfigurationProperty(Guid id, string name) : base(id, name)
        {
        }

        public override string ToString()
        {
            // This returns null while Value is unset.
            return Value;
        }
    }

    /// <summary>
    /// Represents a configuration property that contains a value from a set of defined options/strings for a HID trigger.
    /// </summary>
    [DataContract]
    public sealed class HidEnumConfigurationProperty : HidConfigurationProperty
    {
        /// <summary>
        /// A string array that contains the defined options for this HID trigger
        /// </summary>
        public string[] EnumOptions { get; private set; }

        /// <summary>
        /// The selected option value
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Optional. Used to set a text that is displayed in the HID configuration editor until the string value is set.
        /// </summary>
        public string PlaceholderText { get; set; }

        /// <summary>
        /// Create a new instance of a HidEnumConfigurationProperty.
        /// </summary>
        /// <param name="id">The id of this HID configuration property.</param>
        /// <param name="name">The display name of this HID configuration property.</param>
        /// <param name="enumOptions">A string array that contains the defined options for this HID trigger.</param>
        public HidEnumConfigurationProperty(Guid id, string name, params string[] enumOptions) : base(id, name)
        {
            // With params and no options given, this is an empty array. After deserialization it
            // is null, because it is not a data member.
            EnumOptions = enumOptions;
        }

        public override string ToString()
        {
            // This returns null while no option is selected. Nothing checks that Value is one of
            // EnumOptions.
            return Value;
        }
    }

    /// <summary>
    /// Represents a configuration property that contains a boolean value for a HID trigger.
    /// </summary>
    [DataContract]
    public sealed class HidBoolConfigurationProperty : HidConfigurationProperty
    {
        /// <summary>
        /// The bool value configured for a HID trigger.
        /// </summary>
        [DataMember]
        public bool Value { get; set; }

        /// <summary>
        /// Create a new instance of a HidBoolConfigurationProperty.
        /// </summary>
        /// <param name="id">The id of this HID configuration property.</param>
        /// <param name="name">The display name of this HID configuration property.</param>
        public HidBoolConfigurationProperty(Guid id, string name) : base(id, name)
        {
        }

        public override string ToString()
        {
            // The invariant culture gives "True" or "False" regardless of the user's locale.
            return Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Represents a configuration property that contains an int value for a HID trigger.
    /// </summary>
    [DataContract]
    public sealed class HidIntConfigurationProperty : HidConfigurationProperty
    {
        /// <summary>
        /// The int value configured for a HID trigger.
        /// </summary>
        [DataMember]
        public int Value { get; set; }

        /// <summary>
        /// Optional. Used to set a text that is displayed in the HID configuration editor until the int value is set.
        /// </summary>
        public string PlaceholderText { get; set; }

        /// <summary>
        /// Create a new instance of a HidIntConfigurationProperty.
        /// </summary>
        /// <param name="id">The id of this HID configuration property.</param>
        /// <param name="name">The display name of this HID configuration property.</param>
        public HidIntConfigurationProperty(Guid id, string name) : base(id, name)
        {
        }

        public override string ToString()
        {
            // The invariant culture gives plain digits with a leading minus, for example "-5", and
            // no group separators.
            return Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// This class is required to be able to serialize/deserialize HID configurations.
    /// </summary>
    [DataContract]
    internal class HidConfigurationPropertyCollection
    {
        /// <summary>
        /// The plugin and instance ids are stored with the properties so that a saved configuration
        /// can be matched back to its owner.
        /// </summary>
        [DataMember]
        public Guid PluginId { get; private set; }

        [DataMember]
        public Guid InstanceId { get; private set; }

        /// <summary>
        /// The array is typed by the base class, so the serializer can only handle the subclasses
        /// listed in KnownTypes.
        /// </summary>
        [DataMember]
        public HidConfigurationProperty[] Properties { get; private set; }

        public HidConfigurationPropertyCollection(Guid pluginId, Guid instanceId, params HidConfigurationProperty[] properties)
        {
            PluginId = pluginId;
            InstanceId = instanceId;
            Properties = properties;
        }
    }

    internal class HidConfigurationPropertySerializer
    {
        /// <summary>
        /// Each concrete property type must be listed here. A new subclass left off this list makes
        /// serialization and deserialization throw.
        /// </summary>
        private static readonly Type[] KnownTypes = new Type[] { typeof(HidStringConfigurationProperty), typeof(HidEnumConfigurationProperty), typeof(HidIntConfigurationProperty), typeof(HidBoolConfigurationProperty) };
        /// <summary>
        /// The serializer is created once and shared, which avoids building the contract on every
        /// call.
        /// </summary>
        private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(HidConfigurationPropertyCollection), KnownTypes);

        public static string Serialize(HidConfigurationPropertyCollection collection)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.WriteObject(stream, collection);
                // The XML bytes are written as UTF-8, and Deserialize decodes with the same
                // encoding, so the text round-trips.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static HidConfigurationPropertyCollection Deserialize(string xml)
        {
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                // Malformed XML, or a root element that is not this collection, throws instead of
                // returning null.
                return (HidConfigurationPropertyCollection)Serializer.ReadObject(stream);
            }
        }
    }
}
