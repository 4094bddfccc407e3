namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// Factory for creating <see cref="IHttpSysConfig"/> and <see cref="IHttpSysConfigReader"/>
    /// </summary>
    public interface IHttpSysConfigFactory
    {
        /// <summary>
        /// Creates HttpSysConfiguration
        /// </summary>
        IHttpSysConfig CreateConfig();

        /// <summary>
        /// Creates HttpSysConfigReader
        /// </summary>
        IHttpSysConfigReader CreateConfigReader();
    }
}
