using VideoOS.SCH.Base;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// This class represents a message item of type <c>ConfigChangeEnum</c>.
    /// </summary>
    /// <seealso cref="ConfigChangeEnum"/>
    public class MessageDataItemConfigChange : MessageDataItem
    {
        /// <summary>
        /// The constant "ConfigChange", the registered name of this property in a message.
        /// This is a protocol type, not an Enum name in a particular client API.
        /// </summary>
        public const string KeyName = "ConfigChange";

        /// <summary>
        /// This is a constant, since it is a required message item.
        /// </summary>
        public static ConfigChangeEnum DefaultValue { get { return ConfigChangeEnum.Updated; } }

        /// <summary>
        /// Constructer with specific value to use.
        /// </summary>
        /// <param name="value"></param>
        public MessageDataItemConfigChange(ConfigChangeEnum value) :
            base(KeyName, DeHydrateValue(value))
        {
        }

        /// <summary>
        /// Default constructor, initialize <c>Value</c> with <c>DefaultValue</c>.
        /// </summary>
        public MessageDataItemConfigChange() :
            this(DefaultValue)
        {
        }

        /// <summary>
        /// The parse ignores case, so "updated" and "Updated" give the same value; a name that is
        /// not defined makes Enum.Parse throw.
        /// </summary>
        internal static ConfigChangeEnum HydrateValue(string value)
        {
            // The Value getter relies on base.Value always holding a valid name, which the
            // constructor and setters ensure.
            return (ConfigChangeEnum)System.Enum.Parse(typeof(ConfigChangeEnum), value, true);
        }

        /// <summary>
        /// The stored form is the enum name, for example ConfigChangeEnum.Updated becomes
        /// "Updated".
        /// </summary>
        internal static string DeHydrateValue(ConfigChangeEnum value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Strongly typed Value property for this message item data type.
        /// </summary>
        /// <seealso cref="MessageDataItem.Value"/>
        public ConfigChangeEnum Value
        {
            get
            {
                return HydrateValue(base.Value);
            }

            set
            {
                base.Value = DeHydrateValue(value);
            }
        }

        /// <summary>
        /// Utility function to create a <c>ConfigChangeEnum</c> object from a string.
        /// </summary>
        /// <param name="value">The string containing the value to convert.</param>
        /// <param name="configChange">On return this parameter will contain the converted value if conversion was successful,
        /// OR it contains a default value of <c>ConfigChangeEnum.Added</c> if the conversion failed.</param>
        /// <returns>True if the string could be converted, false otherwise.</returns>
        public static bool TryCreateValue(string value, out ConfigChangeEnum configChange)
        {
            // The value is checked before parsing, so an unknown name returns false instead of
            // making Enum.Parse throw.
            if (EnumUtil.IsDefined(typeof(ConfigChangeEnum), value))
            {
                configChange = HydrateValue(value);

                return true;
            }

            // On failure the out value is Added, not the class default Updated; callers have to
            // look at the return value, not this value.
            configChange = ConfigChangeEnum.Added;

            return false;
        }

        /// <summary>
        /// This method will try to set the value of an instance of this class from a string.
        /// </summary>
        /// <param name="value">The string to set from.</param>
        /// <returns>true if the object's value was successfully set, false otherwise.</returns>
        public override bool TrySetValue(string value)
        {
            ConfigChangeEnum convertedValue;
            // An invalid string leaves the current value and the IsValueFromConstructor flag as
            // they were.
            if (TryCreateValue(value, out convertedValue))
            {
                Value = convertedValue;
                return true;
            }
            return false;
        }
    }
}
