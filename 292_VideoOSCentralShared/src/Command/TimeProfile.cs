/*
 * Holds a time profile's id, name, description, definition and path, can write them as a small XML
 * fragment, and sorts and displays by Name. CompareTo and DisplaySortKey both work off Name, so
 * lists of profiles order by that text.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Dummy TimeProfile, not functional, required only for backwards compatibility, i.e. an old client can load a system with a new server.
    /// </summary>
    [Serializable]    
    public class TimeProfile : IComparable
    {
        public Guid Id;
        public string Name = "";
        public string Description = "";
        public string Definition = "";
        public string Path = "";

        /// <summary>
        /// With this constructor the string fields keep their empty-string defaults and Id stays
        /// Guid.Empty.
        /// </summary>
        public TimeProfile()
        {
        }

        public TimeProfile(Guid id, string name, string description, string definition, string path)
        {
            Id = id;
            Name = name;
            Description = description;
            Definition = definition;
            Path = path;
        }

        /// <summary>
        /// Builds the fragment in memory; Flush must run before rewinding the stream or the
        /// read-back would miss buffered output. No XML declaration is written.
        /// </summary>
        public string getXML()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (XmlTextWriter writer = new XmlTextWriter(ms, Encoding.UTF8))
                {
                    writer.WriteStartElement("timeprofile");
                    writer.WriteElementString("id", Id.ToString());
                    writer.WriteElementString("name", Name);
                    writer.WriteElementString("description", Description);
                    writer.WriteElementString("definition", Definition);
                    writer.WriteElementString("path", Path);
                    writer.WriteEndElement();
                    writer.Flush();
                    ms.Seek(0, SeekOrigin.Begin);
                    StreamReader r = new StreamReader(ms, Encoding.UTF8);
                    return r.ReadToEnd();
                }
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public string DisplaySortKey
        {
            get { return Name; }
        }

        public int CompareTo(object toCompare)
        {
            // A string operand is compared with Name using String.Compare, which is
            // culture-sensitive and orders null before any string.
            if (toCompare is String)
                return String.Compare(Name, (string)toCompare);
            return 0;
        }

    }
}
