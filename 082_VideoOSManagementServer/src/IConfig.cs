namespace VideoOS.Management.Server
{
    /// <summary>
    /// Abstraction for Configuration AppSettings
    /// </summary>
    public interface IConfig
    {
        /// <summary>
        /// Get the appSetting value from the AppSettings
        /// </summary>
        /// <param name="name">key</param>
        /// <param name="defaultValue">tha value to be return if key is null</param>
        /// <returns>the appSetting value</returns>
        string GetAppSetting(string name, string defaultValue);
    }
}
