namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// This class represents a message item of type <c>string</c>.
    /// </summary>
    /// <seealso cref="MessageDataGeneric" />
    public class MessageDataItemString : MessageDataItem
    {
        /// <summary>
        /// A constant for the default value of a message item of this type.
        /// </summary>
        public static string DefaultValue
        {
            // DefaultValue is null, so a string item built with it holds no value at all, not an
            // empty string.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// This constructor allows a key name to be specified.  This is useful for testing and derived classes.
        /// </summary>
        /// <param name="keyName">A protocol specified name for this property.
        /// This is not an Enum name in a client API.</param>
        /// <param name="value">The initial value for this property.</param>
        public MessageDataItemString(string keyName, string value) :
            base(keyName, value)
        {
        }

        /// <summary>
        /// NOTE: This method will always return true, since you can create a string from any string.
        /// This method will try to set the value of an instance of this class from a string.
        /// </summary>
        /// <param name="value">The string to set from.</param>
        /// <returns>true if the object's value was successfully set, false otherwise.</returns>
        public override bool TrySetValue(string value)
        {
            // Any string is accepted, null included, so this never returns false; the assignment
            // also clears IsValueFromConstructor.
            Value = value;
            return true;
        }
    }
}
