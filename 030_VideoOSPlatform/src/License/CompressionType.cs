namespace VideoOS.Platform.License
{
    /// <summary>
    /// Compression used for license data.
    /// </summary>
    public enum CompressionType
    {
        /// <summary>No compression.</summary>
        None,
        /// <summary>Deflate compression.</summary>
        Deflate,
    }
}
