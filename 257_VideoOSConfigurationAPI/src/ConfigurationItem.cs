namespace VideoOS.ConfigurationAPI
{
    using System.Runtime.Serialization;

    /// <summary>
    /// An item of the configuration as the Configuration API sends it: a path in the tree, its
    /// type and category, its properties, and its children when they are filled.
    /// </summary>
    [DataContract]
    public class ConfigurationItem
    {
        /// <summary>
        /// The child items; only complete when ChildrenFilled is true.
        /// </summary>
        [DataMember]
        public ConfigurationItem[] Children { get; set; }

        [DataMember]
        public bool ChildrenFilled { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public EnablePropertyInfo EnableProperty { get; set; }

        /// <summary>
        /// "Item", "ChildItem" or "Group".
        /// </summary>
        [DataMember]
        public string ItemCategory { get; set; }

        /// <summary>
        /// One of the ItemTypes strings.
        /// </summary>
        [DataMember]
        public string ItemType { get; set; }

        /// <summary>
        /// The methods that InvokeMethod accepts on this item.
        /// </summary>
        [DataMember]
        public string[] MethodIds { get; set; }

        [DataMember]
        public string ParentPath { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public Property[] Properties { get; set; }

        [DataMember]
        public string ServerCookie { get; set; }

        [DataMember]
        public int SortKey { get; set; }

        /// <summary>
        /// One of the UIHints strings.
        /// </summary>
        [DataMember]
        public string UIHint { get; set; }
    }

    /// <summary>
    /// One property of a configuration item: its key, its value as a string, and how a client
    /// shows and edits it.
    /// </summary>
    [DataContract]
    public class Property
    {
        public Property()
        {
        }

        public Property(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public Property(string key, string displayName, string value)
            : this(key, value)
        {
            DisplayName = displayName;
        }

        /// <summary>
        /// A property whose value is an array of strings (ValueType Array; the management server's
        /// (082) array properties).
        /// </summary>
        public Property(string key, string[] valueArray)
        {
            Key = key;
            ValueArray = valueArray;
        }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public bool IsSettable { get; set; }

        /// <summary>
        /// True when Value is the path of another item.
        /// </summary>
        [DataMember]
        public bool ItemReference { get; set; }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string SelectedValueTypeInfoName { get; set; }

        [DataMember]
        public bool ServerValidation { get; set; }

        [DataMember]
        public int SortKey { get; set; }

        [DataMember]
        public string ToolTipTranslationId { get; set; }

        [DataMember]
        public string TranslationId { get; set; }

        [DataMember]
        public int UIImportance { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string[] ValueArray { get; set; }

        /// <summary>
        /// One of the ValueTypes strings.
        /// </summary>
        [DataMember]
        public string ValueType { get; set; }

        /// <summary>
        /// The allowed values of an Enum, or the limits named by ValueTypeInfoNames.
        /// </summary>
        [DataMember]
        public ValueTypeInfo[] ValueTypeInfos { get; set; }
    }

    /// <summary>
    /// One allowed value of a property, or one limit of it (see ValueTypeInfoNames).
    /// </summary>
    [DataContract]
    public class ValueTypeInfo
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string TranslationId { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// The enabled state of an item and how a client shows it.
    /// </summary>
    [DataContract]
    public class EnablePropertyInfo
    {
        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public string TranslationId { get; set; }

        [DataMember]
        public bool UIToFollowEnabled { get; set; }
    }
}
