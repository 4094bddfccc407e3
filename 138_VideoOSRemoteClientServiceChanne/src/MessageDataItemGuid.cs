using System;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Base for MessageDataItems that hold a Guid type value.
    /// </summary>
    public abstract class MessageDataItemGuid : MessageDataItem
    {
        /// <summary>
        /// The default value. The value returned by the Value property when the data item was created with the default constructor.
        /// </summary>
        public static Guid DefaultValue => Guid.Empty;

        /// <summary>
        /// Creates a new MessageDataItemGuid instance holding the value.
        /// </summary> 
        /// <param name="keyName">The key for this MessageDataItem.</param>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemGuid(
            string keyName,
            Guid value) : base(
                keyName,
                DeHydrateValue(value))
        { }

        /// <summary>
        /// Parses a string value and created a Guid.
        /// </summary>
        /// <param name="value">The string value to parse.</param>
        /// <returns>The created Guid.</returns>
        private static Guid HydrateValue(
            string value)
        {
            // The Guid constructor throws FormatException for a malformed string, so the Value
            // getter throws if the stored text is not a Guid.
            return new Guid(value);
        }

        /// <summary>
        /// Creates a string value from a Guid.
        /// </summary>
        /// <param name="value">The Guid value.</param>
        /// <returns>The string value corresponding to the Guid.</returns>
        public static string DeHydrateValue(
            Guid value)
        {
            // This uses the default "D" format, for example 00000000-0000-0000-0000-000000000000
            // for Guid.Empty, which the Guid constructor parses back.
            return value.ToString();
        }

        /// <summary>
        /// Gets or sets the Guid value.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown if the specified value is not valid.</exception>
        public Guid Value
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
        /// Tries to parse a string and and hydrates it to a Guid.
        /// </summary>
        /// <param name="value">The string to hydrate.</param>
        /// <param name="configID">The hydrated Guid.</param>
        /// <returns>True if the specified string could be hydrated, otherwise false.</returns>
        public static bool TryCreateValue(
            string value,
            out Guid configID)
        {
            // GuidUtil.GuidTryParse is used as the guard so that HydrateValue is only reached with
            // text that already parsed; the Guid it writes out is then replaced by the hydrated
            // one.
            if (SCH.Base.GuidUtil.GuidTryParse(value, out configID))
            {
                configID = HydrateValue(value);
                return true;
            }
            // On failure the result is Guid.Empty, the same as DefaultValue, so only the return
            // value shows whether parsing worked.
            configID = Guid.Empty;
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
            if (TryCreateValue(value, out Guid guidValue))
            {
                Value = guidValue;
                return true;
            }
            return false;
        }
    }
}
