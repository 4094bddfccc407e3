/*
 * Holds one event type definition and converts it to and from an EventType XML document. The
 * parsing constructor reads the required elements and derives defaults when the optional Subtype
 * and BuiltIn are absent. It also merges each source's Filter names into an EventSource.Filters
 * bit set. SaveAsXml writes the same layout back and always includes Subtype and BuiltIn, so saved
 * output reloads without the defaults being used. The query methods look only at the Sources
 * array, and GetDisplayName pulls one field out of raw XML without building a definition.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using System.IO;

namespace VideoOS.Common.Integration.Configuration
{
    public class EventDefinition
    {
        public EventDefinition(Guid id, string name, string displayName, string displayNameReferenceId, string description, string descriptionReferenceId, 
                string generatorType, string generatorSubtype, string generatorId, string generatorName, string sourceType, EventSource.Filters filter, bool occursGlobally,
                bool builtIn, Guid counterEventId)
        {
            ID = id;
            Name = name;
            DisplayName = displayName;
            DisplayNameReferenceId = displayNameReferenceId;
            Description = description;
            DescriptionReferenceId = descriptionReferenceId;
            GeneratorType = generatorType;
            GeneratorSubtype = generatorSubtype;
            GeneratorID = generatorId;
            GeneratorName = generatorName;
            // The single sourceType and filter pair becomes the only entry of Sources; the array
            // can be replaced later through the Sources setter.
            Sources = new EventSource[] { new EventSource(sourceType, filter) };
            OccursGlobally = occursGlobally;
            BuiltIn = builtIn;
            CounterEventID = counterEventId;
        }

        public EventDefinition(string definitionXml)
        {
            XmlNode node;
            XmlDocument d = new XmlDocument();
            // With no resolver, loading does not fetch any external resource referenced from the
            // XML.
            d.XmlResolver = null;
            // LoadXml throws XmlException for malformed input, before any property has been set.
            d.LoadXml(definitionXml);
            // These elements are required: Id, Name, Generator/Type, Generator/Id, Generator/Name,
            // each Source's Type, OccursGlobally and CounterEventId. When one is missing,
            // SelectSingleNode returns null and the InnerText access throws
            // NullReferenceException. Id and CounterEventId must also be valid Guid text.
            node = d.SelectSingleNode("EventType/Id");
            ID = new Guid(node.InnerText);
            node = d.SelectSingleNode("EventType/Name");
            Name = node.InnerText;
            XmlNodeList xnl;
            // Every DisplayName element is visited and each overwrites the previous one, so the
            // last one wins; with none, DisplayName stays null. A referenceid attribute is kept
            // from whichever element had it last, and an element without one does not clear it.
            xnl = d.SelectNodes("EventType/DisplayName");
            foreach (XmlNode n in xnl)
            {
                DisplayName = n.InnerText;
                XmlAttribute attr = n.Attributes["referenceid"];
                if (attr != null)
                {
                    DisplayNameReferenceId = attr.InnerText;
                }
            }
            // Description and its referenceid follow the same last-one-wins rule as DisplayName.
            xnl = d.SelectNodes("EventType/Description");
            foreach (XmlNode n in xnl)
            {
                Description = n.InnerText;
                XmlAttribute attr = n.Attributes["referenceid"];
                if (attr != null)
                {
                    DescriptionReferenceId = attr.InnerText;
                }
            }
            node = d.SelectSingleNode("EventType/Generator/Type");
            GeneratorType = node.InnerText;
            node = d.SelectSingleNode("EventType/Generator/Subtype");
            // Subtype is optional; when it is absent, a value is derived below instead.
            if (node != null)
                GeneratorSubtype = node.InnerText;
            else
            {
                // Two fixed event IDs get System; otherwise an External generator type gets
                // UserDefined and anything else gets the empty string. Example: GeneratorType
                // External with any other ID yields UserDefined, compared case-sensitively.
                if (ID.Equals(new Guid("77B1E70D-BA8D-4bb8-9EE8-43B09746D82A")) || ID.Equals(new Guid("85867627-B287-4439-9E55-A63701E1715B")))
                    GeneratorSubtype = "System";
                else if (GeneratorType.Equals("External"))
                    GeneratorSubtype = "UserDefined";
                else
                    GeneratorSubtype = "";
            }
            
            node = d.SelectSingleNode("EventType/Generator/Id");
            GeneratorID = node.InnerText;
            node = d.SelectSingleNode("EventType/Generator/Name");
            GeneratorName = node.InnerText;
            xnl = d.SelectNodes("EventType/Sources/Source");
            // The array is sized to the number of Source elements, so a document without sources
            // yields an empty array rather than null.
            Sources = new EventSource[xnl.Count];
            for (int i = 0; i < xnl.Count; ++i)
            {
                node = xnl[i];
                string type = node.SelectSingleNode("Type").InnerText;
                EventSource.Filters filter = EventSource.Filters.None;
                XmlNodeList filterNodes = node.SelectNodes("Filters/Filter");
                // Filter names are parsed case-insensitively and ORed together, and an unknown
                // name makes Enum.Parse throw ArgumentException. Example: one Filter element with
                // text ptz gives Filters.Ptz, and no Filter elements give Filters.None.
                if (filterNodes.Count > 0)
                {
                    foreach (XmlNode nd in filterNodes)
                    {
                        EventSource.Filters ft = (EventSource.Filters)(Enum.Parse(typeof(EventSource.Filters), nd.InnerText, true));
                        filter |= ft;
                    }
                }
                Sources[i] = new EventSource(type, filter);
            }
            node = d.SelectSingleNode("EventType/OccursGlobally");
            // Boolean.Parse accepts True or False in any letter case and throws FormatException
            // for other text.
            OccursGlobally = Boolean.Parse(node.InnerText);
            node = d.SelectSingleNode("EventType/BuiltIn");
            if (node != null)
            {
                BuiltIn = Boolean.Parse(node.InnerText);
            }
            else
            {
                // Without a BuiltIn element, a definition counts as built-in exactly when its
                // Subtype, read or derived above, is System, so the Subtype step has to run first.
                BuiltIn = GeneratorSubtype.Equals("System");
            }
            node = d.SelectSingleNode("EventType/CounterEventId");
            CounterEventID = new Guid(node.InnerText);

        }
        

        // Save this event definition as XML to the writer
        // If header is true, also write the header and footer for the xml document
        public void SaveAsXml(XmlWriter writer, bool includeHeader)
        {
            // Without the header, only the EventType element is written, so the caller can embed
            // it in a larger document that it starts and ends itself.
            if(includeHeader)
                writer.WriteStartDocument();
     
            writer.WriteStartElement("EventType");
            writer.WriteElementString("Id", ID.ToString());
            writer.WriteElementString("Name", Name);

            writer.WriteStartElement("DisplayName");
            // The attribute has to be written before WriteValue, because attributes cannot follow
            // element content; a null reference id is simply omitted.
            if (DisplayNameReferenceId != null)
                writer.WriteAttributeString("referenceid", DisplayNameReferenceId.ToString());
            writer.WriteValue(DisplayName);
            writer.WriteEndElement();

            writer.WriteStartElement("Description");
            if (DescriptionReferenceId != null)
                writer.WriteAttributeString("referenceid", DescriptionReferenceId.ToString());
            writer.WriteValue(Description);
            writer.WriteEndElement();

            // Parameters is always written empty, and the parsing constructor does not read it.
            writer.WriteStartElement("Parameters");
            writer.WriteEndElement();

            writer.WriteStartElement("Generator");
            writer.WriteElementString("Type", GeneratorType);
            // Subtype and BuiltIn are always written, so reloading this output takes them from the
            // XML instead of deriving them.
            writer.WriteElementString("Subtype", GeneratorSubtype);
            writer.WriteElementString("Id", GeneratorID);
            writer.WriteElementString("Name", GeneratorName);
            writer.WriteEndElement();

            writer.WriteStartElement("Sources");
            foreach (EventSource s in Sources)
            {
                writer.WriteStartElement("Source");
                writer.WriteElementString("Type", s.Type);
                writer.WriteStartElement("Filters");
                if (s.Filter != EventSource.Filters.None)
                {
                    EventSource.Filters[] fv = (EventSource.Filters[])Enum.GetValues(typeof(EventSource.Filters));
                    string[] fn = Enum.GetNames(typeof(EventSource.Filters));
                    // Enum.GetValues and GetNames return members sorted by value, so index 0 is
                    // None and the loop starts at 1. Each set flag is written under its name,
                    // which the parsing constructor reads back with Enum.Parse. Example: Filter
                    // Ptz writes one Filter element containing Ptz.
                    for (int i = 1; i < fv.Length; i++)
                    {
                        if ((s.Filter & fv[i]) != 0)
                        {
                            writer.WriteElementString("Filter", fn[i]);
                        }
                    }
                }
                // Closes Filters first, then Source.
                writer.WriteEndElement();
                writer.WriteEndElement();

            }
            writer.WriteEndElement();

            // bool.ToString yields True or False, which Boolean.Parse accepts on reload.
            writer.WriteElementString("OccursGlobally", OccursGlobally.ToString());

            writer.WriteElementString("BuiltIn", BuiltIn.ToString());

            writer.WriteElementString("CounterEventId", CounterEventID.ToString());

            writer.WriteEndElement();
            if(includeHeader)
                writer.WriteEndDocument();
        }

        public string SaveAsXml()
        {
            StringBuilder sb = new StringBuilder();
            // The writer fills the StringBuilder through a StringWriter; indented formatting only
            // adds whitespace.
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
            writer.Formatting = Formatting.Indented;
            SaveAsXml(writer, true);
            // Close flushes any buffered output, so the builder is read only after it.
            writer.Close();
            return sb.ToString();
        }

        public bool SourceListContains(string sourceType)
        {
            // Types are compared with ordinal, case-sensitive equality, and filters are ignored.
            foreach (EventSource source in Sources)
            {
                if (source.Type == sourceType)
                    return true;
            }
            return false;
        }
        
        public bool CheckAllSourcesInList(string[] list)
        {
            // Starts as true, so an empty Sources array returns true; each source needs at least
            // one exact match in list. Example: sources A and B with list {A} give false.
            bool allSourcesInList = true;
            foreach (EventSource source in Sources)
            {
                bool sourceInList = false;
                foreach (string sourceType in list)
                {
                    sourceInList |= source.Type == sourceType;
                }
                allSourcesInList &= sourceInList;
            }
            return allSourcesInList;
        }

        public bool CheckForSpecificFilter(int index, EventSource.Filters filter)
        {
            // index must lie within Sources, otherwise IndexOutOfRangeException is thrown. Passing
            // Filters.None always returns false, because the mask is zero.
            EventSource source = Sources[index];
            if ((source.Filter & filter) != 0)
                return true;
            return false;
        }

        public string[] GetSourceListWithoutFilters()
        {
            // Types come back in Sources order, with duplicates kept.
            string[] strings = new string[Sources.Length];
            for (int i = 0; i < Sources.Length; i++)
            {
                strings[i] = Sources[i].Type;
            }
            return strings;
        }

        // Gets the displayname from the eventdefinitionxml. If the displayname can't be retrieved an empty string will be retrieved
        public static string GetDisplayName(string eventDefinitionXml)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // An inline DTD is parsed, while the null resolver keeps external references from
            // being fetched.
            settings.DtdProcessing = DtdProcessing.Parse;
            settings.XmlResolver = null;
            XPathDocument d = new XPathDocument(XmlReader.Create(new StringReader(eventDefinitionXml), settings));
            XPathNavigator nav = d.CreateNavigator();
            // Only the first DisplayName under the root EventType is used. Value is its text
            // content, and the referenceid attribute is ignored.
            XPathNavigator navDisplayName = nav.SelectSingleNode("/EventType/DisplayName");

            // The empty string is returned only when no such element exists.
            if (navDisplayName == null)
                return string.Empty;

            return navDisplayName.Value;
        }


        public Guid ID { get; set;}
        public string Name { get; set;}
        public string DisplayName { get; set;}
        public string DisplayNameReferenceId { get; set;}
        public string Description { get; set;}
        public string DescriptionReferenceId { get; set;}
        public string GeneratorType { get; set;}
        public string GeneratorSubtype { get; set; }
        public string GeneratorID { get; set;}
        public string GeneratorName { get; set;}
        public bool OccursGlobally { get; set;}
        public bool BuiltIn { get; set; }
        public Guid CounterEventID { get; set;}
        /// <summary>
        /// The query methods and SaveAsXml enumerate this array directly.
        /// </summary>
        public EventSource[] Sources { get; set;}
    }

    public class EventSource
    {
        public EventSource(string type, Filters filter)
        {
            this.type = type;
            this.filter = filter;
        }
        string type;
        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        Filters filter;
        public Filters Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        /// <summary>
        /// Values are combined with OR. None has to stay 0 because SaveAsXml skips index 0 of the
        /// sorted values, and each new member needs its own bit so the save loop can test it with
        /// AND.
        /// </summary>
        [Flags]
        public enum Filters
        {
            None = 0,
            Ptz = 1,
        }
    }
}
