namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Property keys for the AVI export compressor settings. The strings are stored and looked up
    /// by name, so renaming one orphans any existing values.
    /// </summary>
    internal static class CompressorPropertyDefinitions
    {
        /// <summary>
        /// AVI generation data
        /// </summary>
        internal const string AviGenerationHandler = "AviGenerationHandler";
        /// <summary>
        /// AVI generation data
        /// </summary>
        internal const string AviGenerationFlags = "AviGenerationFlags";
        /// <summary>
        /// AVI generation data
        /// </summary>
        internal const string AviGenerationQuality = "AviGenerationQuality";
        /// <summary>
        /// AVI generation data
        /// </summary>
        internal const string AviGenerationKeyFrames = "AviGenerationKeyFrames";
        /// <summary>
        /// AVI generation data
        /// </summary>
        internal const string AviGenerationDataRate = "AviGenerationDataRate";
        /// <summary>
        /// AVI generation data
        /// </summary>
        internal const string AviGenerationConfigData = "AviGenerationConfigData";
        /// <summary>
        /// Selected
        /// </summary>
        internal const string AviGenerationSelected = "AviGenerationSelected";

    }
}
