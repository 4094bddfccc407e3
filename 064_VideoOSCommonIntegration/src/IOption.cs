namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Represents a selectable option.
    /// </summary>
    public interface IOption
    {
        /// <summary>
        /// Gets or sets the id of the option.
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// Gets or sets the display name of the option.
        /// </summary>
        string DisplayName { get; set; }
    }
}
