using System;
using System.Globalization;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Base for MessageDataItems that hold a DateTime type value.
    /// </summary>
    public abstract class MessageDataItemDateTime : MessageDataItem
    {
        /// <summary>
        /// The default value. The value returned by the Value property when the data item was created with the default constructor.
        /// </summary>
        public static DateTime DefaultValue => DateTime.MinValue;

        /// <summary>
        /// Creates a new MessageDataItemDateTime instance holding the value.
        /// </summary>
        /// <param name="keyName">The key for this MessageDataItem.</param>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemDateTime(
            string keyName,
            DateTime value) : base(
                keyName,
                DeHydrateValue(value))
        { }

        /// <summary>
        /// Parses a string value and creates a DateTime.
        /// </summary>
        private static DateTime HydrateValue(
            string value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        /// <summary>
        /// Creates a string value from a DateTime, in the round-trip format that keeps its kind.
        /// </summary>
        public static string DeHydrateValue(
            DateTime value)
        {
            return value.ToString("o", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets the DateTime value.
        /// </summary>
        public DateTime Value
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
        /// Tries to parse a string and hydrates it to a DateTime.
        /// </summary>
        /// <returns>True if the specified string could be hydrated, otherwise false.</returns>
        public static bool TryCreateValue(
            string value,
            out DateTime dateTime)
        {
            if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dateTime))
            {
                return true;
            }
            dateTime = DefaultValue;
            return false;
        }

        /// <summary>
        /// Tries to parse and hydrate a string and set it as the Value in this message data item.
        /// </summary>
        public override bool TrySetValue(
            string value)
        {
            if (TryCreateValue(value, out DateTime dateTimeValue))
            {
                Value = dateTimeValue;
                return true;
            }
            return false;
        }
    }
}
