namespace VideoOS.Utilities.Windows.Http
{
    /// <summary>
    /// Url scheme being used
    /// </summary>
    public enum UrlScheme
    {
        /// <summary>
        /// Http
        /// </summary>
        Http,
        /// <summary>
        /// Https
        /// </summary>
        Https
    }
}
