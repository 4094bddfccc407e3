namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Theme types
    /// </summary>
    public enum ThemeType
    {
        /// <summary>
        /// Use the Dark theme
        /// </summary>
        Dark,
        /// <summary>
        /// use the Light theme
        /// </summary>
        Light
    }
}
