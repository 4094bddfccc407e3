namespace VideoOS.Platform.SDK.Export.ToolkitXmlProviders
{
    using System.Xml;

    using VideoOS.Platform.Util.ToolkitXmlProviders;

    /// <summary>
    /// Reader chosen for local archive files; Fqid must be set before use.
    /// </summary>
    public class DbSourceXmlProvider: BaseToolkitXmlProvider
    {
        public FQID Fqid { get; set; }

        public override ToolkitProviders ToolkitProvider
        {
            get { return ToolkitProviders.DbSdk; }
        }

        public override ToolkitTypes ToolkitType
        {
            get { return ToolkitTypes.Source; }
        }

        /// <summary>
        /// Overridden as empty, so no closing transformation content is written for archive
        /// database sources.
        /// </summary>
        protected override void WriteTransformationEnd(XmlWriter xw)
        {
        }
    }
}
