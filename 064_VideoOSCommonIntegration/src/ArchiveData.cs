using System;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Archive definition extracted from an Archives layer XML type
    /// </summary>
    public sealed class ArchiveData
    {
        /// <summary>
        /// Get/Set Path property, Required
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Get/Set Folder property, Required
        /// </summary>
        public string Folder { get; set; }

        /// <summary>
        /// Get/Set ScheduleData property
        /// </summary>
        public ScheduleData Schedule { get; set; }
        /// <summary>
        /// Get/Set CleanupData property
        /// </summary>
        public CleanupData Cleanup { get; set; }

        /// <summary>
        /// Constructor, default values will be created
        /// </summary>
        public ArchiveData()
        {
            // Defaults keep ToXml from failing on a null Schedule or Cleanup when the definition
            // has no such elements.
            Schedule = new ScheduleData();
            Cleanup = new CleanupData();
        }

        /// <summary>
        /// Loads the properties from an archive definition XML fragment
        /// </summary>
        /// <param name="archiveDefinition"></param>
        private void LoadData(string archiveDefinition)
        {
            // The input is a fragment, so the reader must not require a single document root.
            // Skipping whitespace and comments leaves only elements for the loop to test.
            var xrs = new XmlReaderSettings();
            xrs.ConformanceLevel = ConformanceLevel.Fragment;
            xrs.IgnoreWhitespace = true;
            xrs.IgnoreComments = true;
            using (XmlReader reader = XmlReader.Create(new StringReader(archiveDefinition), xrs))
            {
                bool wasEmpty = reader.IsEmptyElement;
                reader.Read();

                // An optional XML declaration is stepped over so the loop starts at an element.
                if (reader.NodeType == XmlNodeType.XmlDeclaration)
                    reader.Read();

                if (!wasEmpty)
                {
                    // Move to the first child element and start looping
                    while (reader.NodeType == XmlNodeType.Element)
                    {
                        string name = reader.Name;
                        if (name != null)
                        {
                            // Element names are matched without regard to case, so "Path" and
                            // "PATH" are both read. If a name appears twice, the last one wins.
                            if (name.Equals("path", StringComparison.OrdinalIgnoreCase))
                            {
                                Path = Helper.StringFromXml(reader);
                                // continue skips the Read below and leaves the reader where the
                                // helper stopped.
                                continue;
                            }
                            if (name.Equals("folder", StringComparison.OrdinalIgnoreCase))
                            {
                                Folder = Helper.StringFromXml(reader);
                                continue;
                            }
                            if (name.Equals("schedule", StringComparison.OrdinalIgnoreCase))
                            {
                                Schedule = ScheduleData.FromXml(reader);
                                continue;
                            }
                            if (name.Equals("cleanup", StringComparison.OrdinalIgnoreCase))
                            {
                                Cleanup = CleanupData.FromXml(reader);
                                continue;
                            }
                        }
                        // The enclosing element is entered; any other element is skipped
                        // together with its content.
                        if (reader.Depth == 0)
                            reader.Read();
                        else
                            reader.Skip();
                    }
                    // Expects an end element here; other content makes the reader throw.
                    reader.ReadEndElement(); // End layer element
                }
            }
        }

        /// <summary>
        /// FromDefinition creates an Archive object based on the input data
        /// </summary>
        /// <param name="definition"></param>
        /// <returns></returns>
        public static ArchiveData FromDefinition(string definition)
        {
            var a = new ArchiveData();
            a.LoadData(definition);
            return a;
        }

        /// <summary>
        /// ToXml
        /// </summary>
        /// <param name="writer"></param>
        public void ToXml(XmlWriter writer)
        {
            if (writer == null) throw new ArgumentNullException("writer");

            writer.WriteStartElement("archive");

            writer.WriteElementString("path", Path);
            writer.WriteElementString("folder", Folder);

            Schedule.ToXml(writer, "schedule");
            Cleanup.ToXml(writer, "cleanup");
            writer.WriteEndElement(); // end Archive element
        }

        /// <summary>
        /// ToXml
        /// </summary>
        public string ToXml()
        {
            var sb = new StringBuilder();
            var xws = new XmlWriterSettings();
            xws.OmitXmlDeclaration = true;
            xws.Encoding = Encoding.Unicode;
            XmlWriter xw = XmlWriter.Create(sb, xws);
            // Close flushes the writer. Without it the builder may hold only part of the XML.
            ToXml(xw);
            xw.Close();
            string def = sb.ToString();
            return def;
        }
    }
}
