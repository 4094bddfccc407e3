using VideoOS.SCH.Base;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This class represents a message item of type <c>DeviceTypeEnum</c>.
    /// </summary>
    public class MessageDataItemDeviceType : MessageDataItem
    {
        /// <summary>
        /// A constant, because this is required to be set in the <c>MessageDataItem</c> contructor.
        /// </summary>
        public static DeviceTypeEnum DefaultValue { get { return DeviceTypeEnum.Camera; } }

        /// <summary>
        /// The constant "DeviceType", the registered name of this property in a message.
        /// This is a protocol type, not an Enum name in a particular client API.
        /// </summary>
        public const string KeyName = "DeviceType";

        /// <summary>
        /// Constructer with specific value to use.
        /// </summary>
        /// <param name="value"></param>
        public MessageDataItemDeviceType(DeviceTypeEnum value) :
            base(KeyName, DeHydrateValue(value))
        {
        }

        /// <summary>
        /// Default constructor - initialize <c>Value</c> with <c>DefaultValue</c>
        /// </summary>
        public MessageDataItemDeviceType() :
            this(DefaultValue)
        {
        }

        /// <summary>
        /// The parse ignores case; an undefined name throws, so TryCreateValue checks the name
        /// before calling this.
        /// </summary>
        static DeviceTypeEnum HydrateValue(string value)
        {
            return (DeviceTypeEnum)System.Enum.Parse(typeof(DeviceTypeEnum), value, true);
        }

        /// <summary>
        /// The name is what gets stored, for example DeviceTypeEnum.Camera becomes "Camera".
        /// </summary>
        static string DeHydrateValue(DeviceTypeEnum value)
        {
            return value.ToString();
        }

        /// <summary>
        /// A stongly typed exposure of this message item data property.
        /// </summary>
        public DeviceTypeEnum Value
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
        /// Utility function to create a <c>DeviceTypeEnum</c> object from a string.
        /// </summary>
        /// <param name="value">The string containing the value to convert.</param>
        /// <param name="deviceType">On return this parameter will contain the converted value if conversion was successful,
        /// OR it contains a default value of <c>DeviceTypeEnum.Camera</c> if the conversion failed.</param>
        /// <returns>True if the string could be converted, false otherwise.</returns>
        public static bool TryCreateValue(string value, out DeviceTypeEnum deviceType)
        {
            // Checking first keeps Enum.Parse from throwing on names that are not defined.
            if (EnumUtil.IsDefined(typeof(DeviceTypeEnum), value))
            {
                deviceType = HydrateValue(value);

                return true;
            }

            // On failure the out value is DefaultValue, which is Camera, and that is also a valid
            // value, so only the return value tells success from failure.
            deviceType = DefaultValue;

            return false;
        }

        /// <summary>
        /// This method will try to set the value of an instance of this class from a string.
        /// </summary>
        /// <param name="value">The string to set from.</param>
        /// <returns>true if the object's value was successfully set, false otherwise.</returns>
        public override bool TrySetValue(string value)
        {
            DeviceTypeEnum convertedValue;
            // A rejected string leaves both the value and the flag as they were.
            if (TryCreateValue(value, out convertedValue))
            {
                Value = convertedValue;
                return true;
            }
            return false;
        }
    }
}
