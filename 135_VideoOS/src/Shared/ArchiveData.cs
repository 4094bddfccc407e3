/*
 * Holds an archive's settings (a path, an hour count, a schedule and a cleanup) and converts them
 * to and from XML. FromDefinition starts from an instance with default schedule and cleanup
 * objects and lets LoadData overwrite fields from an archive fragment, matching element names
 * without regard to case. The schedule and cleanup parsers receive the reader positioned on their
 * own element and must leave it past that element. ToXml writes the same element names in a fixed
 * order, so its output can be fed back to FromDefinition.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Shared
{
    public sealed class ArchiveData
    {
        private string _path;
        private int _skipHours = 0;

        private ScheduleData _schedule;
        private CleanupData _cleanup;

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public int SkipHours
        {
            get { return _skipHours; }
            set { _skipHours = value; }
        }

        public ScheduleData Schedule
        {
            get { return _schedule; }
            set { _schedule = value; }
        }

        public CleanupData Cleanup
        {
            get { return _cleanup; }
            set { _cleanup = value; }
        }

        /// <summary>
        /// Schedule and Cleanup start as default objects, so a definition lacking those elements
        /// still yields non-null values that ToXml can call.
        /// </summary>
        public ArchiveData()
        {
            _schedule = new ScheduleData();
            _cleanup = new CleanupData();
        }

        /// <summary>
        /// Comments and whitespace are dropped so the loop sees only element nodes and end tags.
        /// The loop runs while the reader sits on an element and stops at the first non-element,
        /// normally the archive end tag, which ReadEndElement then consumes.
        /// </summary>
        private void LoadData(string archiveDefinition)
        {
            XmlReaderSettings xmlSettings = new XmlReaderSettings();
            xmlSettings.ConformanceLevel = ConformanceLevel.Fragment;
            xmlSettings.IgnoreWhitespace = true;
            xmlSettings.IgnoreComments = true;
            using (XmlReader reader = XmlReader.Create(new StringReader(archiveDefinition), xmlSettings))
            {
                bool isEmpty = reader.IsEmptyElement;
                reader.Read();
                if (reader.NodeType == XmlNodeType.XmlDeclaration)//skip the node
                {
                    reader.Read();
                }
                if (!isEmpty)
                {
                    // Each matched branch hands the reader to a parser that moves it past the
                    // element, so continue re-tests the next node; a parser that did not advance
                    // would keep this loop on the same element.
                    while (reader.NodeType == XmlNodeType.Element)
                    {
                        string name = reader.Name;
                        if (name.Equals("path", StringComparison.CurrentCultureIgnoreCase))
                        {
                            _path = Helper.StringFromXml(reader);
                            continue;
                        }
                        if (name.Equals("skip_hours", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // XmlConvert.ToInt32 throws on non-integer or out-of-range text, which
                            // ends the load and propagates out of FromDefinition.
                            _skipHours = XmlConvert.ToInt32(Helper.StringFromXml(reader));
                            continue;
                        }
                        if (name.Equals("schedule", StringComparison.InvariantCultureIgnoreCase))
                        {
                            _schedule = ScheduleData.FromXml(reader);
                            continue;
                        }
                        if (name.Equals("cleanup", StringComparison.InvariantCultureIgnoreCase))
                        {
                            _cleanup = CleanupData.FromXml(reader);
                            continue;
                        }
                        // The enclosing element is entered; any other element is skipped
                        // together with its content.
                        if (reader.Depth == 0)
                            reader.Read();
                        else
                            reader.Skip();
                    }
                    reader.ReadEndElement();//skip archive node
                }
            }
        }

        public static ArchiveData FromDefinition(string definition)
        {
            ArchiveData ret = new ArchiveData();
            ret.LoadData(definition);

            return ret;
        }

        public void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("archive");
            writer.WriteElementString("path", _path);
            writer.WriteElementString("skip_hours", XmlConvert.ToString(_skipHours));
            Schedule.ToXml(writer, "schedule");
            Cleanup.ToXml(writer, "cleanup");
            writer.WriteEndElement();
        }

        public string ToXml()
        {
            StringBuilder builder = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.OmitXmlDeclaration = true;
            xmlSettings.Encoding = Encoding.Unicode;
            // Close flushes the writer into the builder, so the builder is read only after it.
            XmlWriter writer = XmlWriter.Create(builder, xmlSettings);
            ToXml(writer);
            writer.Close();

            return builder.ToString();
        }
    }
}
