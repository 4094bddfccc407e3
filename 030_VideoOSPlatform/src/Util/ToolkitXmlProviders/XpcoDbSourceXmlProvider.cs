/*
 * Describes a table in a local database bank. The ServerHostname of Fqid is used as a directory
 * path, which must exist on disk. Every element opened here is also closed here, so chained
 * providers write after the table element.
 */
using System.IO;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Util.ToolkitXmlProviders
{
    /// <summary>
    /// Xml provider to configure xpco db source
    /// </summary>
    public class XpcoDbSourceXmlProvider : BaseToolkitXmlProvider
    {
        public FQID Fqid { get; set; }

        public override ToolkitProviders ToolkitProvider => ToolkitProviders.MediaServer;

        public override ToolkitTypes ToolkitType => ToolkitTypes.Source;
        #region Overrides of BaseToolkitXmlProvider

        protected override void WriteTransformationStart(XmlWriter xw)
        {
            string directory = Fqid.ServerId.ServerHostname;
            if (!System.IO.Directory.Exists(directory))
                throw new DRARIVELException("Directory not found:" + directory);

            xw.WriteStartElement("table");
            xw.WriteAttributeString("include_archives", "yes");
            // Uses ObjectIdString when it is non-empty, otherwise the string form of the ObjectId
            // GUID.
            xw.WriteElementString("name", string.IsNullOrEmpty(Fqid.ObjectIdString) ? Fqid.ObjectId.ToString() : Fqid.ObjectIdString);

            xw.WriteStartElement("bank");
            xw.WriteElementString("path", directory);
            LoginSettings ls = LoginSettingsCache.GetLoginSettings(Fqid);
            // When no settings are cached or the password is empty, the bank gets no authorization
            // element.
            if (ls != null && !string.IsNullOrEmpty(ls.NetworkCredential.Password))
            {
                xw.WriteStartElement("authorization");
                xw.WriteAttributeString("method", "anonymous");
                xw.WriteElementString("password", ls.NetworkCredential.Password);
                xw.WriteEndElement();//authorization
            }
            xw.WriteEndElement(); //bank
            xw.WriteEndElement(); //table
        }

        protected override void WriteTransformationEnd(XmlWriter xw)
        {
        }

        /// <summary>
        /// This provider offers no update keys, so runtime updates are rejected.
        /// </summary>
        public override void UpdateConfiguration(System.Action<string, string> configurationUpdater)
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
