namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataItemString is a generic class that can hold a string type value.
    /// </summary>
    public class MessageDataItemString : MessageDataItem 
    {
        /// <summary>
        /// The default value. The value returned by the Value property when the data item was created with the default constructor.
        /// </summary>
        public static string DefaultValue => null;

        /// <summary>
        /// Creates a new MessageDataItemString instance holding the value and specified key.
        /// </summary>
        /// <param name="keyName">The MessageDataItem key.</param>
        /// <param name="value">The value to hold in the message data item.</param>
        public MessageDataItemString(
            string keyName,
            string value)
            : base(
                keyName,
                value)
        { }

        /// <summary>
        /// Tries to parse and hydrate a string and set it as the Value in this message data item.
        /// </summary>
        /// <param name="value">The string to hydrate.</param>
        /// <returns>True in all cases.</returns>
        /// <exception cref="InvalidOperationException">Thrown if called when when the IsValueFromConstructor property is not true.</exception>
        public override bool TrySetValue(string value)
        {
            // Any string is accepted, including null and empty, so this always reports success
            // unless the base setter throws.
            Value = value;
            return true;
        }
    }
}
