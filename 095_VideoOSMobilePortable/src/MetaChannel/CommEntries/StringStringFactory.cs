namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Key/value pair factory type for String keys and values
    /// </summary>
    public class StringStringFactory : IKeyValueFactory<string, string>
    {
        /// <summary>
        /// Create a key from the key string
        /// </summary>
        public string CreateKey(string key)
        {
            // Identity mapping: keys and values pass through as plain strings.
            return key;
        }

        /// <summary>
        /// Create a value from the value string
        /// </summary>
        public string CreateValue(string value)
        {
            return value;
        }
    }
}
