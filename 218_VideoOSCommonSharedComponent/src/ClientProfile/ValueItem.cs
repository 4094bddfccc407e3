namespace VideoOS.Common.SharedComponent.ClientProfile
{
    /// <summary>
    /// An item in a comboboxes.
    /// </summary>
    public class ValueItem
    {
        /// <summary>
        /// The string displayed
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Key used to identify this items value.
        /// </summary>
        public string Key { get; set; }
    }
}
