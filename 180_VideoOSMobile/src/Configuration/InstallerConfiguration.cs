using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace VideoOS.Mobile.Configuration
{
    /// <summary>
    /// The settings an earlier installation leaves for the next one (server ids, folders, certificate
    /// password, map servers). The installer wizard hands it to the MSI as XML (ToString) and the
    /// uninstall task reads it back (FromXml).
    /// </summary>
    public class InstallerConfiguration
    {
        public string ServerId { get; set; }

        public string ServerIdS { get; set; }

        public string ServerIdT { get; set; }

        public string LoggingFilePath { get; set; }

        public List<string> OsmAddresses { get; set; } = new List<string>();

        public string ExportsFolder { get; set; }

        public string CertificationPassword { get; set; }

        public static InstallerConfiguration FromXml(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (InstallerConfiguration)new XmlSerializer(typeof(InstallerConfiguration)).Deserialize(reader);
            }
        }

        public override string ToString()
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(InstallerConfiguration)).Serialize(writer, this);
                return writer.ToString();
            }
        }
    }
}
