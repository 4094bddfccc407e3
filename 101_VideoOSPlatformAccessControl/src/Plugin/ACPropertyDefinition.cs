using System.Collections.Generic;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Value class defining a propertydefinition
    /// </summary>
	public sealed class ACPropertyDefinition
    {
        /// <summary>
        /// The property name visible to the end user
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// The key that is used to identify the property
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Default value if the end-user doesn't specify a value
        /// </summary>
        public string DefaultValue { get; private set; }

        /// <summary>
        /// Define the importance of a field. Required or Optional
        /// </summary>
        public int Importance { get; private set; }

        /// <summary>
        /// Set to true if change of value will require reconnect to the the access control system.
        /// For instance hostname, port and similar.
        /// </summary>
        public bool RequireReconnect { get; private set; }

        /// <summary>
        /// Internal help text describing the usage of the property
        /// </summary>
        public string ToolTip { get; private set; }

        /// <summary>
        /// Defines the type if the property. Must be one of ACValueTypes.
        /// Must not be empty.
        /// </summary>
        public string ValueType { get; private set; }

        /// <summary>
        /// Defines values configurable per value type. Only in use for certain value types.
        /// May be empty.
        /// </summary>
        public IEnumerable<ACProperty> ValueTypeProperties { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ACPropertyDefinition(string key, string displayName, string defaultValue, int importance, bool requireReconnect, string toolTip, string valueType, IEnumerable<ACProperty> valueTypeProperties)
        {
            // No argument is validated. Importance is not checked against ACImportance, and
            // ValueType is not checked against ACValueTypes.
            DisplayName = displayName;
            Key = key;
            DefaultValue = defaultValue;
            Importance = importance;
            RequireReconnect = requireReconnect;
            ToolTip = toolTip;
            ValueType = valueType;
            // Null becomes an empty read-only list, which matches "may be empty" for types that
            // use no value type properties.
            ValueTypeProperties = new List<ACProperty>(valueTypeProperties ?? new List<ACProperty>()).AsReadOnly();

        }
    }

    /// <summary>
    /// Defines static constants defining avaiable value types
    /// </summary>
    public sealed class ACValueTypes
    {

        /// <summary>
        /// Value type string
        /// </summary>
        public const string StringType = "StringType";

        /// <summary>
        /// Value type password string
        /// </summary>
        public const string PasswordStringType = "PasswordStringType";

        /// <summary>
        /// Value type bool
        /// </summary>
        public const string BoolType = "BoolType";

        /// <summary>
        /// Value type integer
        /// </summary>
        public const string IntType = "IntType";

        /// <summary>
        /// Value type enum
        /// </summary>
        public const string EnumType = "EnumType";
    }

    /// <summary>
    /// Defines static constants defining available value type properties
    /// </summary>
    public sealed class ACValueTypeProperties
    {
        /// <summary>
        /// Minimum length (StringType)
        /// </summary>
        public const string StringTypeMinLength = "StringTypeMinLength";

        /// <summary>
        /// Maxmimum length (StringType)
        /// </summary>
        public const string StringTypeMaxLength = "StringTypeMaxLength";

        /// <summary>
        /// Minimum length (PasswordStringType)
        /// </summary>
        public const string PasswordStringTypeMinLength = "PasswordStringTypeMinLength";

        /// <summary>
        /// Maximum length (PasswordStringType)
        /// </summary>
        public const string PasswordStringTypeMaxLength = "PasswordStringTypeMaxLength";

        /// <summary>
        /// Minimum value (IntType)
        /// </summary>
        public const string IntTypeMinValue = "IntTypeMinValue";

        /// <summary>
        /// Maximum value (IntType)
        /// </summary>
        public const string IntTypeMaxValue = "IntTypeMaxValue";

        /// <summary>
        /// Enum value key (EnumType)
        /// </summary>
        public const string EnumTypeValueKey = "EnumTypeValueKey";

        /// <summary>
        /// Enum value (EnumType)
        /// </summary>
        public const string EnumTypeValueDisplayNamePrefix = "EnumTypeValueDisplayNamePrefix_";
    }

    /// <summary>
    /// Defines static constants defining Importance. 
    /// </summary>
    public sealed class ACImportance
    {
        /// <summary>
        /// This field is required.
        /// </summary>
        public const int Required = 0;

        /// <summary>
        /// This field is optional
        /// </summary>
        public const int Optional = 1;

    }
}
