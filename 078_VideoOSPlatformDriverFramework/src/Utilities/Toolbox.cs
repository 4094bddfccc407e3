namespace VideoOS.Platform.DriverFramework.Utilities
{
    /// <summary>
    /// A library of utilities available to drivers
    /// </summary>
    public static class Toolbox
    {
        /// <summary>
        /// Gets the log.
        /// </summary>
        /// <value>The log.</value>
        public static ILog Log { get; internal set; }
    }
}
