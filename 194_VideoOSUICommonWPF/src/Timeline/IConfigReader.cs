namespace VideoOS.UI.Common.WPF.Timeline
{
    /// <summary>
    /// Config reader interface intended to retreave global values used by timeline system.
    /// </summary>
    public interface IConfigReader
    {
        /// <summary>
        /// Get global config object with a certain key.
        /// </summary>
        object GetConfig(string configKey);
    }
}
