namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Defines the retention setting info contract.
    /// </summary>
    public interface IRetentionSettingInfo
    {
        /// <summary>
        /// Gets or sets all the retention options.
        /// </summary>
        IRetentionOption[] RetentionOptions { get; set; }
    }
}
