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
        /// The archive file is named by the server's host name; its table is the device's.
        /// </summary>
        protected override void WriteTransformationStart(XmlWriter xw)
        {
            xw.WriteStartElement("table");
            xw.WriteElementString("name", string.IsNullOrEmpty(Fqid.ObjectIdString) ? Fqid.ObjectId.ToString() : Fqid.ObjectIdString);
            xw.WriteStartElement("bank");
            xw.WriteElementString("path", Fqid.ServerId.ServerHostname);
            xw.WriteEndElement(); //bank
            xw.WriteEndElement(); //table
        }

        /// <summary>
        /// An archive file has no connection to update.
        /// </summary>
        public override void UpdateConfiguration(System.Action<string, string> configurationUpdater)
        {
            throw new System.NotSupportedException();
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
