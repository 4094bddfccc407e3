/*
 * Writes the source elements that point the toolkit at a device on a server: media type, server
 * URI, device id with an optional stream id, and token authorization. The token comes from the
 * login settings cached for Fqid. No closing element is written, so chained providers follow these
 * elements in the same config section. UpdateConfiguration throws NotSupportedException.
 */
using System.Globalization;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Util.ToolkitXmlProviders
{
    /// <summary>
    /// Xml provider to configure IS source
    /// </summary>
    public class IsSourceXmlProvider : BaseToolkitXmlProvider
    {
        public FQID Fqid { get; set; }

        /// <summary>
        /// Sets <see cref="FQID"/> and <see cref="Guid"/> of the video stream. Applicable to source, which provides
        /// more than one video stream (stream_id parameter will be appended in the xml)
        /// </summary>
        public System.Guid StreamId { get; set; }

        public override ToolkitProviders ToolkitProvider => ToolkitProviders.IsSource;

        public override ToolkitTypes ToolkitType => ToolkitTypes.Source;

        #region Overrides of BaseToolkitXmlProvider

        protected override void WriteTransformationStart(XmlWriter xw)
        {
            // Fqid must be set and have cached login settings. Otherwise an exception is thrown
            // before any XML is written.
            VideoOS.Platform.Login.LoginSettings ls = LoginSettingsCache.GetLoginSettings(Fqid);
            if (ls == null)
                throw new CommunicationDRARIVELException("LoginSettings not found");

            System.UriBuilder b = new System.UriBuilder(
                Fqid.ServerId.ServerScheme,
                Fqid.ServerId.ServerHostname,
                Fqid.ServerId.Serverport);

            xw.WriteElementString("media_type", Fqid.ToMedia());
            xw.WriteElementString("server_uri", b.ToString());
            xw.WriteStartElement("device_id");
            // Guid.Empty means no stream is selected, so the stream_id attribute is omitted.
            if (StreamId != System.Guid.Empty)
            {
                xw.WriteAttributeString("stream_id", StreamId.ToString());
            }

            // The device id is written as the upper-case form of the object GUID, using invariant
            // culture.
            xw.WriteString(Fqid.ObjectId.ToString().ToUpper(CultureInfo.InvariantCulture));
            xw.WriteEndElement();
            xw.WriteStartElement("authorization");
            xw.WriteAttributeString("method", "token");
            xw.WriteStartElement("token");
            // Marks the token with the update key "token_key", so the token can be replaced later
            // without rebuilding the XML.
            xw.WriteAttributeString("update_key", "token_key");
            xw.WriteString(ls.Token);
            xw.WriteEndElement();	// token
            xw.WriteEndElement();	// authorization
            xw.WriteElementString("maximum_queue_size", "30");
        }

        protected override void WriteTransformationEnd(XmlWriter xw)
        {
            // NO OP
        }

        public override void UpdateConfiguration(System.Action<string, string> configurationUpdater)
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
