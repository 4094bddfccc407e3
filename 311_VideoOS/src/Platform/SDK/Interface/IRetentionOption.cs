namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Defines the retention option contract.
    /// </summary>
    public interface IRetentionOption
    {
        /// <summary>
        /// Gets or sets the type of the retention option.
        /// <seealso cref="RetentionOptionType"/> <seealso cref="Configuration.RetentionOptionType"/>
        /// </summary>
        RetentionOptionType RetentionOptionType { get; set; }

        /// <summary>
        /// Gets or sets the retention units.
        /// </summary>
        int RetentionUnits { get; set; }
    }
}
