namespace VideoOS.Platform.Util.ToolkitXmlProviders
{
    /// <summary>
    /// Base xml provider for configuring MediaProcessing source
    /// </summary>
    public abstract class MediaProcessingToolkitXmlProvider : BaseToolkitXmlProvider
    {
        /// <summary>
        /// All media processing providers share MediaProcessing/Source, so chained ones nest inside
        /// a single config section.
        /// </summary>
        public override ToolkitProviders ToolkitProvider => ToolkitProviders.MediaProcessing;

        public override ToolkitTypes ToolkitType => ToolkitTypes.Source;
    }
}
