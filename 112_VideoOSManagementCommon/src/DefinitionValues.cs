namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains the values extracted from the definition xml
    /// </summary>
    public class DefinitionValues
    {
        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [occurs globally].
        /// </summary>
        public bool OccursGlobally { get; set; }
    }
}
