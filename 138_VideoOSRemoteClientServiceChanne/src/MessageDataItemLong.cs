using System.Globalization;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Base for MessageDataItems that holds a long type value.
    /// </summary>
    public abstract class MessageDataItemLong : MessageDataItem
    {
        /// <summary>
        /// The default value. The value returned by the Value property when the data item was created with the default constructor.
        /// </summary>
        public static long DefaultValue => -1;

        /// <summary>
        /// Creates a new MessageDataItemLong instance holding the value.
        /// </summary>  
        /// <param name="keyName">The key for this MessageDataItem.</param>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemLong(
            string keyName,
            long value) : base(
                keyName,
                DeHydrateValue(value))
        { }

        /// <summary>
        /// Parses a stringvalue and created a long.
        /// </summary>
        /// <param name="value">The string value to parse.</param>
        /// <returns>The created long.</returns>
        private static long HydrateValue(
            string value)
        {
            // The invariant culture keeps the text format independent of the client's locale, so
            // "-1" written by DeHydrateValue always reads back as -1.
            return long.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Creates a string value from a long.
        /// </summary>
        /// <param name="value">The Long value.</param>
        /// <returns>The string value corresponding to the long.</returns>
        public static string DeHydrateValue(
            long value)
        {
            // This is written with the invariant culture so HydrateValue, which also uses it,
            // reads the same text back.
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets the long type value.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown if the specified value is not valid.</exception>
        public long Value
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
        /// Tries to parse a string and and hydrates it to a long.
        /// </summary>
        /// <param name="value">The string to hydrate.</param>
        /// <param name="taskID">The hydrated long.</param>
        /// <returns>True if the specified string could be hydrated, otherwise false.</returns>
        public static bool TryCreateValue(
            string value,
            out long taskID)
        {
            // This TryParse uses the current culture while HydrateValue uses the invariant one, so
            // the guard and the parse that follows can judge the same text differently.
            if (long.TryParse(value, out taskID))
            {
                taskID = HydrateValue(value);
                return true;
            }
            // On failure the result is -1, matching DefaultValue, so a default item and a failed
            // parse give the same number.
            taskID = -1;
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
            // This fails for non-numbers and for values outside the long range, for example
            // "9223372036854775808".
            if (TryCreateValue(value, out long longValue))
            {
                Value = longValue;
                return true;
            }
            return false;
        }
    }
}
