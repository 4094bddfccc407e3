namespace VideoOS.LPRPlugin.Communication
{
    /// <summary>
    /// Key/value property of a license plate list entry
    /// </summary>
    public class PropertyInfo
    {
        /// <summary>
        /// Key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        public string Value { get; set; }
    }
}
