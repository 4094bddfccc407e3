using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.LPR.Plugin.Admin.LPRServer
{
    /// <summary>
    /// The status details of one item for the admin client's hover window and system report: the
    /// details in the given language, written as one XML document.
    /// </summary>
    public class StatusDetails
    {
        public StatusDetails(string language)
        {
            Language = language;
            Details = new List<StatusDetail>();
        }

        public string Language { get; private set; }

        public IList<StatusDetail> Details { get; private set; }

        /// <summary>
        /// Writes the details, in their order, inside one "details" element that names the language.
        /// </summary>
        public string Serialize()
        {
            var builder = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(new StringWriter(builder), new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("details");
                writer.WriteAttributeString("language", Language);
                foreach (StatusDetail detail in Details)
                {
                    detail.Serialize(writer);
                }
                writer.WriteEndElement();
            }
            return builder.ToString();
        }
    }
}
