using System;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataItemDeviceType is used with MessageDataDeviceChanged to hold the type of device.
    /// </summary>
    public class MessageDataItemDeviceType : MessageDataItem
    {
        /// <summary>
        /// MessageDataItem key.
        /// </summary>
        public const string KeyName = "DeviceType";


        /// <summary>
        /// The default MessageDataItemDeviceType value.
        /// </summary>
        public static DeviceTypeEnum DefaultValue => DeviceTypeEnum.Camera;

        /// <summary>
        /// Creates a new MessageDataItemDeviceType instance holding the speficied DeviceTypeEnum.
        /// </summary>
        /// <param name="value">The value to hold in the message data item.</param>
        /// <exception cref="ArgumentException">Thrown if the specified value is not valid.</exception>
        public MessageDataItemDeviceType(
            DeviceTypeEnum value) : base(
                KeyName,
                DeHydrateValue(value))
        { }

        /// <summary>
        /// Creates a new MessageDataItemDeviceType instance holding the default value.
        /// </summary>
        public MessageDataItemDeviceType()
            : this(DefaultValue)
        { }

        /// <summary>
        /// Parses a stringvalue and created a DeviceTypeEnum.
        /// </summary>
        /// <remarks>
        /// The parsing is case insesitive ('camera' works the same as 'Camera' and 'CAMERA').
        /// </remarks>
        /// <param name="value">The string value to parse.</param>
        /// <returns>The created DeviceTypeEnum.</returns>
        private static DeviceTypeEnum HydrateValue(
            string value)
        {
            // Enum.Parse also accepts a numeric string or a comma-separated list of names, and
            // throws ArgumentException for anything else, so the Value getter can throw if the
            // stored string was never validated.
            return
                (DeviceTypeEnum)
                    Enum.Parse(
                        typeof(DeviceTypeEnum),
                        value,
                        true);
        }

        /// <summary>
        /// Creates a string value from a DeviceTypeEnum.
        /// </summary>
        /// <param name="value">The DeviceTypeEnum value.</param>
        /// <returns>The string value corresponding to the DeviceTypeEnum.</returns>
        private static string DeHydrateValue(
            DeviceTypeEnum value)
        {
            // The enum name is what gets stored, so HydrateValue can read it back; a value with no
            // defined name is stored as its number.
            return value.ToString();
        }

        /// <summary>
        /// Gets or sets the DeviceTypeEnum type value.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown if the specified value is not valid.</exception>
        public DeviceTypeEnum Value
        {
            get
            {
                // The stored string is parsed again on every read rather than cached, so a bad
                // stored string throws here each time, not at construction.
                return HydrateValue(base.Value);
            }
            set
            {
                base.Value = DeHydrateValue(value);
            }
        }

        /// <summary>
        /// Tries to parse a string and and hydrates it to a DeviceTypeEnum.
        /// </summary>
        /// <param name="value">The string to hydrate.</param>
        /// <param name="deviceType">The hydrated DeviceTypeEnum.</param>
        /// <returns>True if the specified string could be hydrated, otherwise false.</returns>
        public static bool TryCreateValue(
            string value,
            out DeviceTypeEnum deviceType)
        {
            // The name is checked with EnumUtil.IsDefined before HydrateValue is called, so this
            // path returns false instead of letting Enum.Parse throw.
            if (VideoOS.SCH.Base.EnumUtil.IsDefined(typeof(DeviceTypeEnum), value))
            {
                deviceType = HydrateValue(value);
                return true;
            }
            // On failure the out value is Camera, the same as DefaultValue, so callers must use
            // the return value rather than the out value to tell a miss from a real Camera.
            deviceType = DefaultValue;
            return false;
        }

        /// <summary>
        /// Tries to parse and hydrate a string and set it as the Value in this message data item.
        /// </summary>
        /// <param name="value">The string to hydrate.</param>
        /// <returns>True if the specified string could be hydrated and set as this message data items value, otherwise false.</returns>
        /// <exception cref="InvalidOperationException">Thrown if called when when the IsValueFromConstructor property is not true.</exception>
        public override bool TrySetValue(
            string value)
        {
            if (TryCreateValue(value, out DeviceTypeEnum deviceType))
            {
                // Setting Value goes through the base setter, which is documented to throw
                // InvalidOperationException once IsValueFromConstructor is no longer true.
                Value = deviceType;
                return true;
            }
            return false;
        }
    }
}
